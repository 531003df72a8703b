/*
 * Plain settable record of one audit event, whose properties match the four columns of the event
 * table built by the creator.
 */
using System;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class EventInfo
    {
        public virtual Guid SessionId { get; set; }
        public virtual Guid InstrumentId { get; set; }
        public virtual DateTime TimeStamp { get; set; }
        public virtual string Content { get; set; }
    }
}
