/*
 * Describes a serializable button that keeps its text, alignment, margin, border, corner radius
 * and font as plain data members. The listed subclasses are registered as known types so the
 * serializer can resolve them through this abstract base. Each Defined method answers a style
 * query by copying the stored member into its out parameter and returning whether it is non-null.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    [KnownType(typeof(SuppressButton201603))]
    [KnownType(typeof(IndexItemButton201603))]
    [KnownType(typeof(ParallelButton201603))]
    [KnownType(typeof(LanguageButton201603))]

    public abstract class BindableButton201603 : BaseControl201603, IBindableButton5, IHasFont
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
        public RichText201603 Text { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public FontInfo Font { get; set; }


        /// <summary>
        /// The stored alignment is wrapped in a nullable result, so this never returns null here.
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
        /// Runs the base maximization before the text's own, and leaves a null Text untouched.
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
        /// A border color missing from the serialized data stays null, which gives false here.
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
        /// Returns true unconditionally, so the vertical alignment always counts as defined, even
        /// when it holds only its default value.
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
