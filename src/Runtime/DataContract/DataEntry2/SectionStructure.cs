using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Distinguishes blocks from groups. Blocks represent arrays.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/09")]
    public enum SectionStructure
    {
        /// <summary>
        /// Group is ordinal 0 and therefore the default. BlockField is the structure that
        /// represents arrays.
        /// </summary>
        [EnumMember]
        Group,
        [EnumMember]
        BlockField
    }
}
