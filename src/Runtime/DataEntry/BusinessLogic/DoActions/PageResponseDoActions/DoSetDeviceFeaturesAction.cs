/*
 * Records the device features a client reports and returns the resulting page. The layout set is
 * initialised with those features and with no group or set name. If the state names a custom page
 * and SetCustomPage returns a result, the action ends there. Otherwise a go-to-field action built
 * from the client action is executed for the current field.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Set Device information
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoSetDeviceFeaturesAction : DoPageResponseAction<ISetDeviceFeaturesAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoSetDeviceFeaturesAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoSetDeviceFeaturesAction(ISetDeviceFeaturesAction action, bool useDirectAccess)
            : base(action, useDirectAccess)
        {
            // Features is required but may be empty; only null is rejected, along with a missing
            // state or current field name that the go-to path relies on.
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

            if (action.Features == null)
            {
                throw new ArgumentException("The features for the action cannot be null or empty");
            }
        }

        #region IDoAction Members

        /// <summary>
        /// Executes the action.
        /// </summary>
        public override void ExecuteAction(IPageResponse response)
        {
            // Called first, before either the custom page or the go-to path runs, with null for
            // both the group and the set name.
            InitLayoutSet(this.Action.State, null, null, this.Action.Features);
           
            var customPageName = this.Action.State.CustomPageName;
            if (!string.IsNullOrEmpty(customPageName))
            {
                var customPageResponse = SetCustomPage(this.Action.State, response, customPageName, true, this.Action.Features); 

               // A null result from SetCustomPage falls through to the normal go-to-field page, so
               // a custom page name that yields nothing still produces a page.
               if (customPageResponse != null)
                {
                    return;
                } 
            }

            var goToFieldAction = this.CreateGoToFieldAction(this.Action);

            this.ExecuteGoToAction(goToFieldAction, response, true);
        }

        #endregion
    }
}
