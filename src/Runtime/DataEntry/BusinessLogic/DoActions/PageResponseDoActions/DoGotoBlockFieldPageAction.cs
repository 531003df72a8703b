using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Layout.Shared;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Given a format path and a goto target, this action attempts to get the next valid fieldname and PageFormat
    /// </summary>
    internal class DoGotoBlockFieldPageAction : DoPageResponseAction<IGotoBlockFieldPageAction>
    {
        internal DoGotoBlockFieldPageAction(IGotoBlockFieldPageAction action, bool useDirectAccess)
            : base(action, useDirectAccess)
        {
        }

        /// <summary>
        /// Asks the rules service to route into the named block field from the current field, then
        /// fills the page response from the rules answer.
        /// </summary>
        public override void ExecuteAction(IPageResponse response)
        {
            RouteAction201603 action = CreateRouteAction(Action.State, Action.InterviewData);
            FieldNameResponse201603 rulesResponse = ((PritaNor.Blaise.Runtime.Rules.IServiceContract.IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(action);
            // A previous page index of 0 and the Forward direction are always passed here,
            // whatever the current position is.
            FillPageResponseFromRulesResponse(rulesResponse, Action.State, new RulesResponseFieldNameEmptyAction2(GetEndOfParallelResponse), response, 0, NavigationDirection.Forward, false);

            // Check if we should throw after the operation is done (when another session may
            // have timed out the lock)
            CheckLockSessionContinuation();
        }

        /// <summary>
        /// Create a RouteAction
        /// </summary>
        /// <param name="interviewState">The interview state.</param>
        /// <param name="interviewData">The previously collected interview data.</param>
        /// <returns></returns>
        private RouteAction201603 CreateRouteAction(InterviewState interviewState, InterviewData interviewData)
        {
            // State, data and the field collection are all required. Only the suppressed checks
            // may be absent.
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            if (interviewData == null)
            {
                throw new ArgumentNullException("interviewData");
            }

            if (interviewData.Fields == null)
            {
                throw new ArgumentException("interviewData.Fields cannot be empty", "interviewData");
            }

            var action = new GotoBlockFieldChildAction201603
            {
                BlockFieldName = Action.FieldName,
                CurrentFieldName = Action.State.CurrentFieldName
            };
            action.State = CreateRulesState(interviewState);

            // Fill in completed check exceptions (if any) for this route action
            if (interviewData.SuppressedChecks != null)
            {
                action.SuppressedChecks = interviewData.SuppressedChecks;
            }

            // The current page's field values are sent only when the collection holds data. An
            // empty collection routes on the stored state alone.
            if (interviewData.Fields.ContainsData)
            {
                PageDefinition pageDefinition = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
                FieldDataExCollection fields = GetFieldDataList(interviewState, interviewData, pageDefinition);
                action.Fields = fields;
            }
            return action;
        }

    }
}
