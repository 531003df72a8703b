/*
 * Serializable form of the special-answer button that adds a corner radius and holds the border
 * width as a Thickness instead of an int. Border color, border width, text margin and corner
 * radius each get a Defined method that copies the value out and reports whether it is non-null.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class SpecialAnswerButton2 : SpecialAnswerControl2, ISpecialAnswerButton4, ISpecialAnswerButtonExplicit
    {
        /// <summary>
        /// Kind has no DataMember attribute or setter here, so it is not serialized and always
        /// reports SpecialAnswerButton.
        /// </summary>
        public override ControlKind2 Kind { get { return ControlKind2.SpecialAnswerButton; } }

        [DataMember]
        public RichText2 Text { get; set; }

        /// <summary>
        /// A null alignment means none was given, and GetHorizontalTextAlignment passes it through
        /// unchanged.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public Common.TextMarkup.IRichText GetText()
        {
            return Text;
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        /// <summary>
        /// BorderWidth is a Thickness rather than an int as in SpecialAnswerButton, so it can be
        /// null; that case returns false and leaves borderWidth null.
        /// </summary>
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

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }
}
