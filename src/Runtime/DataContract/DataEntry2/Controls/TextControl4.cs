using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class TextControl4 : BaseControl4, ITextControl4, IHasRichText4, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText4 Text { get; set; }

        /// <summary>
        /// Horizontal alignment of the text in this text control.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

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
            // Vertical alignment is a non-nullable member, so an absent value becomes the enum
            // default and the method always reports true.
            alignment = VerticalTextAlignment;
            // Callers cannot tell an explicit default alignment from a missing member.
            return true;
        }
        #endregion
    }
}
