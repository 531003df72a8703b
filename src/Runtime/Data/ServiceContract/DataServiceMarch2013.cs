/*
 * Base of the service chain: five entry points that each take an action, build an executor for it
 * with DoActionCreator and return the response that executor produces. All follow one pattern: a
 * null action is thrown inside a try block, and any exception is caught. The catch turns it into a
 * response of the method's own type whose ActionResult carries ResultCode.Failed and the exception
 * message. Callers therefore get a response object rather than an exception.
 */
namespace PritaNor.Blaise.Runtime.Data.ServiceContract
{
    using System;
    using System.Diagnostics;

    using PritaNor.Blaise.Runtime.Data.BusinessLogic;
    using PritaNor.Blaise.Runtime.Data.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Data;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

    public class DataServiceMarch2013 : IDataServiceMarch2013
    {
        /// <summary>
        /// The response comes from ExecuteAction on success or from the catch block on failure; no
        /// success default is built beforehand, unlike the fill-in-place methods of the later
        /// classes.
        /// </summary>
        public VoidResponse ExecuteAction(VoidResponseAction action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            VoidResponse response = null;
            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                response = DoActionCreator<VoidResponse>.Create(action).ExecuteAction();
            }
            catch (Exception e)
            {
                // Only the message is copied; the exception type and stack trace are not part of
                // the response.
                response = new VoidResponse
                {
                    Result = new ActionResult
                    {
                        Result = ResultCode.Failed,
                        ErrorMessage = e.Message,
                    },
                };
            }

            watch.Stop();
            return response;
        }

        /// <summary>
        /// Same pattern as ExecuteAction, with DataResponse as both the executor's result type and
        /// the failure response type.
        /// </summary>
        public DataResponse ExecuteDataAction(DataResponseAction action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            DataResponse response = null;
            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                response = DoActionCreator<DataResponse>.Create(action).ExecuteAction();
            }
            catch (Exception e)
            {
                response = new DataResponse
                {
                    Result = new ActionResult
                    {
                        Result = ResultCode.Failed,
                        ErrorMessage = e.Message
                    },
                };
            }

            watch.Stop();
            return response;
        }

        /// <summary>
        /// Same pattern again, with DataRecordsResponse as both the executor's result type and the
        /// failure response type.
        /// </summary>
        public DataRecordsResponse ExecuteDataRecordsAction(DataRecordsResponseAction action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            DataRecordsResponse response = null;
            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                response = DoActionCreator<DataRecordsResponse>.Create(action).ExecuteAction();
            }
            catch (Exception e)
            {
                response = new DataRecordsResponse
                {
                    Result = new ActionResult
                    {
                        Result = ResultCode.Failed,
                        ErrorMessage = e.Message,
                    },
                };
            }

            watch.Stop();
            return response;
        }

        public QueryResponse ExecuteQueryAction(QueryResponseAction action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            QueryResponse response = null;
            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                // The generic argument tells DoActionCreator which response type the executor
                // yields. The same QueryResponseAction is used again below to get a
                // QueryStreamResponse.
                response = DoActionCreator<QueryResponse>.Create(action).ExecuteAction();
            }
            catch (Exception e)
            {
                response = new QueryResponse
                {
                    Result = new ActionResult
                    {
                        Result = ResultCode.Failed,
                        ErrorMessage = e.Message
                    },
                };
            }

            watch.Stop();
            return response;
        }

        /// <summary>
        /// Takes the same action type as ExecuteQueryAction and differs only in asking
        /// DoActionCreator for a QueryStreamResponse. Callers choose the response shape by the
        /// method they call.
        /// </summary>
        public QueryStreamResponse ExecuteStreamQueryAction(QueryResponseAction action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            QueryStreamResponse response = null;
            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                response = DoActionCreator<QueryStreamResponse>.Create(action).ExecuteAction();
            }
            catch (Exception e)
            {
                // Failure response of the streaming type, so the caller gets the same type whether
                // the query worked or not.
                response = new QueryStreamResponse
                {
                    Result = new ActionResult
                    {
                        Result = ResultCode.Failed,
                        ErrorMessage = e.Message
                    },
                };
            }

            watch.Stop();
            return response;
        }
    }
}
