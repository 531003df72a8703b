/*
 * A serializable abstract button with three serializer-known subclasses, holding text, border,
 * corner and text alignment as direct data members. Its *Defined methods return true only when the
 * member is non-null, and vertical alignment is always reported. Horizontal text alignment is a
 * plain enum widened to a nullable type by its getter.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://schemas.example/dataentry/2014/09")]
    [KnownType(typeof(IndexItemButton6))]
    [KnownType(typeof(LanguageButton6))]
    [KnownType(typeof(ParallelButton6))]
    public abstract class BindableButton6 : BaseControl6, IBindableButton5
    {
        /// <summary>
        /// Value type, so it falls back to the enum default when missing from the serialized data.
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
        public RichText6 Text { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Never returns null, even though the return type allows it.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        /// <summary>
        /// The RichText6 member is returned through the IRichText interface and may be null.
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// True only when a color is present. The out value is the raw member either way.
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
        /// Always true, because the enum member cannot be null.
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
