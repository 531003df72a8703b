/*
 * Versioned data contracts holding a constant VerticalAlignment, one class per
 * ConstantPropertyValue generation, each tagged with its own namespace constant so the serializer
 * keeps generations apart. A caller picks the class that matches the base generation it
 * serializes, and the value then travels as a single element named Value.
 * IVerticalAlignmentPropertyValue is the common interface across all eight.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2013_09)]
    public class VerticalAlignmentPropertyValue : ConstantPropertyValue, IVerticalAlignmentPropertyValue
    {
        /// <summary>
        /// The public setter is needed because DataContractSerializer assigns DataMember properties
        /// through their setters on read.
        /// </summary>
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    /// <summary>
    /// The versions share the Value shape and differ only in base class and namespace, so a new
    /// generation follows this pattern with the new base and namespace constant.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_03)]
    public class VerticalAlignmentPropertyValue2 : ConstantPropertyValue2, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_09)]
    public class VerticalAlignmentPropertyValue3 : ConstantPropertyValue3, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_12)]
    public class VerticalAlignmentPropertyValue4 : ConstantPropertyValue4, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_06)]
    public class VerticalAlignmentPropertyValue8 : ConstantPropertyValue8, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_11)]
    public class VerticalAlignmentPropertyValue201511 : ConstantPropertyValue201511, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_03)]
    public class VerticalAlignmentPropertyValue201603 : ConstantPropertyValue201603, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }

    /// <summary>
    /// Like its sibling value types, this version sits on the stylable 201606 base and is
    /// registered in that base's KnownType list.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class VerticalAlignmentPropertyValue201606 : StylableConstantPropertyValue201606, IVerticalAlignmentPropertyValue
    {
        [DataMember]
        public VerticalAlignment Value { get; set; }
    }
}
