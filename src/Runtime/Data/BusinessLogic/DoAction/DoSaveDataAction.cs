/*
 * Saves one record from a SaveDataAction and returns a VoidResponse. It converts the validation
 * status by name and fills an update record from the action's fields and checks. It then writes
 * either that record or the supplied compressed data, passing empty data entry status and active
 * mode strings. A positive form ID returned by the write goes into the response's state, and
 * provider exceptions become an Error result.
 */
using System;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    /// Class for handling the SaveData action, used by <see cref="DataServiceBL"/>.
    /// </summary>
    public class DoSaveDataAction : DoAction<SaveDataAction, VoidResponse>
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DoSaveDataAction" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoSaveDataAction(SaveDataAction action) : base (action)
        {
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns></returns>
        public override VoidResponse ExecuteAction()
        {
            var dp = this.CreateDataProvider();
            // Converts by name: the action's value is named in ValidationStatus and parsed back.
            // This runs outside the try, so a failed conversion propagates instead of becoming an
            // Error result.
            var vs = ((ValidationStatus)Enum.Parse(typeof(ValidationStatus), Enum.GetName(typeof(ValidationStatus), this.Action.ValidationStatus)));

            var u = DataFactory.CreateUpdateRecord();
            FillUpdateRecord(u, this.Action.Fields, this.Action.Checks);

            var response = this.CreateVoidResponse();

            try
            {
				int formid;
				// Compressed data, when present, takes priority; the filled fields are still
				// passed along with it.
				if (this.Action.CompressedData == null)
				{
					formid = dp.WriteRecord(u, vs, this.Action.State.FormID, "", "");
				}
				else
				{
                    formid = dp.WriteCompressedData(this.Action.CompressedData, vs, u.Fields, this.Action.State.FormID, /* noDataKeyCheck */ false, "", "");
				}

				// A form ID of 0 or less leaves the response's form ID unchanged.
				if (formid > 0)
				{
					response.DataState.FormID = formid;
				}
			}
			catch (BlaiseDataProviderException dapex)
			{
				response.Result.Result = ResultCode.Error;
				response.Result.ErrorMessage = dapex.Message;
			}

            return response;
        }

        #endregion methods

    }
}
