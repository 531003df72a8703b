/*
 * Moves the interview to the last field on its route by sending a LastFieldOnRouteAction201603 to
 * the rules service and filling the page response from the answer. The request is built from the
 * interview state and the data posted with the current page. It records the page being left and a
 * navigation direction, both of which FillPageResponseFromRulesResponse receives. The public
 * override runs the full overload with no raw fields or compressed data and a Posted form status.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
using InterviewState = PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Retrieves the last field on the route and its page format.
    /// </summary>
    internal class DoGoToEndPageAction : DoPageResponseAction<IGoToEndPageAction>
    {
        internal DoGoToEndPageAction(IGoToEndPageAction action, bool useDirectAccess)
            : base(action, useDirectAccess)
        {
        }

        internal void ExecuteAction(IEnumerable<UntypedFieldData> rawFields, FormStatus formStatus, byte[] compressedData, IPageResponse pageResponse, bool stateOnly = false)
        {
            string checksMsg;
            // A non-zero code from the state check is copied into the response with its message,
            // and the action stops before anything is sent to the rules service.
            var errCode = CheckInterviewState((Action.State), false, out checksMsg);
            if (errCode != 0)
            {
                pageResponse.GetResult().SetResult(errCode);
                pageResponse.GetResult().ErrorMessage = checksMsg;
                return;
            }

            var action = CreateLastFieldOnRouteAction(
                Action.State,
                Action.InterviewData,
                out var previousPageIndex,
                out var direction);
            // Raw fields, form status and compressed data from the caller are set after building,
            // so they are sent alongside the page fields; the public override passes null for both
            // data arguments.
            action.RawFields = rawFields;
            action.FormStatus = formStatus;
            action.CompressedData = compressedData;

            var rulesResponse = ((PritaNor.Blaise.Runtime.Rules.IServiceContract.IRulesServiceMarch2016)CreateRulesProxy()).ExecuteRouteAction201603(action);
            FillPageResponseFromRulesResponse(
                rulesResponse, 
                Action.State, 
                new RulesResponseFieldNameEmptyAction2(GetEndOfParallelResponse), 
                pageResponse, 
                previousPageIndex, 
                direction,
                stateOnly);

            // Check if we should throw after the operation is done (when another session may
            // have timed out the lock)
            CheckLockSessionContinuation();
        }

        public override void ExecuteAction(IPageResponse response)
        {
            ExecuteAction(null, Runtime.DataContract.Common.BaseEngine.FormStatus.Posted, null, response);
        }

        /// <summary>
        /// Create a LastFieldOnRouteAction
        /// </summary>
        private static LastFieldOnRouteAction201603 CreateLastFieldOnRouteAction(
            InterviewState interviewState,
            Runtime.DataContract.DataEntry.InterviewData interviewData,
            out int previousPageIndex,
            out NavigationDirection direction)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            // The request's ActiveMode is taken from the state's LayoutSetGroupName.
            var action = new LastFieldOnRouteAction201603
            {
                State = CreateRulesState(interviewState),
                ActiveMode = interviewState.LayoutSetGroupName
            };

            previousPageIndex = 0;
            // Forward when no field is current, Backward otherwise. For example, a state whose
            // CurrentFieldName is empty yields Forward with previousPageIndex left at 0.
            direction = string.IsNullOrEmpty(interviewState.CurrentFieldName)
                ? NavigationDirection.Forward
                : NavigationDirection.Backward;

            if (interviewData != null && interviewData.Fields != null)
            {
                // With a current field, only the fields of that field's page are sent, and its
                // page index becomes previousPageIndex. Without one, the whole posted field set is
                // sent.
                if (!string.IsNullOrEmpty(interviewState.CurrentFieldName))
                {
                    PageDefinition pageDefinition = GetPageDefinition(interviewState.CurrentFieldName, interviewState);
                    previousPageIndex = pageDefinition.PageObjects.PageIndex;
                    action.Fields = GetFieldDataList(interviewState, interviewData, pageDefinition);
                    GetFirstFieldName(pageDefinition);
                }
                else
                {
                    action.Fields = interviewData.Fields;
                }

                // Fill in completed check exceptions (if any) for this route action
                if (interviewData.SuppressedChecks != null)
                {
                    action.SuppressedChecks = interviewData.SuppressedChecks;
                }
            }
            return action;
        }
    }
}
