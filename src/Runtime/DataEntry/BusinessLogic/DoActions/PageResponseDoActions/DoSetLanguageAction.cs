/*
 * Switches the interview language and returns the current page again. A go-to-field action is
 * built from the client action, and its state is given the requested language name. That action is
 * then executed, so the rules produce the page for the current field under that language.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Set Language
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoSetLanguageAction : DoPageResponseAction<ISetLanguageAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoSetLanguageAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoSetLanguageAction(ISetLanguageAction action, bool useDirectAccess)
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

            // Only a null or empty language name is rejected; whether the name is known is not
            // checked here.
            if (string.IsNullOrEmpty(action.LanguageName))
            {
                throw new ArgumentException("The languagename for the action cannot be null or empty");
            }
        }

        #region IDoAction Members

        public override void ExecuteAction(IPageResponse response)
        {
            var goToFieldAction = this.CreateGoToFieldAction(this.Action);
            // The language is set on the go-to action's state after that action is built, so it
            // overrides whatever language the incoming state carried.
            goToFieldAction.State.LanguageName = this.Action.LanguageName;

            this.ExecuteGoToAction(goToFieldAction, response, true);
        }

        #endregion
    }
}
