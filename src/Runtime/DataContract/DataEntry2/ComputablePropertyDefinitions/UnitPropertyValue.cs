/*
 * Eight versioned data contracts, each wrapping one Unit as a constant property value on a
 * different ConstantPropertyValue generation and namespace constant. The serializer writes the
 * same Value element in each, but under the class's own namespace, so data written by one version
 * is read back only as that version's class. All eight implement IUnitPropertyValue for shared
 * handling.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2013_09)]
    public class UnitPropertyValue : ConstantPropertyValue, IUnitPropertyValue
    {
        /// <summary>
        /// If Value is missing from the input, it keeps its type's default instead of raising an
        /// error, because the member is not marked as required.
        /// </summary>
        [DataMember]
        public Unit Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_03)]
    public class UnitPropertyValue2 : ConstantPropertyValue2, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_09)]
    public class UnitPropertyValue3 : ConstantPropertyValue3, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2014_12)]
    public class UnitPropertyValue4 : ConstantPropertyValue4, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_06)]
    public class UnitPropertyValue8 : ConstantPropertyValue8, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2015_11)]
    public class UnitPropertyValue201511 : ConstantPropertyValue201511, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }

    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_03)]
    public class UnitPropertyValue201603 : ConstantPropertyValue201603, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }

    /// <summary>
    /// The 201606 version derives from the stylable base, which lists it as a known type.
    /// </summary>
    [DataContract(Namespace = DataEntry2XmlNamespaces.XmlNamespace_2016_06)]
    public class UnitPropertyValue201606 : StylableConstantPropertyValue201606, IUnitPropertyValue
    {
        [DataMember]
        public Unit Value { get; set; }
    }
}
