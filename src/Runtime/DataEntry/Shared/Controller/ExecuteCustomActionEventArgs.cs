/*
 * Event arguments that wrap a single CustomAction, which is set by the internal constructor and
 * exposed read-only.
 */
using PritaNor.Blaise.Layout.Actions;
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class ExecuteCustomActionEventArgs : EventArgs
    {
        private CustomAction _action;

        internal ExecuteCustomActionEventArgs(CustomAction action)
        {
            _action = action;
        }

        public CustomAction Action
        {
            get { return _action; }
        }
    }
}
