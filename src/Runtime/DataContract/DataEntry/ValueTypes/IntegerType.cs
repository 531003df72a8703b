namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// Type of structure that is able to describe a Blaise Integer Field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class IntegerType : NumberType
    {
        /// <summary>
        /// The getter returns a constant with no DataMember, so the field kind is implied by the
        /// derived contract type and is never carried as its own member.
        /// </summary>
        public override Common.BasicFieldDefinition.FieldDefinitionType FieldType
        {
            get { return Common.BasicFieldDefinition.FieldDefinitionType.Integer; }
        }
    }
}
