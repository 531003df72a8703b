using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class TextControl6 : BaseControl6, ITextControl5
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText6 Text { get; set; }

        /// <summary>
        /// Horizontal alignment of the text in this text control.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Vertical alignment of the text in this text control.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Control kind.
        /// </summary>
        public override ControlKind4 Kind => ControlKind4.Text;

        #endregion

        #region Implementation of IHasGetHorizontalTextAlignment

        /// <inheritdoc/>
        public HorizontalAlignment? GetHorizontalTextAlignment() => HorizontalTextAlignment;

        /// <inheritdoc/>
        public void SetHorizontalTextAlignment(HorizontalAlignment value) => HorizontalTextAlignment = value;

        #endregion

        #region Implementation of IHasGetText

        /// <inheritdoc/>
        public IRichText GetText() => Text;
        #endregion

        #region Implementation of IHasVerticalTextAlignmentDefined

        /// <inheritdoc />
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            // Both alignments are non-nullable here, so an absent vertical alignment becomes the
            // enum default and is still reported as defined.
            alignment = VerticalTextAlignment;
            // This method never returns false.
            return true;
        }
        #endregion

    }
}
