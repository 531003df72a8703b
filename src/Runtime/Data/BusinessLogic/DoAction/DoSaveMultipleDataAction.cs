/*
 * Writes a batch of records to the data file in a single provider call. GetRecords turns each
 * action record into RecordData: fields and checks pass through an update record, compressed data
 * is taken as is, and the validation status is converted by name. ExecuteAction2 does nothing for
 * an empty batch; otherwise it writes all records with the Renew flag and turns provider
 * exceptions into an Error result. An external file name on the action redirects the write to that
 * file.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    /// Action for saving multiple records to disk.
    /// </summary>
    internal class DoSaveMultipleDataAction : DoVoidResponse2Action<ISaveMultipleDataAction>
    {
        #region constructor

        internal DoSaveMultipleDataAction(ISaveMultipleDataAction action)
            : base (action)
        {
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Keeps the order of the action's records, producing one RecordData per input record.
        /// </summary>
        internal List<IRecordData> GetRecords()
        {
            var records = new List<IRecordData>(this.Action.Records.Length);
            for (int i = 0; i < this.Action.Records.Length; i++)
            {
                var u = DataFactory.CreateUpdateRecord();
                FillUpdateRecord(u, this.Action.Records[i].Fields, this.Action.Records[i].Checks);
				// The validation status is read from the contract enum's name and parsed into the
				// data-layer enum, so both enums must share member names.
				IRecordData r = new RecordData()
				                {
				                    Fields = u.Fields,
				                    Checks = u.Checks,
				                    CompressedData = this.Action.Records[i].CompressedData,
				                    ValidationStatus = (ValidationStatus)Enum.Parse(typeof(ValidationStatus), Enum.GetName(typeof(DataContract.Common.BaseEngine.ValidationStatus), this.Action.Records[i].ValidationStatus))
				                };

                records.Add(r);
            }

            return records;
        }

		#endregion methods

		#region properties

        /// <summary>
        /// Gets the external data file name.
        /// </summary>
        /// <returns></returns>
        protected override string DataFileName
        {
            get
            {
                var hasExternalFileName = this.Action as IHasExternalFileName;
                // The external name is used only when the action provides a non-empty one;
                // otherwise the base file name applies.
                if (hasExternalFileName != null && !string.IsNullOrEmpty(hasExternalFileName.ExternalFileName))
                {
                    return GetFileName(hasExternalFileName.ExternalFileName);
                }

                return base.DataFileName;
            }
        }


        #endregion properties

        /// <summary>
        /// Defaults to true when the action does not implement IHasRenew.
        /// </summary>
        private bool Renew
        {
            get
            {
                var hasRenew = this.Action as IHasRenew;
                if (hasRenew != null)
                {
                    return hasRenew.Renew;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Executes the action 2.
        /// </summary>
        /// <param name="response">The response.</param>
        public override void ExecuteAction2(IVoidResponse response)
        {
            // An empty batch creates no provider and leaves the preset Success result untouched.
            if (this.Action.Records.Length != 0)
            {
                var dp = this.CreateDataProvider();
                try
                {
                    // GetRecords runs inside the try, but only BlaiseDataProviderException is
                    // caught; any other exception, including one from the status conversion,
                    // propagates.
                    dp.WriteCompressedData(this.GetRecords(), false, this.Renew);
                }
                catch (BlaiseDataProviderException dapex)
                {
                    ((IHasGetResult)response).GetResult().SetResult(ResultCode.Error);
                    ((IHasGetResult)response).GetResult().ErrorMessage = dapex.Message;
                }
            }
        }
    }
}
