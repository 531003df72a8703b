/*
 * Adds page and start entry points that work on a newer response type, following the same pattern
 * as the earlier services. Each builds an empty response, lets the factory-made handler fill it,
 * and routes a thrown exception or an error code into one error step. When the handler implements
 * the error-filling interface it shapes the error response itself. Otherwise a fresh result
 * carries the error code and message, and the start variant also drops the page. The year and
 * month overrides set what the inherited version lookup reports as current.
 */
using System;
using System.Diagnostics;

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
    /// 2014June
	/// </remarks>
	public class DataEntryServiceJune2014 : DataEntryServiceMarch2014, IDataEntryServiceJune2014
	{
        private const int currentYear = 2014;
        private const int currentMonth = 6;


        /// <summary>
        /// Takes the same action type as the earlier page-response method but fills the newer
        /// response type; which handler runs depends on the action and on the direct-access and
        /// runs-in-client flags.
        /// </summary>
        public PageResponse5 GetPageResponse5(PageResponseAction4 action)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();      
            
            // Pre-building Page and Result lets ExecuteAction fill this object in place instead of
            // returning one.
            PageResponse5 response = new PageResponse5() { Page = new InterviewPage5(), Result = new ActionResult() };
            IDoPageResponseAction3 doAction = null;
            string errorMessage = null;
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction2<IPageResponse> iAction = DoActionCreator<IPageResponse>.Create2(action, this.UseDirectAccess, this.RunsInClient);
                // Assigned before ExecuteAction so the error step can still hand the failure to
                // this handler when execution throws.
                doAction = iAction as IDoPageResponseAction3;
                iAction.ExecuteAction(response);

                // Only a non-empty message triggers the error step; an Error code with an empty
                // message returns untouched.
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
                    // A new result is built rather than editing the one the handler may have set,
                    // so no other field the handler left on it survives into the error.
                    response.Result = new ActionResult();
                    response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                    response.Result.ErrorMessage = errorMessage;
                }
            }

            stopwatch.Stop();
      
            return response;
        }


        /// <summary>
        /// Same flow as GetPageResponse5 but starts from the start-page action; its fallback also
        /// clears the page.
        /// </summary>
        public PageResponse5 GetStartResponse5(GoToStartPageAction action)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();       
            
            PageResponse5 response = new PageResponse5() { Page = new InterviewPage5(), Result = new ActionResult() };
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
                    response.Result = new ActionResult();
                    response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                    response.Result.ErrorMessage = errorMessage;
                    // With no handler able to fill errors, the caller gets only the error result
                    // and no page.
                    response.Page = null;
                }
            }

            stopwatch.Stop();
      
            return response;
        }


        /// <summary>
        /// Read by the inherited version lookup, so this class's constants become the reported
        /// current version.
        /// </summary>
        protected override int CurrentYear { get { return currentYear; } }
        protected override int CurrentMonth { get { return currentMonth; } }
    }
}
