/*
 * Each entry point checks its action, asks the shared factory for a handler built with the
 * direct-access and runs-in-client flags, runs it, and returns the handler's own response object.
 * Failures never escape; they become a response whose result carries the Error code and the
 * message. The page method has a fuller error path: an error code set by the handler is treated
 * like an exception, and a handler that can build page errors builds the error response itself.
 * The two flags are public settings read at each call, so changing them affects only later
 * requests.
 */
using System;
using System.Diagnostics;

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
    /// 2013March - Initial version of DataentryService
	/// </remarks>
	public class DataEntryServiceMarch2013 : IDataEntryServiceMarch2013
	{
        public bool UseDirectAccess { get; set; }
        public bool RunsInClient { get; set; }


        /// <summary>
        /// Unlike the later page methods, the handler here returns a new response rather than
        /// filling one passed in.
        /// </summary>
        public PageResponse GetPageResponse(PageResponseAction action)
        {
            PageResponse response = null;

            // Declared outside the try so the catch path can still use the handler when
            // ExecuteAction throws after it was created.
            IDoPageResponseAction doAction = null;
            string errorMessage = null;
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction<PageResponse> iAction = DoActionCreator<PageResponse>.Create(action, this.UseDirectAccess, this.RunsInClient);
                doAction = iAction as IDoPageResponseAction;
                response = iAction.ExecuteAction();

                // If ExecuteAction returns null or a response without a Result, this line throws
                // and the catch turns that into an error message, so the call still ends as an
                // error result.
                if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error)
                    errorMessage = response.Result.ErrorMessage;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            // An Error code with an empty message skips this block, so the handler's response is
            // returned unchanged.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doAction != null)
                    response = doAction.GetErrorResponse(errorMessage);
                else
                {
                    // Built from scratch because no response may exist yet when the action was
                    // null or the factory threw.
                    response = new PageResponse();
                    response.Result = new PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult();
                    response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                    response.Result.ErrorMessage = errorMessage;
                }
            }

            return response;
        }

        /// <summary>
        /// Simpler than the page path: only exceptions are converted, and an Error code set by the
        /// handler passes through as returned.
        /// </summary>
        public StartResponse GetStartResponse(GoToStartPageAction action)
        {
            StartResponse response = null;

            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction<StartResponse> iAction = DoActionCreator<StartResponse>.Create(action, this.UseDirectAccess, this.RunsInClient);
                response = iAction.ExecuteAction();
            }
            catch (Exception ex)
            {
                response = new StartResponse();
                response.Result = new PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult();
                response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                response.Result.ErrorMessage = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Same pattern for actions whose response carries only a result; the caller checks Result
        /// alone.
        /// </summary>
        public VoidResponse GetVoidResponse(VoidResponseAction action)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();      
            
            VoidResponse response = null;

            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction<VoidResponse> iAction = DoActionCreator<VoidResponse>.Create(action, this.UseDirectAccess, this.RunsInClient);
                            
                response = iAction.ExecuteAction();
            }
            catch (Exception ex)
            {
                response = new VoidResponse();
                response.Result = new PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult();
                response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                response.Result.ErrorMessage = ex.Message;
            }


            stopwatch.Stop();
      
            return response;
        }


        /// <summary>
        /// Same pattern for data-row requests; on failure the response holds only the error result
        /// and no rows.
        /// </summary>
        public DataRowsResponse GetDataRowsResponse(DataRowsResponseAction action)
        {
            DataRowsResponse response = null;

            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                IDoAction<DataRowsResponse> iAction = DoActionCreator<DataRowsResponse>.Create(action, this.UseDirectAccess, this.RunsInClient);
                response = iAction.ExecuteAction();
            }
            catch (Exception ex)
            {
                response = new DataRowsResponse();
                response.Result = new PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult();
                response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                response.Result.ErrorMessage = ex.Message;
            }

            return response;
        }
    }
}
