/*
 * Adds entry points that return the newer DataResponse2 and VoidResponse2 types, plus a version
 * query. The two action methods build a success response, check the action for null and let the
 * executor from DoActionCreator fill the response in place. No try block surrounds them, so
 * exceptions reach the caller.
 */
namespace PritaNor.Blaise.Runtime.Data.ServiceContract
{
    using System;

    using PritaNor.Blaise.Runtime.Data.BusinessLogic;
    using PritaNor.Blaise.Runtime.Data.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Data;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

    public class DataServiceSeptember2014 : DataServiceDecember2013, IDataServiceSeptember2014
    {
        /// <summary>
        /// Takes the same ReadDataAction2 as ExecuteReadDataAction2 in the base class, but returns
        /// a DataResponse2 filled in place and does not catch exceptions.
        /// </summary>
        public DataResponse2 ExecuteReadDataAction3(ReadDataAction2 action)
        {
            DataResponse2 dataResponse2 = CreateDataResponse2();
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            DoActionCreator<IDataResponse>.Create2(action).ExecuteAction2(dataResponse2);
            return dataResponse2;
        }

        /// <summary>
        /// Result 0 is the success value; the failed responses built in the subclasses use 1.
        /// Subclasses call this too.
        /// </summary>
        internal VoidResponse2 CreateVoidResponse2()
        {
            VoidResponse2 voidResponse2 = new VoidResponse2();
            voidResponse2.Result = new DataContract.Common.ActionResult.ActionResult2();
            voidResponse2.Result.Result = 0;
            return voidResponse2;
        }

        public VoidResponse2 ExecuteVoidLockAction2(VoidResponseLockAction action)
        {
            VoidResponse2 voidResponse2 = CreateVoidResponse2();
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            DoActionCreator<IVoidResponse>.Create2(action).ExecuteAction2(voidResponse2);
            return voidResponse2;
        }

        /// <summary>
        /// The current version comes from the virtual properties, so it reflects the most derived
        /// override. The minimum version is fixed here, and this method is not virtual.
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            return
                new VersionResponse
                {
                    CurrentVersion = new VersionInfo { Year = this.CurrentYear, Month = this.CurrentMonth },
                    MinimumVersion = new VersionInfo { Year = 2013, Month = 3 }
                };
        }

        /// <summary>
        /// Overridden by DataServiceNovember2015 and DataService; a new class added to the chain
        /// should override both properties together.
        /// </summary>
        protected virtual int CurrentYear
        {
            get
            {
                return 2014;
            }
        }

        protected virtual int CurrentMonth
        {
            get
            {
                return 9;
            }
        }
    }
}
