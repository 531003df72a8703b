/*
 * Serves the newest contract version of the data entry service by adding page-response and
 * void-response operations on top of DataEntryServiceMarch2016. Each page operation builds an
 * empty response contract and asks DoActionCreator for a business-logic action, built from the
 * client action plus the inherited UseDirectAccess and RunsInClient settings. It executes that
 * action into the contract, then turns any failure into an error response. Errors flow through one
 * local message, set either by a failed result or by a caught exception. The action's own
 * IDoPageResponseAction3 error filler is used when available; a FaultException coded
 * action_requires_login is rethrown so it reaches the client.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServiceContract
{

    /// <summary>
    /// Current DataEntryService implementation
    /// </summary>
    public class DataEntryService : DataEntryServiceMarch2016, IServiceContract.IDataEntryService, IServiceContract.IDataEntryService201603
    {
        /// <summary>
        /// Overrides only the month value of the base class; the year value is inherited unchanged
        /// from DataEntryServiceMarch2016.
        /// </summary>
        protected override int CurrentMonth { get { return 6; } }

        #region Start a DataEntry session

        /// <summary>
        /// June 2016.
        /// Create a page response for the datamodel of the user in action.
        /// In the product a reset to the start page will be returned. 
        /// </summary>
        /// <param name="action">Type of action to perform</param>
        public DataContract.DataEntry2.PageResponse201606 GetStartResponse201606(DataContract.DataEntry.Actions.GoToStartPageAction3 action)
        {
            // Page and Result are created up front so the action can fill them and the error path
            // below can set Result without a null check.
            var pageResponseContract = new DataContract.DataEntry2.PageResponse201606() { Page = new InterviewPage201606(), Result = new ActionResult2() };

            // Stays null when action creation throws or the created action does not implement
            // IDoPageResponseAction3; the else branch below then builds the error response by
            // hand.
            BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3 errorResponse = null;

            // Holds the single error text from either a failed result or a caught exception; null
            // or empty means success.
            string errorMessage = null;
            try
            {
                // Check required parameters
                if (action == null)
                {
                    // Thrown inside the try, so it is caught below and returned as a failed
                    // response carrying the exception message instead of escaping to the client.
                    throw new ArgumentNullException("action");
                }

                var goToNextPageAction = DoActionCreator<DataContract.DataEntry2.IPageResponse>.CreateDoGoToStartPageAction2(action, UseDirectAccess, RunsInClient);

                // Captured before ExecuteAction so the action's own error filler is still
                // available if execution throws.
                errorResponse = goToNextPageAction as BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3; 

                goToNextPageAction.ExecuteAction(pageResponseContract);

                // An action can report failure without throwing; its message is routed into the
                // same error handling as exceptions.
                if (!pageResponseContract.Result.IsSucceeded)
                {
                    errorMessage = pageResponseContract.Result.ErrorMessage;
                }
            }
            catch (FaultException fe)
            {
                // Only this fault code escapes the method; any other FaultException, like any
                // other exception, becomes an error message in the response.
                if (fe.Code.Name.Equals("action_requires_login"))
                {
                    // client should react with restart the user
                    throw;
                }
                errorMessage = fe.Message;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (!String.IsNullOrEmpty(errorMessage))
            {
                if (errorResponse != null)
                {
                    // Lets the action shape its own error page and result from the message.
                    errorResponse.FillErrorResponse(errorMessage, pageResponseContract);
                }
                else
                {
                    pageResponseContract.Result.SetResult(ResultCode.Failed);
                    pageResponseContract.Result.ErrorMessage = errorMessage;
                    // Page is cleared so a failed start response carries no page the client could
                    // render.
                    pageResponseContract.Page = null;
                }
            }
            return pageResponseContract;
        }

        #endregion

        /// <summary>
        /// June 2016 DataModel, page response
        /// Create a page response on the User, Datamodel, action asked by the Client of the Data Entry service.
        /// </summary>
        /// <param name="action">Action enum</param>
        /// <returns>PageResponse with the Response page</returns>
        public DataContract.DataEntry2.PageResponse201606 GetPageResponse201606(PageResponseAction201606 action)
        {
            var pageResponseContract = new DataContract.DataEntry2.PageResponse201606() { Page = new InterviewPage201606(), Result = new ActionResult2() };

            BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3 errorResponse = null;

            string errorMessage = null;
            try
            {
                // Check required parameters
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                // Create2 builds the action from a page response action rather than the start-page
                // variant; the rest of the flow matches GetStartResponse201606.
                var pageResponseAction = DoActionCreator<DataContract.DataEntry2.IPageResponse>.Create2(action, UseDirectAccess, RunsInClient);

                errorResponse = pageResponseAction as BusinessLogic.DataEntry.DoActions.PageResponseActions.IDoPageResponseAction3;

                pageResponseAction.ExecuteAction(pageResponseContract);

                if (!pageResponseContract.Result.IsSucceeded)
                {
                    errorMessage = pageResponseContract.Result.ErrorMessage;
                }
            }
            catch (FaultException fe)
            {
                if (fe.Code.Name.Equals("action_requires_login"))
                {
                    // client should react with restart the user
                    throw;
                }
                errorMessage = fe.Message;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (!String.IsNullOrEmpty(errorMessage))
            {
                if (errorResponse != null)
                {
                    errorResponse.FillErrorResponse(errorMessage, pageResponseContract);
                }
                else
                {
                    // Unlike the start response, Page is left as it is here, so the client
                    // receives whatever page content exists along with the failed result.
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

        #region Void Response actions

        /// <summary>
        /// June 2016
        /// Sends a response that expects no answer.
        /// </summary>
        /// <param name="action">action enum</param>
        public void SendVoidResponse201606(VoidResponseAction201606 action)
        {
            try
            {
                // Check required parameters
                if (action == null)
                {
                    // Caught by the catch below like any other error, so a null action ends the
                    // call silently.
                    throw new ArgumentNullException("action");
                }

                // Create3 builds an action whose ExecuteAction takes no response contract, since
                // nothing is sent back.
                var voidAction = DoActionCreator<DataContract.DataEntry2.VoidResponse>.Create3(action, UseDirectAccess, RunsInClient);

                voidAction.ExecuteAction();
            }
            catch (Exception)
            {
                // a void response reports no errors to the client
            }
        }
        #endregion
    }
}
