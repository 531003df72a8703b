/*
 * Gives an input control serializable border color and width members and answers border queries
 * from them. Each Defined method copies the stored member into its out parameter and returns
 * whether the member is non-null.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public abstract class BorderInputControl7 : InputControl7, IBorderInputControlExplicit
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
