/*
 * Versioned data contracts for a constant scroll-bar property value, one class per
 * ConstantPropertyValue base generation. Each holds a single Value member, written as an element
 * named Value in the class's contract namespace, so classes that differ only by namespace stay
 * distinct in the XML. The two 201606 classes derive from StylableConstantPropertyValue201606,
 * whose KnownType list makes both usable where that base type is declared.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2013_09)]
    public class ScrollBarsPropertyValue : ConstantPropertyValue, IScrollBarsPropertyValue
    {
        /// <summary>
        /// No DataMember name is given, so the element name comes from the property; renaming Value
        /// changes the serialized form and stops existing data from being read.
        /// </summary>
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2013_09)]
    public class ScrollBarsPropertyValue2 : ConstantPropertyValue2, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_09)]
    public class ScrollBarsPropertyValue3 : ConstantPropertyValue3, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_12)]
    public class ScrollBarsPropertyValue4 : ConstantPropertyValue4, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_06)]
    public class ScrollBarsPropertyValue8 : ConstantPropertyValue8, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_11)]
    public class ScrollBarsPropertyValue201511 : ConstantPropertyValue201511, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_03)]
    public class ScrollBarsPropertyValue201603 : ConstantPropertyValue201603, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class ScrollBarsPropertyValue201606 : StylableConstantPropertyValue201606, IScrollBarsPropertyValue
    {
        [DataMember]
        public ScrollBars Value { get; set; }
    }

    /// <summary>
    /// Exists only in the 201606 generation and carries a ScrollBarVisibility rather than a
    /// ScrollBars value, under the same namespace constant as the class above.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class ScrollBarVisibilityPropertyValue201606 : StylableConstantPropertyValue201606, IScrollBarVisibilityPropertyValue
    {
        [DataMember]
        public ScrollBarVisibility Value { get; set; }
    }
}
