/*
 * A serializable abstract button that holds its own text, border, corner and text-alignment
 * settings as direct data members rather than as named style entries. Its *Defined methods report
 * a value only when the member is non-null, except vertical alignment, which is always reported.
 * The horizontal text alignment is nullable, so "unset" can be told apart from any real alignment.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// The three KnownType entries let the serializer restore these button subclasses where a
    /// member is typed as BindableButton4.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/dataentry/2014/03")]
    [KnownType(typeof(LanguageButton4))]
    [KnownType(typeof(ParallelButton4))]
    [KnownType(typeof(IndexItemButton4))]
    public abstract class BindableButton4 : BaseControl4, IBindableButton4, IHasRichText4
    {
        /// <summary>
        /// Null means no horizontal alignment was given, and GetHorizontalTextAlignment returns
        /// that null.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText4 Text { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// The method only ever stores a real value. Clearing the alignment back to null is
        /// possible only through the property.
        /// </summary>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Returns the stored color even when it is null, and true only if it is non-null. The same
        /// holds for the border width, text margin and corner radius methods.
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
        /// Always true, because the enum member cannot be null. An unset value reads as the enum's
        /// default.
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
