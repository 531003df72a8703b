/*
 * Extends the earlier service with two entry points that run a page action or a start-page action
 * into a pre-built response object and turn any failure into an error result. Both methods ask the
 * shared action factory for a handler and keep it as an error filler if it supports that. The
 * handler then fills the response in place, and a thrown exception or an error code goes through
 * the same error step. The year and month overrides feed the version lookup inherited from the
 * base service.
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
    /// 2013December
	/// </remarks>
	public class DataEntryServiceDecember2013 : DataEntryServiceSeptember2013, IDataEntryServiceDecember2013
	{
        private const int currentYear = 2013;
        private const int currentMonth = 12;


        /// <summary>
        /// Always returns a response, even when the action is null or fails; callers read Result to
        /// tell success from error.
        /// </summary>
        public PageResponse3 GetPageResponse3(PageResponseAction3 action)
        {
            // Page and Result exist before the handler runs, so the handler fills them in place
            // and the Error check below cannot meet a null Result unless the handler cleared it.
            PageResponse3 response = new PageResponse3() { Page = new InterviewPage3(), Result = new ActionResult() };
            IDoPageResponseAction3 doAction = null;
            string errorMessage = null;
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction2<IPageResponse> iAction = DoActionCreator<IPageResponse>.Create2(action, this.UseDirectAccess, this.RunsInClient);
                // Cast before executing so that a throw inside ExecuteAction still leaves doAction
                // set for the error step; the cast yields null when the handler lacks the
                // error-filling interface.
                doAction = iAction as IDoPageResponseAction3;
                iAction.ExecuteAction(response);

                // An Error code with a null or empty message is not treated as a failure below,
                // and the response goes back as the handler left it.
                if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error)
                    errorMessage = response.Result.ErrorMessage;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                // Without a handler able to fill errors, only the code and message are set and any
                // partly filled Page stays in the response.
                if (doAction != null)
                    doAction.FillErrorResponse(errorMessage, response);
                else
                {
                    response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                    response.Result.ErrorMessage = errorMessage;
                }
            }

            return response;
        }


        public PageResponse3 GetStartResponse3(GoToStartPageAction action)
        {
            PageResponse3 response = new PageResponse3() { Page = new InterviewPage3(), Result = new ActionResult() };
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
                    // Unlike the page path above, a start failure with no error-filling handler
                    // drops the page entirely.
                    response.Page = null;
                }
            }

            return response;
        }


        /// <summary>
        /// These overrides make the inherited version lookup report this class's constants as the
        /// current version.
        /// </summary>
        protected override int CurrentMonth { get { return currentMonth; } }
        protected override int CurrentYear { get { return currentYear; } }
    }
}
