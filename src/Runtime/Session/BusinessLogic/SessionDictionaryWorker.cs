using System.ComponentModel;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Provides a writer to the session database on a background thread.
    /// </summary>
    internal class SessionDictionaryWorker
    {
        /// <summary>
        /// The background worker that writes to the database.
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// The data to store in the database.
        /// </summary>
        private SessionStepDictionary _steps;

        private IUpdateDatabase _updater;

        /// <summary>
        /// Each worker writes one step dictionary once per RunAsync, using the updater given here.
        /// Progress and cancellation are off.
        /// </summary>
        internal SessionDictionaryWorker(IUpdateDatabase updater, SessionStepDictionary steps)
        {
            _steps = steps;
            _updater = updater;

            _worker = new BackgroundWorker();
            _worker.WorkerReportsProgress = false;
            _worker.WorkerSupportsCancellation = false;
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Passes false for silent.
            _updater.UpdateDatabase(_steps, false);
        }

        public void RunAsync()
        {
            // RunWorkerAsync throws if the worker is still busy, so a caller must not start it
            // again before the previous run has finished.
            _worker.RunWorkerAsync();
        }
    }
}
