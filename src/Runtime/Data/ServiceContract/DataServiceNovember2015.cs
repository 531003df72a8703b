/*
 * Adds a second query entry point and a save action that returns VoidResponse2, and overrides the
 * version properties. The query method reports failures as a QueryResponse2 with Result 1.
 * ExecuteModeAction lets exceptions reach the caller.
 */
namespace PritaNor.Blaise.Runtime.Data.ServiceContract
{
    using System;
    using System.Diagnostics;

    using PritaNor.Blaise.Runtime.Data.BusinessLogic;
    using PritaNor.Blaise.Runtime.Data.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Data;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

    public class DataServiceNovember2015 : DataServiceSeptember2014, IDataServiceNovember2015
    {
        public QueryResponse2 ExecuteQueryAction2(QueryResponseAction2 action)
        {
            var watch = new Stopwatch();
            watch.Reset();
            watch.Start();

            QueryResponse2 response = null;

            try
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }

                // The as cast gives null instead of throwing when the action does not implement
                // IQuerySettingsResponseAction; that null is what Create3 then receives.
                IQuerySettingsResponseAction querySettingsResponseAction = action as IQuerySettingsResponseAction;
                response = DoActionCreator<QueryResponse2>.Create3(querySettingsResponseAction).ExecuteAction();
            }
            catch (Exception e)
            {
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

        public VoidResponse2 ExecuteModeAction(SaveDataAction3 action)
        {
            // Marked as success (Result 0) before the null check and filled in place by
            // ExecuteAction2 below. There is no try, so a failure throws rather than returning
            // this response.
            VoidResponse2 voidResponse2 = CreateVoidResponse2();

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            DoActionCreator<IVoidResponse>.Create3(action).ExecuteAction2(voidResponse2);
            return voidResponse2;
        }

        /// <summary>
        /// These overrides replace the base values that GetVersionResponse reads.
        /// </summary>
        protected override int CurrentMonth
        {
            get
            {
                return 11;
            }
        }

        protected override int CurrentYear
        {
            get
            {
                return 2015;
            }
        }
    }
}
