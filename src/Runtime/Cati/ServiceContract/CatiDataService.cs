/*
 * Handles CATI data requests in several interface versions. For each request the action creator
 * builds a matching do-action, which fills a newly created response of the caller's version, and
 * that response is returned. The three response-returning methods share PerformDataAction, which
 * runs the do-action's steps in a fixed order and turns any exception into an error result with a
 * trace reference. Version info reports the current and minimum supported interface versions. The
 * void request runs only the execute step.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using System;
using System.Diagnostics;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.Cati.ServiceContract
{
    public class CatiDataService : ICatiDataService, ICatiDataService201603, ICatiDataService2015
    {
        private ICatiActionCreator ActionCreator { get; set; }

        /// <summary>
        /// The parameterless constructor uses CatiActionCreator; the other constructor lets a
        /// caller supply its own creator.
        /// </summary>
        public CatiDataService()
        {
            ActionCreator = new CatiActionCreator();
        }

        public CatiDataService(ICatiActionCreator actionCreator)
        {
            ActionCreator = actionCreator;
        }

        public ActionResponse GetActionResponse(ActionResponseAction action)
        {
            var baseAction = ActionCreator.CreateDoAction(action);

            var response = new ActionResponse();

            PerformDataAction(action, baseAction, response);

            return response;
        }

        public ActionResponse201603 GetActionResponse201603(ActionResponseAction201603 action)
        {
            var baseAction = ActionCreator.CreateDoAction(action);

            var response = new ActionResponse201603();

            PerformDataAction(action, baseAction, response);

            return response;
        }

        public ActionResponse201606 GetActionResponse201606(ActionResponseAction201606 action)
        {
            var baseAction = ActionCreator.CreateDoAction(action);

            var response = new ActionResponse201606();

            PerformDataAction(action, baseAction, response);

            return response;
        }

        /// <summary>
        /// Exceptions from BeforeAction and ExecuteAction both become an error result. AfterAction
        /// runs even after a failure and sees the response with the error already set. An exception
        /// thrown by AfterAction itself is not caught and reaches the caller.
        /// </summary>
        public void PerformDataAction<S>(ICatiAction action, IDoAction<S> doAction, S response) where S : ICatiResponse
        {
            try{
                doAction.BeforeAction();
                doAction.ExecuteAction(response);
            }
            catch (Exception e){
                SetErrorResponse(response, action, e);
            }
            finally{
                doAction.AfterAction(response);
            }
        }


        /// <summary>
        /// Reported as the current interface version (2016/6 here); virtual so a subclass can
        /// report a different one.
        /// </summary>
        protected virtual int CurrentYear{
            get { return 2016; }
        }

        protected virtual int CurrentMonth{
            get { return 6; }
        }


        public VersionResponse GetVersionResponse()
        {
            // With the default overrides, the current version is 2016/6. The minimum stays fixed
            // at 2015/11 whatever a subclass reports.
            return new VersionResponse{
                CurrentVersion = new VersionInfo{Year = CurrentYear, Month = CurrentMonth},
                MinimumVersion = new VersionInfo{Year = 2015, Month = 11}
            };
        }

        void SetErrorResponse(ICatiResponse response, ICatiAction action, Exception ex)
        {
            //Create a guid to allow a user report to reference the trace in the log file
            //and don't accidentally disclose something sensitive to the public
            var traceGuid = Guid.NewGuid().ToString();
            // The full exception text goes only to the trace. The response carries just the
            // action's type name and the same guid, so a reported message can be matched to this
            // log entry.
            Trace.TraceError(
                $"Error ocurred in CATI data service while executing {action.GetType().Name}.\nThese exception details are for reference with guid '{traceGuid}':\n\n{ex}");

            response.GetResult().SetResult(ResultCode.Exception);
            response.GetResult().ErrorMessage =
                $"Error ocurred in CATI data service while executing {action.GetType().Name}.\nDetails have been traced with reference '{traceGuid}'.";
        }

        public void SendVoidResponse201606(VoidResponseAction201606 action)
        {
            var doAction = ActionCreator.CreateDoAction(action);
            var response = new VoidResponse();

            // Unlike PerformDataAction, this path skips BeforeAction and AfterAction and catches
            // nothing. Any exception goes to the caller, and the response is never returned.
            doAction.ExecuteAction(response);
        }
    }
}
