/*
 * Eight versioned data contracts, each wrapping a single Thickness as a constant property value on
 * a different ConstantPropertyValue generation. Each class carries its own namespace constant, so
 * the serializer tells versions apart by namespace, while the member element is named Value in
 * every one. All eight implement IThicknessPropertyValue, which lets them be treated alike outside
 * the serializer.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2013_09)]
    public class ThicknessPropertyValue : ConstantPropertyValue, IThicknessPropertyValue
    {
        /// <summary>
        /// Thickness is serialized as its own contract nested inside the Value element, so changes
        /// to that type affect every version here.
        /// </summary>
        [DataMember]
        public Thickness Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_03)]
    public class ThicknessPropertyValue2 : ConstantPropertyValue2, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_09)]
    public class ThicknessPropertyValue3 : ConstantPropertyValue3, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_12)]
    public class ThicknessPropertyValue4 : ConstantPropertyValue4, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_06)]
    public class ThicknessPropertyValue8 : ConstantPropertyValue8, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_11)]
    public class ThicknessPropertyValue201511 : ConstantPropertyValue201511, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_03)]
    public class ThicknessPropertyValue201603 : ConstantPropertyValue201603, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }

    /// <summary>
    /// Unlike the earlier versions, this one derives from StylableConstantPropertyValue201606,
    /// whose KnownType list names it, so it can be read where that base is declared.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class ThicknessPropertyValue201606 : StylableConstantPropertyValue201606, IThicknessPropertyValue
    {
        [DataMember]
        public Thickness Value { get; set; }
    }
}
