using System;

namespace PritaNor.Blaise.ServerManagerComponent
{
    /// <summary>
    /// Progress of an upload, in percent; without a value the progress is not known.
    /// </summary>
    public class ProgressReportEventArgs : EventArgs
    {
        public ProgressReportEventArgs()
        {
        }

        public ProgressReportEventArgs(int progress)
        {
            this.Progress = progress;
        }

        /// <summary>
        /// Gets the progress in percent (0 to 100).
        /// </summary>
        public int Progress { get; private set; }
    }
}
