/*
 * A serializable line shape that adds an orientation data member to its ShapeElement8 base and
 * always reports Kind as Line of ElementKind8.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
    public class LineElement8 : ShapeElement8, ILineElement, IShapeElement
    {
        public override ElementKind8 Kind
        {
            get { return ElementKind8.Line; }
        }


        [DataMember]
        public Orientation Orientation { get; set; }
    }
}
