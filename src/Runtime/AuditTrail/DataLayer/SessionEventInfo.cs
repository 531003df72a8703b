/*
 * One stored event as returned by GetSessionEvents: its timestamp and content.
 */
using System;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class SessionEventInfo
    {
        public virtual DateTime TimeStamp { get; set; }
        public virtual string Content { get; set; }
    }
}
