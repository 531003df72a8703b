/*
 * Describes a serializable button whose text, alignment, margin, border, corner radius and font
 * are stored directly as data members. The listed subclasses are registered as known types, so
 * they can be deserialized through this abstract base. The Defined methods let a caller ask
 * whether a style value is present: each copies the stored value into its out parameter and
 * reports whether that value is non-null.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    [KnownType(typeof(IndexItemButton201511))]
    [KnownType(typeof(LanguageButton201511))]
    [KnownType(typeof(ParallelButton201511))]
    [KnownType(typeof(SuppressButton201511))]
    public abstract class BindableButton201511 : BaseControl201511, IBindableButton5, IHasFont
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
        public RichText201511 Text { get; set; }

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
        /// The base control is maximized first and then the button text; a null Text is skipped
        /// rather than dereferenced.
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
        /// For example, a button deserialized without a border color gets null in borderColor and
        /// false as the result.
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
        /// Always reports true, so callers treat the vertical alignment as set even when it was
        /// never assigned and holds its default.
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
