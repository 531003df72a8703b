/*
 * Declares one serializable line-shape contract per contract namespace. Each class adds only an
 * Orientation data member to its matching Shape base and reports a fixed Line kind. The classes
 * differ only in their base type, the enum that types Kind, and their contract namespace, so each
 * one reads and writes its members in its own namespace. In all but the last class, Kind is a
 * computed, get-only override with no DataMember. Line201606 instead marks Kind as a data member
 * and implements ILine rather than ILineExplicit.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public partial class Line3 : Shape3, ILineExplicit
    {
        /// <summary>
        /// Kind comes from the type rather than from stored data. It has no setter and is not
        /// marked as a data member in this class, so it stays Line whatever the payload holds.
        /// </summary>
        public override ControlKind3 Kind { get { return ControlKind3.Line; } }

        /// <summary>
        /// Orientation is a plain auto-property with no validation. The value read from the payload
        /// is kept as is, and an absent element leaves it at its type's default.
        /// </summary>
        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public partial class Line4 : Shape4, ILineExplicit
    {
        public override ControlKind4 Kind { get { return ControlKind4.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public partial class Line5 : Shape5, ILineExplicit
    {
        public override ControlKind4 Kind { get { return ControlKind4.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public partial class Line6 : Shape6, ILineExplicit
    {
        public override ControlKind4 Kind { get { return ControlKind4.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public partial class Line7 : Shape7, ILineExplicit
    {
        public override ControlKind5 Kind { get { return ControlKind5.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public partial class Line8 : Shape8, ILineExplicit
    {
        public override ControlKind8 Kind { get { return ControlKind8.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public partial class Line201511 : Shape201511, ILineExplicit
    {
        public override ControlKind201511 Kind { get { return ControlKind201511.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public partial class Line201603 : Shape201603, ILineExplicit
    {
        public override ControlKind201603 Kind { get { return ControlKind201603.Line; } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public partial class Line201606 : Shape201606, ILine
    {
        /// <summary>
        /// Unlike the other line classes, Kind is a data member here. The DataContractSerializer
        /// needs a setter for that, so the empty setter lets reading succeed while the getter keeps
        /// the value fixed at Line.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind { get { return ControlKind201606.Line; } set { } }

        [DataMember]
        public Orientation Orientation
        {
            get;
            set;
        }
    }
}
