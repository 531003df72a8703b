/*
 * Lifecycle states a SessionInfo2 can report; each value is an EnumMember, so it serializes by
 * name.
 */
using System.Runtime.Serialization;


namespace PritaNor.Blaise.Runtime.DataContract.Session
{
    [DataContract(Namespace = "http://www.survey-runtime.example/session/2015/06")]
    public enum SessionStatus
    {
        /// <summary>
        /// Declared first, so it is 0 and the default status.
        /// </summary>
        [EnumMember] Unknown,
        [EnumMember] Active,
        [EnumMember] Closed,
        [EnumMember] Expired,
        [EnumMember] Evicted,
        [EnumMember] Completed,
        [EnumMember] Incomplete,
        [EnumMember] Suspended
    }
}
