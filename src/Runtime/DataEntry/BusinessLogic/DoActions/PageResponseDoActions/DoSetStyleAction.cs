/*
 * Switches the interview style and returns the current page again. A go-to-field action is built
 * from the client action, its state is given the requested style name, and it is executed for the
 * current field.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Set Style
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoSetStyleAction : DoPageResponseAction<ISetStyleAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoSetStyleAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoSetStyleAction(ISetStyleAction action, bool useDirectAccess)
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

            // A null or empty style name is rejected before any rules call, as are a missing state
            // and a missing current field name.
            if (string.IsNullOrEmpty(action.StyleName))
            {
                throw new ArgumentException("The style name for the action cannot be null or empty");
            }
        }

        #region IDoAction Members

        public override void ExecuteAction(IPageResponse response)
        {
            var goToFieldAction = this.CreateGoToFieldAction(this.Action);
            // Set after the go-to action is built, so the requested style replaces the one from
            // the incoming state for this page.
            goToFieldAction.State.StyleName = this.Action.StyleName;
            this.ExecuteGoToAction(goToFieldAction, response, true);
        }

        #endregion
    }
}
