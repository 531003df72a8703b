/*
 * Pending events and session key records that a DatabaseUpdater fills between writes.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    public interface IAuditTrailBuffer
    {
        List<EventInfo> Events { get; set; }
        List<SessionInfo> Keys { get; set; }
    }
}
