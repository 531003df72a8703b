/*
 * The SessionInfo record plus a Status, reachable through either ISessionInfo or IHasStatus.
 */
using System;
using System.Runtime.Serialization;


namespace PritaNor.Blaise.Runtime.DataContract.Session
{
    /// <summary>
    /// Shares its contract namespace with the SessionStatus enum it carries.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/session/2015/06")]
    public class SessionInfo2 : ISessionInfo, IHasStatus
    {
        [DataMember]
        public virtual Guid Id { get; set; }

        [DataMember]
        public virtual string InstrumentName { get; set; }

        [DataMember]
        public virtual string PrimaryKeyValue { get; set; }

        [DataMember]
        public virtual byte[] Content { get; set; }

        [DataMember]
        public virtual DateTime Creation { get; set; }

        [DataMember]
        public virtual DateTime LastModification { get; set; }

        [DataMember]
        public virtual string DataEntryState { get; set; }

        /// <summary>
        /// Unless set, this holds Unknown, the enum's zero value.
        /// </summary>
        [DataMember]
        public virtual SessionStatus Status { get; set; }
    }
}
