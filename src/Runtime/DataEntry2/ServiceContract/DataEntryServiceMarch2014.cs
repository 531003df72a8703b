/*
 * Adds page and start entry points that fill a pre-built response of a newer type, in the same way
 * as the previous service layer. The factory makes a handler from the action and the access flags,
 * the handler writes into the response, and a thrown exception or an Error code with a message
 * goes to one error step. That step lets an error-filling handler shape the response and otherwise
 * sets the code and message on the existing result. The year and month overrides change what the
 * inherited version lookup calls current.
 */
using System;

using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions;

using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;


namespace PritaNor.Blaise.Runtime.DataEntry2.ServiceContract
{
	/// <remarks>
	/// History
    /// 2014March
	/// </remarks>
	public class DataEntryServiceMarch2014 : DataEntryServiceDecember2013, IDataEntryServiceMarch2014
	{
        private const int currentYear = 2014;
        private const int currentMonth = 3;


        /// <summary>
        /// Takes the newer page action type; a response is always returned, and its Result tells
        /// success from error.
        /// </summary>
        public PageResponse4 GetPageResponse4(PageResponseAction4 action)
        {
            PageResponse4 response = new PageResponse4() { Page = new InterviewPage4(), Result = new ActionResult() };
            // Stays null when the action fails the null check, when the factory throws, or when
            // the handler lacks the error-filling interface.
            IDoPageResponseAction3 doAction = null;
            string errorMessage = null;
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction2<IPageResponse> iAction = DoActionCreator<IPageResponse>.Create2(action, this.UseDirectAccess, this.RunsInClient);
                doAction = iAction as IDoPageResponseAction3;
                // The handler writes into response, so whatever it set before an exception stays
                // unless the error step overwrites it.
                iAction.ExecuteAction(response);

                // An Error code with an empty message is returned as the handler left it.
                if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error)
                    errorMessage = response.Result.ErrorMessage;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doAction != null)
                    doAction.FillErrorResponse(errorMessage, response);
                else
                {
                    // The existing result is edited, so any other fields the handler set on it
                    // remain alongside the code and message.
                    response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                    response.Result.ErrorMessage = errorMessage;
                }
            }

            return response;
        }


        /// <summary>
        /// Start-page counterpart of GetPageResponse4 with the same error routing.
        /// </summary>
        public PageResponse4 GetStartResponse4(GoToStartPageAction action)
        {
            PageResponse4 response = new PageResponse4() { Page = new InterviewPage4(), Result = new ActionResult() };
            IDoPageResponseAction3 doAction = null;
            string errorMessage = null;
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction2<IPageResponse> iAction = DoActionCreator<IPageResponse>.Create2(action, this.UseDirectAccess, this.RunsInClient);
                doAction = iAction as IDoPageResponseAction3;
                iAction.ExecuteAction(response);

                if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error)
                    errorMessage = response.Result.ErrorMessage;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doAction != null)
                    doAction.FillErrorResponse(errorMessage, response);
                else
                {
                    response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                    response.Result.ErrorMessage = errorMessage;
                    // On a start failure without an error-filling handler the page is removed,
                    // while the page path above keeps it.
                    response.Page = null;
                }
            }

            return response;
        }


        /// <summary>
        /// Read by the inherited version lookup; these constants become the reported current
        /// version.
        /// </summary>
        protected override int CurrentYear { get { return currentYear; } }
        protected override int CurrentMonth { get { return currentMonth; } }
    }
}
