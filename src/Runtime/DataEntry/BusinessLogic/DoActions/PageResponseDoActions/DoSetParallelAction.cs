/*
 * Switches the interview to another parallel and shows where that parallel was last left. Data
 * posted with the request is validated first, and a validation failure ends the action with that
 * result in the response. SessionStateCache keeps the active field for each rule session and
 * parallel name. Leaving a parallel stores its current field; entering one looks up the stored
 * field and goes there if found, or to the first page otherwise. If that page step fails, the
 * response state gets the original parallel name back.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Action to Set Parallel
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoSetParallelAction : DoPageResponseAction<ISetParallelAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoSetParallelAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        /// <param name="useDirectAccess"> if set to <c>true</c> [use directAccess].</param>
        internal DoSetParallelAction(ISetParallelAction action, bool useDirectAccess)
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

            // Only null is rejected for ParallelName; an empty name passes and is used as a cache
            // key like any other.
            if (action.ParallelName == null)
            {
                throw new ArgumentException("The ParallelName for the action cannot be null");
            }
        }

        #region IDoAction Members

        public override void ExecuteAction(IPageResponse response)
        {
            this.ExecuteAction(response, null);
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        public void ExecuteAction(IPageResponse response, string sessionStateId, bool stateOnly = false, FormStatus formStatus = default(FormStatus))
        {
            var validationSucceeded = false;
            // Validation runs only when the fields actually carry data; otherwise the client
            // action's own state is used and nothing is posted.
            if (this.Action.InterviewData != null && this.Action.InterviewData.Fields != null
                && this.Action.InterviewData.Fields.ContainsData)
            {
                var validateAction = new ValidateAction4();
                validateAction.InterviewData = this.Action.InterviewData;
                validateAction.State = this.Action.State;

                var doValidateAction = new DoValidateAction(validateAction, this.UseDirectAccess);

                doValidateAction.ExecuteAction(response);

                if (response.GetResult() == null)
                {
                    throw new Exception("ValidateAction result response is null");
                }

                // A failed validation returns before any parallel switch, leaving the validation
                // result and state in the response.
                if (!response.GetResult().IsSucceeded)
                {
                    return;
                }

                validationSucceeded = true;
            }

            // The lookup uses the target parallel name. Example: while in parallel A at field Q5,
            // switching to B stores Q5 for the session and A, finds nothing for B, and so opens B
            // at its first page; switching back to A then finds Q5 and goes there.
            var fieldName = SessionStateCache.Instance.GetActiveFieldName(this.Action.State.RuleSessionId, this.Action.ParallelName);

            IPageResponseAction pageAction = null;
            // The parallel name being left is read before InitPageAction overwrites the page
            // state's ParallelName, so it can be restored at the end.
            var parallelName = this.Action.State.ParallelName;
            if (!string.IsNullOrEmpty(fieldName))
            {
                var goToFieldPageAction = this.CreateGoToFieldAction(this.Action);
                goToFieldPageAction.FieldName = fieldName;
                pageAction = goToFieldPageAction;
                // InitPageAction runs before CurrentFieldName is replaced, so the cache stores the
                // field being left, not the target field.
                this.InitPageAction(pageAction, validationSucceeded, response);
                pageAction.State.CurrentFieldName = fieldName;
                // An empty InterviewData is sent with the jump, so the request's field data is not
                // sent along with it.
                pageAction.InterviewData = new InterviewData();

                var doPageAction = new DoGoToFieldPageAction(goToFieldPageAction, this.UseDirectAccess, false);
                doPageAction.ExecuteAction(response); 
            }
            else
            {
                var goToFirstPageaction = new GoToFirstPageAction4(); 
                pageAction = goToFirstPageaction;
                this.InitPageAction(pageAction, validationSucceeded, response);
                var doPageAction = new DoGoToFirstPageAction(goToFirstPageaction, this.UseDirectAccess);
                // stateOnly and formStatus are passed on only along this first-page path; the
                // go-to-field path does not use them.
                doPageAction.ExecuteAction(null, formStatus, null, response, stateOnly);
            }

            // Only a failed page step restores the original parallel name; on success the response
            // keeps the new one.
            if (!response.GetResult().IsSucceeded)
            {
                response.InterviewState.ParallelName = parallelName;
            }
        }

        #endregion

        /// <summary>
        /// Picks the state for the page action: the state left in the response by validation when
        /// validation ran and succeeded, otherwise the client action's own state.
        /// </summary>
        private void InitPageAction(IPageResponseAction pageAction, bool validated, IPageResponse response)
        {
            if (validated)
            {
                pageAction.State = response.InterviewState;
            }
            else
            {
                pageAction.State = this.Action.State;
            }

            // The current field is stored under the parallel name taken from the action's state,
            // which is the parallel being left, and keyed by the page state's rule session id.
            SessionStateCache.Instance.SetActiveFieldName(pageAction.State.RuleSessionId, this.Action.State.ParallelName, pageAction.State.CurrentFieldName);
            pageAction.State.ParallelName = this.Action.ParallelName;
        }
    }
}
