namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Under a DataContract, only members marked EnumMember serialize. A new value without the
    /// attribute fails when sent.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/cati/2015/11")]
    public enum ContinueActionKind
    {
        [EnumMember]
        None,
        [EnumMember]
        StartSurvey,
        [EnumMember]
        Close,
        [EnumMember]
        Continue,
        // The names the CATI logic uses for the first two.
        Stop = None, Next = StartSurvey,
    }
}
