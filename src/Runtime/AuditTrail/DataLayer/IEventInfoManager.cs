/*
 * Contract for storing audit events in bulk and for reading or deleting them by instrument,
 * optional session and optional timestamp filter.
 */
using System;
using System.Collections.Generic;


namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public interface IEventInfoManager
    {
        void Add(IEnumerable<EventInfo> events);
        List<SessionEventInfo> GetSessionEvents(Guid instrumentID, Guid sessionId, Condition filter=null);
        List<Guid> GetSessionIds(Guid instrumentID, Condition filter=null);
        void DeleteSessionEvents(Guid instrumentID, Guid sessionID);
        void DeleteEvents(Guid instrumentID, Condition condition=null);
        void DeleteAll();

    }
}
