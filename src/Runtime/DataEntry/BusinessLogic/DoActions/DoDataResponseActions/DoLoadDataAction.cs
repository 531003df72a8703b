/*
 * Turns a load-data request into a read action, sends it through a data service proxy, and
 * converts the reply into a data-entry response. ExecuteAction chooses between a lock-carrying
 * read action and a plain one, and each is sent through a different proxy interface.
 * ExecuteAction2 always builds the newer read action, which carries both a lock ID and a lock
 * timeout. Both entry points check the interview state first, fill every read action through
 * FillReadDataAction with the request's state, key and format, and return null when the service
 * gives no reply.
 */
using System;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using IHasLockID = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IHasLockID;
using IHasLockTimeout = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IHasLockTimeout;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoDataResponseActions
{
    internal class DoLoadDataAction : DoDataResponseAction<ILoadDataAction>
    {
        internal DoLoadDataAction(ILoadDataAction action, bool useDirectAccess)
            : base(action)
        {
            this.UseDirectAccess = useDirectAccess;
        }

        public override DataContract.DataEntry2.DataResponse ExecuteAction()
        {
            // The state check runs before any read action is built, so it comes before every
            // service call.
            CheckInterviewState(Action.State, false);

            DataContract.Data.DataResponse result = null;

            var hasLockIDIntf = Action as IHasLockID;
            // The lock branch is taken only when the request implements IHasLockID and its lock ID
            // is non-empty; a null or empty lock ID falls through to the plain read action.
            if (hasLockIDIntf != null && !String.IsNullOrEmpty(hasLockIDIntf.LockID))
            {
                ReadDataAction2 readDataAction = CreateReadDataAction2(hasLockIDIntf);
                if (readDataAction != null)
                {
                    // The proxy must implement IDataServiceDecember2013; otherwise the cast throws
                    // InvalidCastException.
                    IDataServiceDecember2013 proxy = (IDataServiceDecember2013)this.CreateDataProxy();
                    result = proxy.ExecuteReadDataAction2(readDataAction);
                }
            }
            else
            {
                ReadDataAction readDataAction = CreateReadDataAction();
                if (readDataAction != null)
                {
                    // The plain read goes through the IDataServiceMarch2013 contract, so the proxy
                    // must implement that interface as well.
                    IDataServiceMarch2013 proxy = (IDataServiceMarch2013)this.CreateDataProxy();
                    result = proxy.ExecuteDataAction(readDataAction);
                }
            }

            // A null service reply is passed on as a null response rather than being converted.
            if (result != null)
                return DoDataResponseAction<ILoadDataAction>.ExtractDataResponseFromDataResponse(result, Action.State);
            else
                return null;
        }

        /// <summary>
        /// The lock ID is passed on even when it is null or empty, and the timeout stays 0 unless
        /// the request implements both IHasLockID and IHasLockTimeout.
        /// </summary>
        public DataResponse2 ExecuteAction2()
        {
            CheckInterviewState(Action.State, false);

            DataContract.Data.DataResponse2 result = null;

            string lockID = null;
            var hasLockIDIntf = Action as IHasLockID;
            var lockTimeOut = 0;
            if (hasLockIDIntf != null)
            {
                lockID = hasLockIDIntf.LockID;
                var hasLockTimeOut = Action as IHasLockTimeout;
                if (hasLockTimeOut != null)
                {
                    lockTimeOut = hasLockTimeOut.LockTimeout;
                }
            }

            DataContract.Data.Actions.ReadDataAction201606 readDataAction201606 = CreateReadDataAction201606(lockID, lockTimeOut);
            if (readDataAction201606 != null)
            {
                // No cast is needed here because CreateDataProxy's result exposes
                // ExecuteReadDataAction201606 directly.
                var proxy = this.CreateDataProxy();
                result = proxy.ExecuteReadDataAction201606(readDataAction201606);
            }

            if (result != null)
                return DoDataResponseAction<ILoadDataAction>.ExtractDataResponse2FromDataResponse2(result, Action.State);
            else
                return null;
        }


        private ReadDataAction CreateReadDataAction()
        {
            var result = new ReadDataAction();
            FillReadDataAction(result);
            return result;
        }

        /// <summary>
        /// This copies the lock ID from the request on top of the shared state, key and format.
        /// </summary>
        private ReadDataAction2 CreateReadDataAction2(IHasLockID hasLockIDIntf)
        {
            var result = new ReadDataAction2();
            FillReadDataAction(result);

            if (hasLockIDIntf != null)
            {
                result.LockID = hasLockIDIntf.LockID;
            }

            return result;
        }

        private ReadDataAction201606 CreateReadDataAction201606(string lockID, int lockTimeOut)
        {
            var result = new ReadDataAction201606();

            FillReadDataAction(result);
            result.LockID = lockID;
            result.LockTimeout = lockTimeOut;

            return result;
        }

        /// <summary>
        /// This is shared by all three read action types through IReadDataAction, so a field added
        /// here reaches every read path.
        /// </summary>
        private void FillReadDataAction(IReadDataAction result)
        {
            result.State = CreateDataState(Action.State);
            result.DataKey = this.Action.DataKey;
            result.DataFormat = this.Action.DataFormat;
        }
    }
}
