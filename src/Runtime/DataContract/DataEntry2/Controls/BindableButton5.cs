/*
 * A serializable abstract button, with three serializer-known subclasses, that keeps its text,
 * border, corner and text-alignment settings as plain data members. The *Defined methods return
 * true only for non-null members, while vertical alignment is always reported. Unlike a nullable
 * field, the horizontal text alignment here is a plain enum, so the getter always yields a value.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://schemas.example/dataentry/2014/06")]
    [KnownType(typeof(LanguageButton5))]
    [KnownType(typeof(ParallelButton5))]
    [KnownType(typeof(IndexItemButton5))]
    public abstract class BindableButton5 : BaseControl5, IBindableButton5, IHasRichText5
    {
        /// <summary>
        /// Not nullable: a button deserialized without this member gets the enum's default, not
        /// "unset".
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
        public RichText5 Text { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Widens the enum to a nullable type for the interface. The result is never null.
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
        /// True only for a non-null color. Border width, text margin and corner radius below follow
        /// the same rule.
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
        /// Always true, because an enum member always holds some value.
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
