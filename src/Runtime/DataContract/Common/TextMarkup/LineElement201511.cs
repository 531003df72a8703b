/*
 * Three serializable line shapes, one per data contract namespace, each adding an orientation data
 * member to its own shape base. Each class fixes Kind to the Line value of its own element-kind
 * enum. Through ILineElement and IShapeElement, callers treat them alike whatever the version.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class LineElement201511 : ShapeElement201511, ILineElement, IShapeElement
    {
        /// <summary>
        /// Getter only, with no DataMember here, so every instance reports Line regardless of its
        /// data.
        /// </summary>
        public override ElementKind201511 Kind
        {
            get { return ElementKind201511.Line; }
        }


        [DataMember]
        public Orientation Orientation { get; set; }
    }
    [DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
    public class LineElement201603 : ShapeElement201603, ILineElement, IShapeElement
    {
        public override ElementKind201603 Kind
        {
            get { return ElementKind201603.Line; }
        }


        [DataMember]
        public Orientation Orientation { get; set; }
    }
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class LineElement201606 : ShapeElement201606, ILineElement, IShapeElement
    {
        public override ElementKind201606 Kind
        {
            get { return ElementKind201606.Line; }
        }


        [DataMember]
        public Orientation Orientation { get; set; }
    }
}
