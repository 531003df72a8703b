/*
 * Versioned data contracts holding a constant Visibility value, eight in all. Each sits on its own
 * ConstantPropertyValue generation and namespace constant, so serialized data from different
 * generations resolves to different classes. Every class exposes the value as a data member named
 * Value and implements IVisibilityPropertyValue, the shared handle across versions.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2013_09)]
    public class VisibilityPropertyValue : ConstantPropertyValue, IVisibilityPropertyValue
    {
        /// <summary>
        /// The element name is taken from the property, so renaming Value changes the XML and stops
        /// earlier data from loading into this class.
        /// </summary>
        [DataMember]
        public Visibility Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_03)]
    public class VisibilityPropertyValue2 : ConstantPropertyValue2, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_09)]
    public class VisibilityPropertyValue3 : ConstantPropertyValue3, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_12)]
    public class VisibilityPropertyValue4 : ConstantPropertyValue4, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_06)]
    public class VisibilityPropertyValue8 : ConstantPropertyValue8, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_11)]
    public class VisibilityPropertyValue201511 : ConstantPropertyValue201511, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_03)]
    public class VisibilityPropertyValue201603 : ConstantPropertyValue201603, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }

    /// <summary>
    /// Derives from the stylable 201606 base, whose KnownType list names this class, so a member
    /// typed as that base can carry it.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class VisibilityPropertyValue201606 : StylableConstantPropertyValue201606, IVisibilityPropertyValue
    {
        [DataMember]
        public Visibility Value { get; set; }
    }
}
