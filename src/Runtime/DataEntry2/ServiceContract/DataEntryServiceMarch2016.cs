/*
 * Serves the 201603 contract version of the data entry service, adding start-page, page-response
 * and stream operations on top of DataEntryServiceNovember2015 and overriding its month and year
 * values. The two page operations create a response contract with an empty interview page and
 * result. DoActionCreator builds a business-logic action from the client action plus
 * UseDirectAccess and RunsInClient; it is executed into the contract, and any failure is converted
 * into an error response. Here every exception, FaultException included, is caught and turned into
 * a message. The stream operation follows a shorter path with no null check and no action-specific
 * error filler.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServiceContract
{
    /// <summary>
    /// Implementation of the 201603 DataEntryService
    /// </summary>
    public class DataEntryServiceMarch2016 : DataEntryServiceNovember2015, IServiceContract.IDataEntryService201603
    {
        /// <summary>
        /// Overrides the month and year values of DataEntryServiceNovember2015; DataEntryService
        /// overrides the month again and keeps this year.
        /// </summary>
        protected override int CurrentMonth { get { return 3; } }
	    protected override int CurrentYear { get { return 2016; } }
        #region public Interface Operations

        /// <summary>
        /// Contract version 201603 for the Blaise DataEntry Service.
        /// Starts a DataEntry page, based on the User, Datamodel, action from the client.
        /// </summary>
        /// <param name="action">Type of action to perform</param>
        public DataContract.DataEntry2.PageResponse201603 GetStartResponse201603(DataContract.DataEntry.Actions.GoToStartPageAction3 action)
        {
            // Page and Result exist before the action runs so it can fill them and the error
            // handling below can write to Result directly.
            var pageResponseContract = new DataContract.DataEntry2.PageResponse201603() { Page = new InterviewPage201603(), Result = new ActionResult2() };

            // Remains null if creation throws or the action lacks IDoPageResponseAction3, which
            // selects the hand-built error response below.
            BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3 errorResponse = null;

            string errorMessage = null;
            try
            {
                // Check required parameters
                if (action == null)
                {
                    // Thrown inside the try, so it becomes a failed response with this exception's
                    // message rather than a service fault.
                    throw new ArgumentNullException("action");
                }

                var goToNextPageAction = DoActionCreator<DataContract.DataEntry2.IPageResponse>.CreateDoGoToStartPageAction2(action, UseDirectAccess, RunsInClient);

                // Taken before ExecuteAction so the action's error filler can still be used when
                // execution throws.
                errorResponse = goToNextPageAction as BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3;

                goToNextPageAction.ExecuteAction(pageResponseContract);

                // Failure reported through the result without an exception joins the same error
                // path as a thrown one.
                if (!pageResponseContract.Result.IsSucceeded)
                {
                    errorMessage = pageResponseContract.Result.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    // Only one level of inner exception is read; for "Load failed" wrapping "File
                    // missing" the message becomes "Load failed;File missing".
                    errorMessage = String.Format("{0};{1}", ex.Message, ex.InnerException.Message);
                }
                else
                {
                    errorMessage = ex.Message;
                }
             }

            if (!String.IsNullOrEmpty(errorMessage))
            {
                if (errorResponse != null)
                {
                    errorResponse.FillErrorResponse(errorMessage, pageResponseContract);
                }
                else
                {
                    // Without an action-specific filler, the failure is written straight into the
                    // result.
                    pageResponseContract.Result.SetResult(ResultCode.Failed);
                    pageResponseContract.Result.ErrorMessage = errorMessage;
                    // The page is dropped so the client receives no partial start page with the
                    // failure.
                    pageResponseContract.Page = null;
                }
            }
            return pageResponseContract;
        }

        /// <summary>
        /// DataModel version 201603
        /// Create a page response on the User, Datamodel, action asked by the Client of the Data Entry service.
        /// </summary>
        /// <param name="action">Action enum</param>
        /// <returns>PageResponse with the Response page</returns>
        public DataContract.DataEntry2.PageResponse201603 GetPageResponse201603(PageResponseAction201603 action)
        {
            var pageResponseContract = new DataContract.DataEntry2.PageResponse201603() { Page = new InterviewPage201603(), Result = new ActionResult2() };

            BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3 errorResponse = null;

            string errorMessage = null;
            try
            {
                // Check required parameters
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                // Create2 takes a page response action; apart from that, the flow matches
                // GetStartResponse201603.
                var pageResponseAction = DoActionCreator<DataContract.DataEntry2.IPageResponse>.Create2(action, UseDirectAccess, RunsInClient);

                errorResponse = pageResponseAction as BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3;

                pageResponseAction.ExecuteAction(pageResponseContract);

                if (!pageResponseContract.Result.IsSucceeded)
                {
                    errorMessage = pageResponseContract.Result.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                // Same message building as the start response: outer message, semicolon, then the
                // first inner exception's message.
                if (ex.InnerException != null)
                {
                    errorMessage = String.Format("{0};{1}", ex.Message, ex.InnerException.Message);
                }
                else
                {
                    errorMessage = ex.Message;
                }
            }

            if (!String.IsNullOrEmpty(errorMessage))
            {
                if (errorResponse != null)
                {
                    // The action decides how its error page and result look for the given message.
                    errorResponse.FillErrorResponse(errorMessage, pageResponseContract);
                }
                else
                {
                    // Here the page is not cleared, so whatever the page holds is returned with
                    // the failed result.
                    pageResponseContract.Result.SetResult(ResultCode.Failed);
                    if (pageResponseContract != null && pageResponseContract.Result != null)
                    {
                        pageResponseContract.Result.Result = pageResponseContract.Result.Result;
                    }

                    pageResponseContract.Result.ErrorMessage = errorMessage;
                }
            }
            return pageResponseContract;
        }

        #endregion

        #region stream operations

        /// <summary>
        /// Get stream  the data from the stream name in the data.Stream
        /// </summary>
        /// <param name="action">Action type </param>
        public DataContract.DataEntry2.StreamResponse201603 GetStreamResponse201603(DataContract.DataEntry.Actions.StreamResponseAction action)
        {
            // Only Result is initialized; the stream action is expected to fill the remaining
            // contract members.
            var storageResponseContract = new DataContract.DataEntry2.StreamResponse201603() { Result = new ActionResult2() };
            try
            {
                // Create receives only the action, without the direct-access and client flags the
                // page operations pass, and the action is not checked for null first.
                var streamsAction = DoActionCreator<DataContract.DataEntry2.IStreamResponse>.Create(action);

                streamsAction.ExecuteAction(storageResponseContract);

                // The result is returned as the action left it, without the failure check the page
                // operations perform.
                return storageResponseContract;
            }
            catch (Exception ex)
            {
                // something was wrong with the parameters..
                storageResponseContract.Result.ErrorMessage = ex.Message;
                // Set after the message, marking the response failed for the client.
                storageResponseContract.Result.SetResult(ResultCode.Failed);
            }
            // Reached only after an exception, returning the contract with the failed result and
            // its message.
            return storageResponseContract;
        }
        #endregion
    }
}
