/*
 * Holds the audit-trail events and session key records that a DatabaseUpdater collects between
 * writes. The updater swaps in a fresh instance when it hands these lists off to be written.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    class AuditTrailBuffer : IAuditTrailBuffer
    {
        private const int InitialCount = 750;
        private const int InitialKeyCount = 75;
        private List<EventInfo> _events = new List<EventInfo>(InitialCount);
        private List<SessionInfo> _keys = new List<SessionInfo>(InitialKeyCount);

        public List<EventInfo> Events
        {
            get { return this._events; }
            set { this._events = value; }
        }

        public List<SessionInfo> Keys
        {
            get { return this._keys; }
            set { this._keys = value; }
        }
    }
}
