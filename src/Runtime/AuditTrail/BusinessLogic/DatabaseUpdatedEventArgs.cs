/*
 * Carries the event and key collections that a DatabaseUpdater has just written to the store.
 * Either may be null if that kind of record was not part of the write.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    class DatabaseUpdatedEventArgs : EventArgs
    {
        IEnumerable<EventInfo> _updatedEvents;

        IEnumerable<SessionInfo> _updatedKeys;

        internal DatabaseUpdatedEventArgs(IEnumerable<EventInfo> eventsToWrite, IEnumerable<SessionInfo> keysToWrite)
        {
            _updatedEvents = eventsToWrite;
            _updatedKeys = keysToWrite;
        }

        public IEnumerable<EventInfo> UpdatedEvents
        {
            get { return this._updatedEvents; }
        }

        public IEnumerable<SessionInfo> UpdatedKeys
        {
            get { return this._updatedKeys; }
        }
    }
}
