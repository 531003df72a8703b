/*
 * Switches to a layout set group and returns the current page again. InitLayoutSet gets the group
 * name, an empty set name and the client's features. A go-to-field action is then built, its state
 * is given the group name, and it is executed for the current field.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Set Layoutset group
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoSetLayoutSetGroupAction : DoPageResponseAction<ISetLayoutSetGroupAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoSetLayoutSetGroupAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoSetLayoutSetGroupAction(ISetLayoutSetGroupAction action, bool useDirectAccess)
            : base(action, useDirectAccess)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (action.State == null)
            {
                throw new ArgumentException("The state for the action cannot be null");
            }

            if (string.IsNullOrEmpty(action.State.CurrentFieldName))
            {
                throw new ArgumentException("The CurrentFieldName of the state for the action cannot be null or empty");
            }

            // The group name is required here; this action supplies no layout set name of its own.
            if (string.IsNullOrEmpty(action.LayoutSetGroupName))
            {
                throw new ArgumentException("The layout set group name for the action cannot be null or empty");
            }
        }

        #region IDoAction Members

        public override void ExecuteAction(IPageResponse response)
        {
            // string.Empty is passed as the set name, where the device features action passes
            // null, so InitLayoutSet sees an empty name rather than a missing one.
            InitLayoutSet(this.Action.State, this.Action.LayoutSetGroupName, string.Empty, this.Action.Features);

            var goToFieldAction = this.CreateGoToFieldAction(this.Action);
            // The group name is also written directly to the go-to state, so it travels with the
            // page request whatever InitLayoutSet did with it.
            goToFieldAction.State.LayoutSetGroupName = this.Action.LayoutSetGroupName;
            this.ExecuteGoToAction(goToFieldAction, response, true);
        }

        #endregion
    }
}
