/*
 * Serializable reasons a completed survey ended, as ICatiCompletedSurvey reports them, and
 * renaming a member changes its serialized name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.contracts.example/cati/2015/11")]
    public enum EndReason
    {
        [EnumMember]
        Completed,
        [EnumMember]
        Aborted,
        [EnumMember]
        Expired,
        [EnumMember]
        Error,
    }
}
