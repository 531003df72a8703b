using System;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Validate
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoValidateAction : DoPageResponseAction<IValidateAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoValidateAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoValidateAction(IValidateAction action, bool useDirectAccess)
            : base(action, useDirectAccess)
        {
        }

        #region IDoAction Members

        /// <summary>
        /// Validation is done by going again to the current field; that call checks the answers
        /// sent with it.
        /// </summary>
        public override void ExecuteAction(IPageResponse response)
        {
            var goToFieldAction = new GoToFieldPageAction();
            goToFieldAction.FieldName = this.Action.State.CurrentFieldName;
            goToFieldAction.InterviewData = this.Action.InterviewData;
            goToFieldAction.State = this.Action.State;

            var doGoToFieldAction = new DoGoToFieldPageAction(goToFieldAction, this.UseDirectAccess, false);

            doGoToFieldAction.ExecuteAction(response);
        }

        #endregion
    }
}
