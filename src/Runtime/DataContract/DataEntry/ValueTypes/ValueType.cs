/*
 * Abstract root for the value-type descriptions of Blaise fields; its known-type list lets the
 * data contract serializer rebuild the listed subclasses when a member is declared as ValueType,
 * and subclasses add their own field kind and limits.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// Base for types describing Blaise fields that are able to capture real data.
    /// </summary>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IntegerType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RealType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SetType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationPseudoType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnumerationType))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateType))]
    public abstract class ValueType
    {
        /// <summary>
        /// Not marked as a DataMember, so it is never serialized; after deserialization it is read
        /// back from the concrete subclass, e.g. a RealType always reports Real.
        /// </summary>
        public abstract Common.BasicFieldDefinition.FieldDefinitionType FieldType { get; }
    }
}
