using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition
{
    /// <summary>
    /// A property of the fields on a page (PROPERTIES block) and its type.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class FieldPropertyDefinition
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FieldDefinitionType FieldType { get; set; }
    }
}
