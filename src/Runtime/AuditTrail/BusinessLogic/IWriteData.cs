/*
 * Write callback that EventDataWorker invokes on its background thread; DatabaseUpdater implements
 * it explicitly.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    interface IWriteData
    {
        void WriteData(IEnumerable<EventInfo> eventsToWrite, IEnumerable<SessionInfo> keysToWrite);
    }
}
