/*
 * A serializable line shape that adds an orientation data member to its ShapeElement base and
 * always reports Kind as Line of ElementKind5.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2014/06")]
    public class LineElement : ShapeElement, ILineElement, IShapeElement
    {
        public override ElementKind5 Kind
        {
            get { return ElementKind5.Line; }
        }


        [DataMember]
        public Orientation Orientation { get; set; }
    }
}
