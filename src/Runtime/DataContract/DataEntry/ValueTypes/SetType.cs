namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// Type of structure that is able to describe a Blaise Set Field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class SetType : ValueType
    {
        /// <summary>
        /// Set is reported with no DataMember, so a reader learns a set field only from the SetType
        /// contract name.
        /// </summary>
        public override Common.BasicFieldDefinition.FieldDefinitionType FieldType
        {
            // MemberType supplies the elements, and Cardinality bounds how many can be chosen.
            get { return Common.BasicFieldDefinition.FieldDefinitionType.Set; }
        }

        /// <summary>
        /// The maximum size of the set.<br />
        /// If no cardinality is specified, this property will be 'null'.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? Cardinality { get; set; }
        
        /// <summary>
        /// The type of individual elements in the set.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public EnumerationType MemberType { get; set; }
    }
}
