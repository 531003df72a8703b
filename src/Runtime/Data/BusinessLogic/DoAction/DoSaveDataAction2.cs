/*
 * Saves one record under data locking and reports the outcome on a VoidResponse that
 * DoVoidResponse2Action pre-sets to Success. ExecuteAction2 fills an update record and derives the
 * primary key value. It checks the lock on that value, then writes the record or compressed data
 * with the optional data entry status and active mode. It adjusts the lock afterwards only when
 * ApplyDataLocking is set. Every exception is caught and mapped to RecordLocked or Failed, and an
 * external file name on the action redirects the write to that file.
 */
using System;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    /// Class for handling the SaveData action, used by <see cref="DataServiceBL"/>.
    /// </summary>
    public class DoSaveDataAction2 : DoVoidResponse2Action<ISaveDataAction>
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DoSaveDataAction2" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoSaveDataAction2(ISaveDataAction action)
            : base(action)
        {
        }

		#endregion constructor

		#region properties

		/// <summary>
		/// False unless the action implements IHasKeepLocked; this value decides the flag passed to
		/// ModifyLock after the write.
		/// </summary>
		protected bool KeepLocked
        {
            get
            {
                var hasKeepLocked = this.Action as IHasKeepLocked;
                if (hasKeepLocked != null)
                {
                    return hasKeepLocked.KeepLocked;
                }

                return false;
            }
        }

		/// <summary>
		/// Gets the external data file name.
		/// </summary>
		/// <returns></returns>
		protected override string DataFileName
		{
			get
			{
                // The external name is used only when the action provides a non-empty one;
                // otherwise the base file name applies.
                var hasExternalFileName = this.Action as IHasExternalFileName;
                if (hasExternalFileName != null && !string.IsNullOrEmpty(hasExternalFileName.ExternalFileName))
                {
                    return GetFileName(hasExternalFileName.ExternalFileName);
                }

                return base.DataFileName;
			}
		}

        #endregion

        #region methods

        /// <summary>
        /// Executes the action 2.
        /// </summary>
        /// <param name="response">The response.</param>
        public override void ExecuteAction2(IVoidResponse response)
        {
            try
            {
                ((IDataServiceResponse)response).DataState = this.Action.State;
                IDataProvider dp = this.CreateDataProvider();
                // Converts the status by name. Because this runs inside the try, a failed
                // conversion becomes a Failed result.
                ValidationStatus vs = ((ValidationStatus) Enum.Parse(typeof (ValidationStatus), Enum.GetName(typeof (ValidationStatus), this.Action.ValidationStatus)));

                IUpdateRecord u = DataFactory.CreateUpdateRecord();
                FillUpdateRecord(u, this.Action.Fields, this.Action.Checks);

                int formid = 0;
                // Computed from the filled fields before writing. The same value is the key for
                // both CheckLock and ModifyLock.
                string keyvalue = this.GetPrimKeyValue(u.Fields);

                string lockID = string.Empty;
                var hasLockID = this.Action as IHasLockID;
                if (hasLockID != null)
                {
                    lockID = hasLockID.LockID;
                }
                // Runs before any write, so a record locked under another lock ID is never written
                // and the response gets RecordLocked.
                LockingProvider.Instance.CheckLock(this.Action.State.InstrumentId, keyvalue, lockID);

                // Defaults to empty when the action lacks IHasActiveMode, and the same holds for
                // the data entry status below.
                string activeMode = string.Empty;
                var hasActiveMode = this.Action as IHasActiveMode;
                if (hasActiveMode != null)
                {
                    activeMode = hasActiveMode.ActiveMode;
                }

                string dataEntryStatus = string.Empty;
                var hasDataEntryStatus = this.Action as IHasDataEntryStatus;
                if (hasDataEntryStatus != null)
                {
                    dataEntryStatus = hasDataEntryStatus.DataEntryStatus;
                }

                // Compressed data, when present, takes priority, with the filled fields passed
                // alongside it.
                if (this.Action.CompressedData == null)
                {
                    formid = dp.WriteRecord(u, vs, this.Action.State.FormID, dataEntryStatus, activeMode);
                }
                else
                {
                    formid = dp.WriteCompressedData(this.Action.CompressedData, vs, u.Fields,
                                                    this.Action.State.FormID, /* noDataKeyCheck */ false, dataEntryStatus, activeMode);
                }

                // Runs only after a successful write. The first argument is the inverse of
                // KeepLocked, so it is true whenever the action does not ask to keep the lock.
                if (this.ApplyDataLocking)
                {
                    LockingProvider.Instance.ModifyLock(!this.KeepLocked, this.Action.State.InstrumentId, keyvalue, lockID);
                }

                // A form ID of 0 or less leaves the response's form ID unchanged.
                if (formid > 0)
                {
                    response.DataState.FormID = formid;
                }
            }
            catch (BlaiseDataKeyLockedException lockex)
            {
                this.SetResult(response, ErrorCode.RecordLocked, lockex.Message);
            }
            catch (Exception ex)
            {
                // Only failures set a result here; success relies on the Success result preset by
                // ExecuteAction in DoVoidResponse2Action.
                this.SetResult(response, StandardErrorCode.Failed, ex.Message);
            }
        }

		#endregion methods

	}
}
