/*
 * Switches to a named layout set and returns the current page again. InitLayoutSet receives the
 * group name, the set name and the device features from the client action. A go-to-field action
 * for the current field is then built and executed. Unlike the language and style actions, nothing
 * is set on the go-to state afterwards.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Set Layoutset
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoSetLayoutSetAction : DoPageResponseAction<ISetLayoutSetAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoSetLayoutSetAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoSetLayoutSetAction(ISetLayoutSetAction action, bool useDirectAccess)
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

            // Only the layout set name is required; LayoutSetGroupName and Features are passed to
            // InitLayoutSet as they are, possibly null.
            if (string.IsNullOrEmpty(action.LayoutSetName))
            {
                throw new ArgumentException("The layout set name for the action cannot be null or empty");
            }
        }

        #region IDoAction Members

        public override void ExecuteAction(IPageResponse response)
        {
            // InitLayoutSet is called before the go-to action is built, so the page request is
            // created only after the layout set has been applied.
            InitLayoutSet(this.Action.State, this.Action.LayoutSetGroupName, this.Action.LayoutSetName, this.Action.Features);

            var goToFieldAction = this.CreateGoToFieldAction(this.Action);

            this.ExecuteGoToAction(goToFieldAction, response, true);
        }

        #endregion
    }
}
