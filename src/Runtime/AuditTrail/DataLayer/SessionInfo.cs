/*
 * Pairs a session id with its instrument id and a KeyValue string.
 */
using System;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class SessionInfo
    {
        public virtual Guid SessionId { get; set; }
        public virtual Guid InstrumentId { get; set; }
        public virtual string KeyValue { get; set; }
    }
}
