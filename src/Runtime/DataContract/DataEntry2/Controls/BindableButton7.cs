/*
 * A serializable abstract button that stores its text, font, border, corner and text-alignment
 * settings as direct data members. The *Defined methods give true only for non-null members, and
 * vertical alignment is always reported. Maximize runs the base class expansion first and then
 * expands the button's own rich text. Four subclasses are registered with the serializer.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Registers the four button subclasses so the serializer can restore them where a member is
    /// typed as BindableButton7.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/dataentry/2014/12")]
    [KnownType(typeof(LanguageButton7))]
    [KnownType(typeof(ParallelButton7))]
    [KnownType(typeof(IndexItemButton7))]
    [KnownType(typeof(SuppressButton7))]
    public abstract class BindableButton7 : BaseControl7, IBindableButton5, IHasFont
    {
        /// <summary>
        /// A plain enum, so it holds the enum default when not serialized.
        /// GetHorizontalTextAlignment never returns null.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText7 Text { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// The font used for this button. It may be null, and nothing in this class substitutes a
        /// default.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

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
        /// The base expansion runs first, then the button's own text. When Text is null, only the
        /// base part is expanded.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (Text != null)
            {
                Text.Maximize();
            }
        }

        /// <summary>
        /// True only for a non-null color. Width, margin and corner radius below use the same
        /// non-null test.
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
        /// Always true, because the enum member always holds a value.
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
