/*
 * Serializable data contract for a special-answer button that carries its text, alignment, margin
 * and border settings, with accessors that let callers read optional values, where null means the
 * value was not set.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class SpecialAnswerButton : SpecialAnswerControl, ISpecialAnswerButton4, ISpecialAnswerButtonExplicit
    {
        /// <summary>
        /// Kind is written during serialization, but the empty setter discards any value read back,
        /// so it always reports SpecialAnswerButton.
        /// </summary>
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.SpecialAnswerButton; } set{}}
        
        [DataMember]
        public RichText Text { get; set; }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public int BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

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

        /// <summary>
        /// Copies BorderColor to the out parameter and returns false when it is null, so callers
        /// can tell a missing color apart and fall back to a default.
        /// </summary>
        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }
    }
}
