/*
 * Event arguments that carry a control object and an Add flag, both fixed by the internal
 * constructor and read-only.
 */
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class SetEventEventArgs : EventArgs
    {
        private object _control;
        private bool _add;

        internal SetEventEventArgs(object control, bool add)
        {
            _control = control;
            _add = add;
        }

        public object Control
        {
            get { return _control; }
        }

        public bool Add
        {
            get { return _add; }
        }
    }
}
