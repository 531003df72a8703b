/*
 * Deletes one record under lock rules. Before deleting, it checks the record's lock against the
 * caller's lock ID, and after deleting it releases that lock when data locking is applied. The
 * record is named by form ID or by key field values, and either one becomes a primary-key string
 * so that the locking provider and the data provider refer to the same record. Every failure
 * inside the main try block becomes a result code on the response rather than an exception.
 * DataFileName lets the action name an external data file, which is accepted only if it resolves
 * inside the datamodel folder.
 */
using System;
using System.IO;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;
using DataKeyType = PritaNor.Blaise.Runtime.DataContract.Common.DataKey.DataKeyType;
using ErrorCode = PritaNor.Blaise.Constants.ErrorCode;
using KeyValueKey = PritaNor.Blaise.Runtime.DataContract.Common.DataKey.KeyValueKey;
using StandardErrorCode = PritaNor.Blaise.Constants.StandardErrorCode;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    public class DoDeleteDataAction2 : DoVoidResponse2Action<IDeleteDataAction>
    {
        internal DoDeleteDataAction2(IDeleteDataAction action) : base(action)
        {
        }

        public override void ExecuteAction2(IVoidResponse response)
        {
            if (Action.DataKey == null) throw new ArgumentNullException("No DataKey specified");

            try
            {
                var dataProvider = CreateDataProvider();

                // The incoming state is copied onto the response before any other work, so the
                // response carries it even when a later step fails.
                response.DataState = Action.State;

                // Actions that do not implement IHasLockID have their lock checked with an empty
                // lock ID.
                var lockID = string.Empty;
                var hasLockID = Action as IHasLockID;
                if (hasLockID != null)
                {
                    lockID = hasLockID.LockID;
                }

                switch (Action.DataKey.DataKeyType)
                {
                    case DataKeyType.DataKeyFormID:
                        var formIDKey = Action.DataKey as DataContract.Common.DataKey.FormIDKey;
                        if (formIDKey != null)
                        {
                            // The form ID's string form is the lock key, the same form the lock
                            // action uses for form-ID keys, so a lock taken there is found here.
                            LockingProvider.Instance.CheckLock(Action.State.InstrumentId, formIDKey.FormID.ToString(), lockID);
                            dataProvider.DeleteRecord(formIDKey.FormID);
                            if (ApplyDataLocking)
                            {
                                LockingProvider.Instance.Unlock(Action.State.InstrumentId, formIDKey.FormID.ToString(), lockID);
                            }
                        }
                        else
                        {
                            throw new ArgumentException("null FormIDKey");
                        }
                        break;

                    case DataKeyType.DataKeyKeyValue:
                        var keyValueKey = Action.DataKey as KeyValueKey;
                        if (keyValueKey == null) throw new ArgumentException("nil KeyValueKey");
                        if (keyValueKey.KeyFields == null) throw new ArgumentException("No KeyFields in KeyValueKey");
                        var updateRecord = DataFactory.CreateUpdateRecord();
                        FillUpdateRecord(updateRecord, keyValueKey.KeyFields);
                        // The primary-key string is derived once from the filled fields and reused
                        // for both the lock check and the unlock, so both act on the same key.
                        string primKeyValue = GetPrimKeyValue(updateRecord.Fields);
                        LockingProvider.Instance.CheckLock(Action.State.InstrumentId, primKeyValue, lockID);
                        dataProvider.DeleteRecord(updateRecord.Fields);
                        if (ApplyDataLocking)
                        {
                            LockingProvider.Instance.Unlock(Action.State.InstrumentId, primKeyValue, lockID);
                        }
                        break;

                    default:
                        throw new Exception("Unknown DataKeyType");
                }
            }
            catch (BlaiseDataKeyLockedException blaiseDataKeyLockedEx)
            {
                // The catch clauses run from specific to general: a locked record becomes
                // RecordLocked, a missing one RecordNotFound, and anything else, argument errors
                // included, becomes Failed with the exception message.
                SetResult(response, ErrorCode.RecordLocked, blaiseDataKeyLockedEx.Message);
            }
            catch (BlaiseDataKeyNotFoundException blaiseDataKeyNotFoundEx)
            {
                SetResult(response, ErrorCode.RecordNotFound, blaiseDataKeyNotFoundEx.Message);
            }
            catch (Exception ex)
            {
                SetResult(response, StandardErrorCode.Failed, ex.Message);
            }
        }

        protected override string DataFileName
        {
            get
            {
                var hasExternalFileName = Action as IHasExternalFileName;
                if ((hasExternalFileName != null) && (!string.IsNullOrEmpty(hasExternalFileName.ExternalFileName)))
                {
                    // As in the delete-all action, the name is checked against the datamodel
                    // folder before it is resolved.
                    var basePath = Path.GetDirectoryName(MainDatamodelFileName);
                    // The folder is made absolute and given exactly one trailing separator so the
                    // prefix test matches whole folder names. For a datamodel at C:\dm\model the
                    // folder is C:\dm\, so C:\dm2\x is rejected, and ..\x, which resolves to C:\x,
                    // is rejected as well. An empty directory part falls back to the current
                    // directory.
                    var folder = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // The comparison is ordinal, so it is case-sensitive.
                    if (!Path.GetFullPath(Path.Combine(folder, hasExternalFileName.ExternalFileName)).StartsWith(folder, StringComparison.Ordinal))
                    {
                        throw new ArgumentException("External file name is outside the datamodel folder");
                    }
                    return GetFileName(hasExternalFileName.ExternalFileName);
                }
                return base.DataFileName;
            }
        }
    }
}
