using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// A field name and its value as text, for callers that do not know the field's type.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class UntypedFieldData
    {
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string ValueAsString { get; set; }
    }
}
