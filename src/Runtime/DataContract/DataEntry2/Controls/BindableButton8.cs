/*
 * Describes a serializable button that keeps its text, alignment, margin, border, corner radius
 * and font as plain data members, with four subclasses registered as known types for
 * deserialization through this abstract base. The Defined methods answer style queries by copying
 * the stored member into the out parameter and returning whether it is non-null.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    [KnownType(typeof(IndexItemButton8))]
    [KnownType(typeof(LanguageButton8))]
    [KnownType(typeof(SuppressButton8))]
    [KnownType(typeof(ParallelButton8))]
    public abstract class BindableButton8 : BaseControl8, IBindableButton5, IHasFont
    {
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText8 Text { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Wraps the stored alignment in a nullable result, so this getter never returns null for
        /// this button.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Maximizes the base control before the text, and does nothing further when Text is null.
        /// </summary>
        public override void Maximize()
        {
            // call the base class
            base.Maximize();
            // and maximize ourselves
            if (Text != null)
                Text.Maximize();
        }

        /// <summary>
        /// For example, a button deserialized with no border color yields null and false.
        /// </summary>
        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Always returns true, so a vertical alignment that was never assigned still counts as
        /// defined, with its default value.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }
}
