namespace PritaNor.Blaise.Runtime.DataContract.Cati.Enums
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Every value needs EnumMember. Values are sent by name, so renaming breaks peers, but
    /// reordering does not.
    /// </summary>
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
        // Other names the CATI and data-entry logic use for the same reasons.
        Finished = Completed, NormalExit = Completed, Timeout = Expired,
    }
}
