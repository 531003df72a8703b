using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet
{
    /// <summary>
    /// How a page scales to the screen. Continuous and Absolute are the names the client uses for
    /// Auto and Fixed.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum ResizeMode
    {
        [EnumMember] Auto,
        [EnumMember] Fixed,

        Continuous = Auto,
        Absolute = Fixed,
        // the logical size InstrumentPageDefinitionLogic carries over from a layout set's scale info, and no resizing otherwise
        [EnumMember] LogicalSize = 2,
        [EnumMember] None = 3
    }

    /// <summary>
    /// The size a layout set was designed for, and how it resizes.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ScaleInfo
    {
        [DataMember]
        public double X { get; set; }

        [DataMember]
        public double Y { get; set; }

        [DataMember]
        public ResizeMode ResizeMode { get; set; }
    }

    public interface ILayoutSet
    {
        string Name { get; set; }
        string StyleName { get; set; }
        string ResourceSetName { get; set; }
        ScaleInfo ScaleInfo { get; set; }
    }

    /// <summary>
    /// A layout set that applies only while its condition holds.
    /// </summary>
    public interface IHasCondition
    {
        IExpression Condition { get; }
    }

    /// <summary>
    /// A layout set: its style, its resources and its scale.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class LayoutSet : ILayoutSet
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string StyleName { get; set; }

        [DataMember]
        public string ResourceSetName { get; set; }

        [DataMember]
        public ScaleInfo ScaleInfo { get; set; }
    }

    /// <summary>
    /// Adds the condition under which the layout set applies.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class LayoutSet201606 : ILayoutSet, IHasCondition
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string StyleName { get; set; }

        [DataMember]
        public string ResourceSetName { get; set; }

        [DataMember]
        public ScaleInfo ScaleInfo { get; set; }

        [DataMember]
        public Expression201606 Condition { get; set; }

        IExpression IHasCondition.Condition
        {
            get { return Condition; }
        }
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ArrayOfLayoutSet : List<LayoutSet>
    {
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class ArrayOfLayoutSet201606 : List<LayoutSet201606>
    {
    }
}
