/*
 * Selects a record for a field and then returns the interview's current page. It first routes the
 * rules engine to the state's current field. It then sends a rules SelectRecordAction with the
 * requested field name and fields. If the selection fails, its result becomes the response result;
 * otherwise the page is filled from the earlier routing response.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    internal class DoSelectRecordAction : DoPageResponseAction<ISelectRecordAction>
    {
        /// <summary>
        /// Rejects the action up front if the state, the fields, the current field name or the
        /// target field name is missing, since ExecuteAction reads all of them without further
        /// checks.
        /// </summary>
        internal DoSelectRecordAction(ISelectRecordAction action, bool useDirectAccess)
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

            if (action.Fields == null)
            {
                throw new ArgumentException("The Fields for the action cannot be null");
            }

            if (string.IsNullOrEmpty(action.State.CurrentFieldName))
            {
                throw new ArgumentException("The CurrentFieldName of the state for the action cannot be null or empty");
            }

            if (string.IsNullOrEmpty(action.FieldName))
            {
                throw new ArgumentException("The fieldname for the action cannot be null or empty");
            }
        }

        #region IDoAction Members

        public override void ExecuteAction(IPageResponse response)
        {
            int fieldOffset;

            // fieldOffset is produced while building the go-to action and later handed to
            // FillPageResponseFromRulesResponse, so the page is filled using that same offset.
            var goToFieldAction = DoGoToFieldPageAction.CreateGoToFieldAction(Action.State, Action.InterviewData, Action.State.CurrentFieldName, out fieldOffset);

            var rulesProxy = CreateRulesProxy();
            // The routing call runs before the selection, so the page content comes from this
            // response, not from anything produced after the record was selected.
            var ruesResponse = rulesProxy.ExecuteRouteAction201603(goToFieldAction);
            
            var selectRecordAction = new DataContract.Rules.Actions.SelectRecordAction();
            selectRecordAction.FieldName = Action.FieldName;
            selectRecordAction.Fields = Action.Fields;
            selectRecordAction.State = CreateRulesState(Action.State);

            // A second proxy is created here; a failed selection is reported instead of the page.
            var selectResponse = CreateRulesProxy().ExecuteAction(selectRecordAction);
            if (!selectResponse.GetResult().IsSucceeded)
            {
                response.GetResult().SetResult(selectResponse.GetResult());
                return;
            }

            FillPageResponseFromRulesResponse(ruesResponse, Action.State, null, response, fieldOffset);
        }

        #endregion
    }
}
