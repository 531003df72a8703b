using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class TextControl5 : BaseControl5, ITextControl5, IHasRichText5
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText5 Text { get; set; }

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
            // From this version on, horizontal alignment is no longer nullable either, so both
            // alignments always have a value after deserialization.
            alignment = VerticalTextAlignment;
            // This method always returns true, even when the member was absent and reads as the
            // enum default.
            return true;
        }
        #endregion
    }
}
