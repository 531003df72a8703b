/*
 * Event arguments that carry a sequence of layout actions and the ID of the control they belong
 * to. Both are fixed at construction and exposed read-only.
 */
using PritaNor.Blaise.Layout.Actions;
using System;
using System.Collections.Generic;
using Action = PritaNor.Blaise.Layout.Actions.Action;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class ExecuteActionsEventArgs : EventArgs
    {
        /// <summary>
        /// Action here is the layout type named by the alias, not System.Action brought in by using
        /// System.
        /// </summary>
        private IEnumerable<Action> _actions;
        private string _controlID;

        internal ExecuteActionsEventArgs(IEnumerable<Action> actions, string controlID)
        {
            _actions = actions;
            _controlID = controlID;
        }

        public IEnumerable<Action> Actions
        {
            get { return _actions; }
        }

        public string ControlID
        {
            get { return _controlID; }
        }
    }
}
