/*
 * Event arguments that carry a single Succeeded flag, set by the internal constructor and
 * read-only.
 */
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class InitParkEventArgs : EventArgs
    {
        bool _succeeded;

        internal InitParkEventArgs(bool succeeded)
        {
            _succeeded = succeeded;
        }

        public bool Succeeded
        {
            get { return _succeeded; }
        }
    }
}
