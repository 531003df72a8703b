/*
 * Abstract shape bases, one per element contract, each deriving from its matching run element base
 * and holding the stroke and size fields shared by its rectangle, line and ellipse subtypes. All
 * five fields are data members, so they are written for each shape and read back by name, while
 * Kind stays abstract for each concrete shape to supply. Each base lists its three shapes as known
 * types, mirroring the entries on its parent base.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Derives from RunElement5, so its shapes fit only in RunElement5 lists, such as Run5's
    /// Elements.
    /// </summary>
    [KnownType(typeof(RectangleElement))]
    [KnownType(typeof(LineElement))]
    [KnownType(typeof(EllipseElement))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/06")]
    public abstract class ShapeElement : RunElement5, IShapeElement
    {
        protected ShapeElement()
        {
        }

        /// <summary>
        /// A plain int with no range check; zero or negative widths are stored as given.
        /// </summary>
        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        /// <summary>
        /// Height and Width use Unit rather than raw numbers, so the measurement unit is serialized
        /// with each size.
        /// </summary>
        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }

    /// <summary>
    /// Pairs with RunElement6, so its shapes belong in Run6 element lists.
    /// </summary>
    [KnownType(typeof(RectangleElement2))]
    [KnownType(typeof(LineElement2))]
    [KnownType(typeof(EllipseElement2))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public abstract class ShapeElement2 : RunElement6, IShapeElement
    {
        protected ShapeElement2()
        {
        }

        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }

    /// <summary>
    /// Pairs with RunElement7 and Run7.
    /// </summary>
    [KnownType(typeof(RectangleElement3))]
    [KnownType(typeof(LineElement3))]
    [KnownType(typeof(EllipseElement3))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
    public abstract class ShapeElement3 : RunElement7, IShapeElement
    {
        protected ShapeElement3()
        {
        }

        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }

    /// <summary>
    /// Pairs with RunElement8 and Run8.
    /// </summary>
    [KnownType(typeof(RectangleElement8))]
    [KnownType(typeof(LineElement8))]
    [KnownType(typeof(EllipseElement8))]
    [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
    public abstract class ShapeElement8 : RunElement8, IShapeElement
    {
        protected ShapeElement8()
        {
        }

        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }

    /// <summary>
    /// Lists the same three shapes in a different order; KnownType order does not change which
    /// types are accepted.
    /// </summary>
    [KnownType(typeof(RectangleElement201511))]
    [KnownType(typeof(EllipseElement201511))]
    [KnownType(typeof(LineElement201511))]
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public abstract class ShapeElement201511 : RunElement201511, IShapeElement
    {
        protected ShapeElement201511()
        {
        }

        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }

    /// <summary>
    /// Pairs with RunElement201603, whose list also names this base.
    /// </summary>
    [KnownType(typeof(EllipseElement201603))]
    [KnownType(typeof(RectangleElement201603))]
    [KnownType(typeof(LineElement201603))]
    [DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
    public abstract class ShapeElement201603 : RunElement201603, IShapeElement
    {
        protected ShapeElement201603()
        {
        }

        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }

    /// <summary>
    /// Pairs with RunElement201606 and Run201606's element list.
    /// </summary>
    [KnownType(typeof(EllipseElement201606))]
    [KnownType(typeof(LineElement201606))]
    [KnownType(typeof(RectangleElement201606))]
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public abstract class ShapeElement201606 : RunElement201606, IShapeElement
    {
        protected ShapeElement201606()
        {
        }

        [DataMember]
        public int StrokeWidth { get; set; }

        [DataMember]
        public Layout.Types.Color StrokeColor { get; set; }

        [DataMember]
        public LineStyle StrokeStyle { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Unit Width { get; set; }
    }
}
