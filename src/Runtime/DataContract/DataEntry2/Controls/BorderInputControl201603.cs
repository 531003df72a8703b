/*
 * Gives an input control serializable border color and width members. Each Defined method reports
 * the stored value through its out parameter and returns true only when the value is non-null.
 */
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public abstract class BorderInputControl201603 : InputControl201603, IBorderInputControlExplicit
    {
        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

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
    }
}
