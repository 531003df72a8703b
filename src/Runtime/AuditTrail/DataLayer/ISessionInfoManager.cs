/*
 * Declares a contract for adding, listing and deleting session records keyed by instrument,
 * including lookups of session ids for a key value.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public interface ISessionInfoManager
    {
        void Add(SessionInfo info);
        void Add(IEnumerable<SessionInfo> items);
        void Delete(Guid instrumentID);
        void Delete(Guid instrumentID, Guid sessionID);
        List<Guid> GetSessionIds(Guid instrumentID, string keyValue);
        void DeleteAll();
        List<string> GetKeyValues(Guid instrumentID);
    }
}
