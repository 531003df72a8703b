using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition
{
    /// <summary>
    /// Name and type of a field: all a reader needs to pick the answer value type.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class BasicFieldDefinition
    {
        public BasicFieldDefinition()
        {
        }

        public BasicFieldDefinition(string name, FieldDefinitionType fieldType)
        {
            Name = name;
            FieldType = fieldType;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FieldDefinitionType FieldType { get; set; }
    }
}
