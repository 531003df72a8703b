/*
 * Declares the contract for adding, updating, saving, looking up and removing session records,
 * which are keyed by a Guid or by an instrument name plus a primary key value, with batch forms
 * for most single-record operations.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects
{
    public interface ISessionInfoManager
    {
        Guid Add(SessionInfo session);

        bool Update(SessionInfo session);

        void Save(SessionInfo session);

        void Remove(Guid sessionId, string instrumentName = null);

        void RemoveInstrument(string instrumentName);

        SessionInfo GetById(Guid sessionId);

        SessionInfo GetByKeyValue(string instrumentName, string primaryKeyValue);

        /// <summary>
        /// The result is a nullable Guid, so callers must handle a call that returns no value.
        /// </summary>
        Guid? UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue);

        List<SessionInfo> GetAll(string instrumentId);

        void Add(IEnumerable<SessionInfo> sessions);

        void Update(IEnumerable<SessionInfo> sessions);

        void Save(IEnumerable<SessionInfo> sessions);

        /// <summary>
        /// The instrument name is optional here and defaults to null, as in the single-id removal.
        /// </summary>
        void Remove(IEnumerable<Guid> sessionIds, string instrumentName = null);

        void UpdateStatus(IEnumerable<StatusInfo> statuses);

        List<SessionInfo> GetSessions(string instrumentId, string primaryKeyValue, int maxResults);
    }
}
