using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// Type of structure that is able to describe a Blaise String Field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class StringType : ValueType
    {
        public override Common.BasicFieldDefinition.FieldDefinitionType FieldType
        {
            get { return Common.BasicFieldDefinition.FieldDefinitionType.String; }
        }

        /// <summary>
        /// Null means no maximum length is given. This member is declared apart from
        /// NumberType.MaxLength, which is a different member.
        /// </summary>
        [DataMember]
        public int? MaxLength { get; set; }
    }
}
