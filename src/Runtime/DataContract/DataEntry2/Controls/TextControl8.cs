using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that displays a single block of text with styled content.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class TextControl8 : BaseControl8, ITextControl5, IHasFont
    {
        #region Implementation of ITextControlExplicit

        /// <summary>
        /// RichText document displayed by the control.
        /// </summary>
        [DataMember]
        public RichText8 Text { get; set; }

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
        /// Attributes that define the font orientation for rotations other than 0. Ignored for rotations of 0 degrees, otherwise required.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Control kind.
        /// </summary>
        public override ControlKind8 Kind => ControlKind8.Text;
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

        #region Implementation Maximizable
        /// <inheritdoc/>
        public override void Maximize()
        {
            // The base control is maximized before the rich text, so nested collections are
            // restored from the outside in.
            base.Maximize();

            // Text may be null after deserialization, so it is only maximized when present.
            Text?.Maximize();
        }
        #endregion

        #region Implementation of IHasVerticalTextAlignmentDefined

        /// <inheritdoc />
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            // Vertical alignment is non-nullable, so an absent member reads as the enum default
            // and is still reported as defined.
            alignment = VerticalTextAlignment;
            // This method never returns false, whatever the serialized input held.
            return true;
        }
        #endregion
    }
}
