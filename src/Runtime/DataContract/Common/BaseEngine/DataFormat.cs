using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine
{
    /// <summary>
    /// The form in which a record is read or written: as separate fields, as the data service's
    /// compressed record, or as one of the exchange formats.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum DataFormat
    {
        [EnumMember] Record,
        [EnumMember] Compressed,
        [EnumMember] Internal,
        [EnumMember] Blaise,
        [EnumMember] XML,
        [EnumMember] STIX
    }
}
