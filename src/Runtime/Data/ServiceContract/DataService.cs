/*
 * Top of a chain of service classes, each adding newer operations to those it inherits; this one
 * adds query, void and read-data entry points and overrides the version properties that
 * GetVersionResponse reports. The query method catches every exception and returns it inside a
 * failed QueryResponse2. The void and read-data methods first create a success response and let
 * the built action fill it in place. They let exceptions reach the caller.
 */
namespace PritaNor.Blaise.Runtime.Data.ServiceContract
{
    using System;
    using System.Diagnostics;

    using PritaNor.Blaise.Runtime.Data.BusinessLogic;
    using PritaNor.Blaise.Runtime.Data.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Data;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

    public class DataService : DataServiceNovember2015, IDataService
    {
        public QueryResponse2 ExecuteQueryAction201606(QuerySettingsResponseAction201606 action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            QueryResponse2 response = null;

            try
            {
                // This check is inside the try, so a null action also comes back as a failed
                // response rather than an exception.
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                response = DoActionCreator<QueryResponse2>.Create3(action).ExecuteAction();
            }
            catch (Exception e)
            {
                // Result 1 marks failure here, unlike the 0 that CreateVoidResponse2 and
                // CreateDataResponse2 put in a fresh response; only the exception message is kept.
                response = new QueryResponse2
                {
                    Result = new DataContract.Common.ActionResult.ActionResult2
                    {
                        Result = 1, ErrorMessage = e.Message
                    },
                };
            }

            watch.Stop();
            return response;
        }

        public VoidResponse2 ExecuteVoidResponseAction201606(VoidResponseAction201606 action)
        {
            VoidResponse2 response = CreateVoidResponse2();

            // This check sits outside any try block, so the ArgumentNullException reaches the
            // caller instead of becoming a failed response.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // ExecuteAction2 writes into the response created above rather than returning a new
            // one.
            DoActionCreator<IVoidResponse>.Create201606(action).ExecuteAction2(response);

            return response;
        }

        public DataResponse2 ExecuteReadDataAction201606(ReadDataAction201606 action)
        {
            DataResponse2 dataResponse2 = CreateDataResponse2();
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            DoActionCreator<IDataResponse>.Create201606(action).ExecuteAction2(dataResponse2);
            return dataResponse2;
        }

        /// <summary>
        /// GetVersionResponse in DataServiceSeptember2014 reads these two overrides, so they set
        /// the current version this service reports.
        /// </summary>
        protected override int CurrentMonth
        {
            get
            {
                return 6;
            }
        }

        protected override int CurrentYear
        {
            get
            {
                return 2016;
            }
        }

    }
}
