/*
 * Serializable session record with no status; every property is a virtual DataMember, so the data
 * contract serializer writes all seven.
 */
using System;
using System.Runtime.Serialization;
namespace PritaNor.Blaise.Runtime.DataContract.Session
{
    /// <summary>
    /// This contract namespace differs from SessionInfo2's, so the serializer treats the two
    /// classes as separate contracts.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/session/2013/03")]
    public class SessionInfo :  ISessionInfo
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
    }
}
