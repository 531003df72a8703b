namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// Type of structure that is able to describe a Blaise Time Field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class TimeType : ValueType
    {
        /// <summary>
        /// Time has no extra members here, so the contract type itself is the whole description.
        /// </summary>
        public override Common.BasicFieldDefinition.FieldDefinitionType FieldType
        {
            get { return Common.BasicFieldDefinition.FieldDefinitionType.Time; }
        }
    }
}
