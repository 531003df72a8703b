/*
 * Defines the serializable base for keys that select a data record, either by form number or by
 * key values, and the enum naming those two kinds.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.DataKey
{
    /// <summary>
    /// KnownType lets the data contract serializer read and write either subclass wherever a
    /// DataKey is declared.
    /// </summary>
    [KnownType(typeof(FormIDKey))]
    [KnownType(typeof(KeyValueKey))]
    [DataContract(Namespace = "http://www.survey-engine.example/common/2013/03")]
    public abstract class DataKey
    {
        [DataMember]
        public abstract DataKeyType DataKeyType { get; set; }
    }

    [DataContract(Namespace = "http://www.survey-engine.example/common/2013/03")]
    public enum DataKeyType
    {
        [EnumMember]
        FormID,

        [EnumMember]
        KeyValue,
        // Other names the data service uses for the same two kinds.
        FormIDKey = FormID, DataKeyFormID = FormID, KeyValueKey = KeyValue, DataKeyKeyValue = KeyValue
    }
}
