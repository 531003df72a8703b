/*
 * Runs one IWriteData.WriteData call on a BackgroundWorker thread, using the lists captured at
 * construction. DatabaseUpdater creates a new worker for each batch and calls RunAsync once. The
 * lists are the swapped-out buffer, which the updater no longer adds to.
 */
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
using System.Collections.Generic;
using System.ComponentModel;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    class EventDataWorker
    {
        private BackgroundWorker _worker;
        private IWriteData _writer;
        private IEnumerable<EventInfo> _eventsToWrite;
        private IEnumerable<SessionInfo> _keysToWrite;

        internal EventDataWorker(IWriteData writer, IEnumerable<EventInfo> eventsToWrite, IEnumerable<SessionInfo> keysToWrite)
        {
            this._writer = writer;
            this._eventsToWrite = eventsToWrite;
            this._keysToWrite = keysToWrite;
            this._worker = new BackgroundWorker()
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = false
            };
            this._worker.DoWork += _worker_DoWork;
                   
        }
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _writer.WriteData(_eventsToWrite, _keysToWrite);
        }

        public void RunAsync()
        {
            // RunWorkerAsync throws if this worker is already busy, so each instance is run only
            // once.
            _worker.RunWorkerAsync();
        }
    }
}
