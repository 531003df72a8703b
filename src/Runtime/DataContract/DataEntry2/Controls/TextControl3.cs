using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class TextControl3 : BaseControl3, ITextControl4, IHasRichText3, IHasScreenReaderText, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText3 Text { get; set; }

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
        public override ControlKind3 Kind => ControlKind3.Text;

        #endregion

        /// <summary>
        /// Sets a human readable value that can be used to verbally convey the meaning and purpose of the instance.
        /// </summary>
        [DataMember]
        public string ScreenReaderText { get; set; }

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
            // VerticalAlignment is not nullable in this version, so an absent member reads as the
            // enum default and is still reported as defined.
            alignment = VerticalTextAlignment;
            // This method never returns false, unlike the horizontal getter, which can return null
            // here because that member is nullable.
            return true;
        }
        #endregion
    }
}
