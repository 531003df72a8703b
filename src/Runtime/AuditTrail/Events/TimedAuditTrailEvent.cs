/*
 * Pairs an audit trail event with a DateTime time stamp.
 */
using System;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class TimedAuditTrailEvent
    {
        public AuditTrailEvent Event { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
