/*
 * Modifies the lock on one record for a given lock ID. ExecuteAction reduces the data key to a
 * primary-key string and checks the existing lock against the caller's lock ID. It then hands the
 * same string to ModifyLock, along with the action's Unlock flag and, when one is configured, a
 * timeout. Errors after validation are reported on the response as RecordLocked or Failed.
 */
using System;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.RulesEngine;
using DataKeyType = PritaNor.Blaise.Runtime.DataContract.Common.DataKey.DataKeyType;
using ErrorCode = PritaNor.Blaise.Constants.ErrorCode;
using StandardErrorCode = PritaNor.Blaise.Constants.StandardErrorCode;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    public class DoLockDataAction : DoVoidResponse2Action<ILockDataAction>
    {
        internal DoLockDataAction(ILockDataAction action) : base(action)
        {
        }

        public override void ExecuteAction2(IVoidResponse response)
        {
            // Both checks run before the try block, so a missing key or an empty lock ID throws to
            // the caller instead of being set on the response.
            if (Action.DataKey == null) throw new ArgumentNullException("No DataKey specified");
            if (string.IsNullOrEmpty(Action.LockID)) throw new ArgumentNullException("No LockID specified");

            response.DataState = Action.State;

            try
            {
                // Ends up as the lock key: the form ID as a string, the key's own KeyValue when
                // one is given, or a value computed from the key fields.
                string primKeyValue = string.Empty;
                switch (Action.DataKey.DataKeyType)
                {
                    case DataKeyType.DataKeyFormID:
                        var formIDKey = Action.DataKey as FormIDKey;
                        if (formIDKey == null) throw new ArgumentException("null FormIDKey");
                        primKeyValue = formIDKey.FormID.ToString();
                        break;

                    case DataKeyType.DataKeyKeyValue:
                        var keyValueKey = Action.DataKey as KeyValueKey;
                        if (keyValueKey == null) throw new ArgumentException("null KeyValueKey");
                        if (keyValueKey.KeyFields == null) throw new ArgumentException("No KeyFields in KeyValueKey");

                        // A non-empty KeyValue is used directly and no update record is built; the
                        // KeyFields null check above still applies in that case.
                        if (!string.IsNullOrEmpty(keyValueKey.KeyValue))
                        {
                            primKeyValue = keyValueKey.KeyValue;
                        }
                        else
                        {
                            IUpdateRecord record = DataFactory.CreateUpdateRecord();
                            FillUpdateRecord(record, keyValueKey.KeyFields);
                            primKeyValue = GetPrimKeyValue(record.Fields);
                        }
                        break;

                    default:
                        throw new Exception("Unknown DataKeyType");
                }
                // The lock is checked against the caller's lock ID before ModifyLock is called, so
                // an exception from the check stops the request before the lock is modified.
                LockingProvider.Instance.CheckLock(Action.State.InstrumentId, primKeyValue, Action.LockID);
                int timeout;
                // HasLockTimeout picks the overload: when it yields a timeout, that value is
                // passed to ModifyLock; otherwise the overload without a timeout is used.
                if (HasLockTimeout(out timeout))
                {
                    LockingProvider.Instance.ModifyLock(Action.Unlock, Action.State.InstrumentId, primKeyValue, Action.LockID, timeout);
                }
                else
                {
                    LockingProvider.Instance.ModifyLock(Action.Unlock, Action.State.InstrumentId, primKeyValue, Action.LockID);
                }
            }
            catch (BlaiseDataKeyLockedException blaiseDataKeyLockedEx)
            {
                SetResult(response, ErrorCode.RecordLocked, blaiseDataKeyLockedEx.Message);
            }
            catch (Exception ex)
            {
                SetResult(response, StandardErrorCode.Failed, ex.Message);
            }
        }
    }
}
