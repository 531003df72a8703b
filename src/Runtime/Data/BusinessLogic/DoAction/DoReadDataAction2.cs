/*
 * Reads one stored record for a read action and returns it in a DataResponse, either as field and
 * check data or as compressed bytes, depending on the action's data format. ExecuteAction creates
 * the response with an empty ActionResult and passes it to ExecuteAction2. ExecuteAction2 resolves
 * the key as a form ID or a key value, checks the lock, reads the record, and then takes a lock if
 * the action carries a lock ID. Failures are not thrown to the caller; they become RecordLocked,
 * RecordNotFound or Failed results. Copy is a private helper that moves data, checks, form ID and
 * result from one response to another.
 */
using System;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using DataFormat = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.DataFormat;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    ///  action class for processing the <see cref="ReadDataAction"/> action, as recieved by <see cref="DataServiceBL"/>
    /// </summary>
    public class DoReadDataAction2 : DoAction2<IReadDataAction, DataResponse>, IDoAction2<IDataResponse>
    {

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoReadDataAction2" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        public DoReadDataAction2(IReadDataAction action)
            : base(action)
        {
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets a value indicating whether [include checks] in the output
        /// </summary>
        internal bool IncludeChecks
        {
            // Always true, so every record read in full gets its checks copied into the response.
            get { return true; }
        }

        /// <summary>
        /// Gets the data format.
        /// </summary>
        internal DataFormat DataFormat
        {
            get
            {
                // Compressed selects ReadCompressedData; every other value reads a full record
                // with fields and checks.
                return this.Action.DataFormat;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns></returns>
        public override DataResponse ExecuteAction()
        {
            var response = new DataResponse();
            // The result object must exist before ExecuteAction2 runs, because SetResult fills it
            // in on both success and failure.
            response.Result = new ActionResult();

            this.ExecuteAction2(response);

            return response;
        }

        /// <summary>
        /// Does nothing if either side is null. The form ID is copied only when both sides
        /// implement IDataServiceResponse. CopyResult receives the casts, which are null when a
        /// side lacks the interface.
        /// </summary>
        private void Copy(IDataResponse source, IDataResponse target)
        {
            if (source != null && target != null)
            {
                target.Checks = source.Checks;
                target.CompressedData = source.CompressedData;
                target.DataFields = source.DataFields;

                var sourceState = source as IDataServiceResponse;
                var targetState = target as IDataServiceResponse;
                if (sourceState != null && targetState != null)
                {
                    targetState.DataState.FormID = sourceState.DataState.FormID;
                }

                this.CopyResult(source as IHasResult, target as IHasResult2);
            }
        }

        /// <summary>
        /// Executes the action 2.
        /// </summary>
        /// <param name="response">The response.</param>
        public void ExecuteAction2(IDataResponse response)
        {
            // Set before the try so the response carries the action's state even when the read
            // fails.
            response.DataState = this.Action.State;

            try
            {
                // This exception lands in the general catch, so a missing key yields a Failed
                // result carrying this message.
                if (this.Action.DataKey == null)
                {
                    throw new ArgumentNullException("No DataKey specified");
                }

                var dp = this.CreateDataProvider();
                IStoredRecord record = null;
                byte[] cmpr = null;
                string lockID = string.Empty;

                // The lock ID stays empty when the action does not implement IHasLockID, and an
                // empty lock ID skips taking a lock after the read.
                var hasLockID = this.Action as IHasLockID;
                if (hasLockID != null)
                {
                    lockID = hasLockID.LockID;
                }

                switch (this.Action.DataKey.DataKeyType)
                {
                    case DataKeyType.FormIDKey:
                        var fidFormFormID = this.Action.DataKey as FormIDKey;
                        if (fidFormFormID == null)
                        {
                            throw new ArgumentException("null FormIDKey");
                        }

						// The lock is checked before reading, keyed on the instrument ID and the
						// form ID as a string. A BlaiseDataKeyLockedException from here becomes a
						// RecordLocked result and nothing is read.
						LockingProvider.Instance.CheckLock(this.Action.State.InstrumentId, fidFormFormID.FormID.ToString(), lockID);

						switch (this.DataFormat)
                        {
                            case DataFormat.Compressed:
                                cmpr = dp.ReadCompressedData(fidFormFormID.FormID);
                                break;
                            default:
                                record = dp.ReadRecord(fidFormFormID.FormID);
                                break;
                        }

                        // A lock is taken only after a successful read. It uses the timeout from
                        // HasLockTimeout when one is available, otherwise the overload without a
                        // timeout.
                        if (!string.IsNullOrEmpty(lockID))
                        {
							int timeout;
							if (this.HasLockTimeout(out timeout))
							{
								LockingProvider.Instance.Lock(this.Action.State.InstrumentId, fidFormFormID.FormID.ToString(), lockID, timeout);
							}
							else
							{
								LockingProvider.Instance.Lock(this.Action.State.InstrumentId, fidFormFormID.FormID.ToString(), lockID);
							}
						}

						break;
                    case DataKeyType.KeyValueKey:
                        var kvkFormFormID = this.Action.DataKey as KeyValueKey;
                        if (kvkFormFormID == null)
                        {
                            throw new ArgumentException("null KeyValueKey");
                        }

						if (kvkFormFormID.KeyFields == null)
						{
							throw new ArgumentException("No KeyFields in KeyValueKey");
						}

						// An empty active key name falls back to "PRIMARY".
						string keyName = kvkFormFormID.ActiveKeyName;
                        if (string.IsNullOrEmpty(keyName))
                        {
                            keyName = "PRIMARY";
                        }
                        
						// Without an explicit key value, one is built from the key fields through
						// an update record and GetPrimKeyValue. The resulting string serves as the
						// lookup value and as the lock key.
						string sv = kvkFormFormID.KeyValue;
						if (string.IsNullOrEmpty(sv))
						{
							var u = DataFactory.CreateUpdateRecord();
							FillUpdateRecord(u, kvkFormFormID.KeyFields);
							sv = this.GetPrimKeyValue(u.Fields);
						}

						LockingProvider.Instance.CheckLock(this.Action.State.InstrumentId, sv, lockID);

                        switch (this.DataFormat)
                        {
                            case DataFormat.Compressed:
                                cmpr = dp.ReadCompressedData(sv, keyName);
                                break;
                            default:
                                record = dp.ReadRecord(sv, keyName);
                                break;
                        }

                        if (!string.IsNullOrEmpty(lockID))
                        {
							int timeout;
							if (this.HasLockTimeout(out timeout))
							{
								LockingProvider.Instance.Lock(this.Action.State.InstrumentId, sv, lockID, timeout);
							}
							else
							{
								LockingProvider.Instance.Lock(this.Action.State.InstrumentId, sv, lockID);
							}
						}

						break;

					default:
                        // Lands in the general catch, so any other key type yields a Failed
                        // result.
                        throw new Exception("Unknown DataKeyType");
                }

                // Only the non-compressed branch sets a record. Otherwise the compressed bytes are
                // returned as read, and the field and check arrays stay unset.
                if (record != null)
                {
                    response.DataFields = DataConversion.DataContractConvert.ToFieldDataList(record.Fields).ToArray();
                    if (this.IncludeChecks)
                    {
                        response.Checks = DataConversion.DataContractConvert.ToCheckDataList(record.Checks).ToArray();
                    }

                    // The form ID is overwritten only when positive. A record with form ID 0
                    // leaves the form ID from the action's state in place.
                    if (record.FormID > 0)
                    {
                        response.DataState.FormID = record.FormID;
                    }
                }
                else
                {
                    response.CompressedData = cmpr;
                }

                // Reached only when no step above threw.
                this.SetResult(response, StandardErrorCode.Succeeded, null);
            }
            catch (BlaiseDataKeyLockedException lockex)
            {
                this.SetResult(response, ErrorCode.RecordLocked, lockex.Message);
            }
            catch (BlaiseDataKeyNotFoundException nfex)
            {
                this.SetResult(response, ErrorCode.RecordNotFound, nfex.Message);
            }
            catch (Exception ex)
            {
                // The specific lock and not-found handlers come first, so only the remaining
                // exceptions map to Failed.
                this.SetResult(response, StandardErrorCode.Failed, ex.Message);
            }
        }

        #endregion methods
    }
}
