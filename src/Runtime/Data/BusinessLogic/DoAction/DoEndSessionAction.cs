/*
 * Ends a session for an instrument by removing locks through the locking provider, and reports
 * failures as result codes on a void response rather than as exceptions.
 */
using System;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using ErrorCode = PritaNor.Blaise.Constants.ErrorCode;
using StandardErrorCode = PritaNor.Blaise.Constants.StandardErrorCode;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    public class DoEndSessionAction : DoVoidResponse2Action<EndSessionAction>
    {
        internal DoEndSessionAction(EndSessionAction action)
            : base(action)
        {
        }

        public override void ExecuteAction2(IVoidResponse response)
        {
            try
            {
                response.DataState = Action.State;

                // With no lock ID, the instrument-wide RemoveLocks overload is called with false;
                // otherwise the overload that takes the lock ID is used.
                if (string.IsNullOrEmpty(Action.LockID))
                {
                    LockingProvider.Instance.RemoveLocks(Action.State.InstrumentId, false);
                }
                else
                {
                    LockingProvider.Instance.RemoveLocks(Action.State.InstrumentId, Action.LockID);
                }
            }
            catch (BlaiseDataKeyLockedException blaiseDataKeyLockedEx)
            {
                // A locked-key error maps to RecordLocked, and every other exception maps to
                // Failed with its message.
                SetResult(response, ErrorCode.RecordLocked, blaiseDataKeyLockedEx.Message);
            }
            catch (Exception ex)
            {
                SetResult(response, StandardErrorCode.Failed, ex.Message);
            }
        }
    }
}
