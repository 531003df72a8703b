/*
 * Extends the base service with a second read-data entry point, a lock action and two response
 * factories used by subclasses. Both public methods do their work inside a try block. Every
 * exception, including a null action, therefore returns as a response whose ActionResult is
 * ResultCode.Failed with the exception message.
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

    public class DataServiceDecember2013 : DataServiceMarch2013, IDataServiceDecember2013
    {
        /// <summary>
        /// Builds a DataResponse2 already marked as success (Result 0), so an action that fills it
        /// through ExecuteAction2 only has to change what it needs. Subclasses call it before their
        /// own null checks.
        /// </summary>
        internal DataResponse2 CreateDataResponse2()
        {
            var dataResponse2 = new DataResponse2();
            dataResponse2.Result = new ActionResult2();
            dataResponse2.Result.Result = 0;
            return dataResponse2;
        }

        public DataResponse ExecuteReadDataAction2(ReadDataAction2 action)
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

                // The executor built by DoActionCreator returns its own DataResponse here, unlike
                // the fill-in-place style of ExecuteVoidLockAction below.
                response = DoActionCreator<DataResponse>.Create(action).ExecuteAction();
            }
            catch (Exception e)
            {
                response = new DataResponse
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

        internal VoidResponse CreateVoidResponse()
        {
            return new VoidResponse { Result = new ActionResult { Result = ResultCode.Success } };
        }

        public VoidResponse ExecuteVoidLockAction(VoidResponseLockAction action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            // Created before the try so that ExecuteAction2 can fill it. If anything throws, it is
            // replaced by a fresh failed response, so writes made before the failure are not
            // returned.
            VoidResponse response = CreateVoidResponse();

            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                DoActionCreator<IVoidResponse>.Create2(action).ExecuteAction2(response);
            }
            catch (Exception e)
            {
                // The failure response is built new rather than by editing the one above, so
                // nothing the action wrote survives into it.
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
    }
}
