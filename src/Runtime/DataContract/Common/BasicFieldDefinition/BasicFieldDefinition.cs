using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;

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

        /// <summary>
        /// A field of the engine's data type; the field type is the one of the same name.
        /// </summary>
        public BasicFieldDefinition(string name, DataType dataType)
            : this(name, (FieldDefinitionType)Enum.Parse(typeof(FieldDefinitionType), Enum.GetName(typeof(DataType), dataType)))
        {
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FieldDefinitionType FieldType { get; set; }
    }
}
