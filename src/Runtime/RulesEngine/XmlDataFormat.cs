namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>Enum for xml data format.</summary>
    public enum XmlDataFormat
    {
        /// <summary>The blaise api service.</summary>
        BlaiseApiService,

        /// <summary>The data record.</summary>
        DataRecord
    }
}
