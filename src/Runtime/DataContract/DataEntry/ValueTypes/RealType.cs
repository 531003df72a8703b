namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes
{
    /// <summary>
    /// Type of structure that is able to describe a Blaise Real Field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class RealType : NumberType
    {
        /// <summary>
        /// A fixed getter with no setter and no DataMember, so the field type is never written out
        /// and comes back from the concrete class on deserialization.
        /// </summary>
        public override Common.BasicFieldDefinition.FieldDefinitionType FieldType
        {
            // Real is reported here while the limits (MaxLength and Ranges) come from NumberType.
            get { return Common.BasicFieldDefinition.FieldDefinitionType.Real; }
        }

        /// <summary>
        /// Number of decimals in the field representation as it appears in a character based user interface.<br />
        /// If no decimals are specified, this property will be 'null'.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? Decimals { get; set; }
    }
}
