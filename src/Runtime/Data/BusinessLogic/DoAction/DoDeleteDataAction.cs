/*
 * Deletes one record through the data provider, chosen either by form ID or by a set of key field
 * values, and returns a void response. ExecuteAction validates the key, creates the provider, then
 * branches on the key type. Only provider exceptions become a General result; argument errors and
 * an unknown key type propagate to the caller.
 */
using System;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;
using ErrorCode = PritaNor.Blaise.Constants.ErrorCode;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    public class DoDeleteDataAction : DoAction<DeleteDataAction, DataContract.Data.VoidResponse>
    {
        internal DoDeleteDataAction(DeleteDataAction action) : base(action)
        {
        }

        public override DataContract.Data.VoidResponse ExecuteAction()
        {
            // A missing key is rejected before any provider is created, and because this check
            // sits outside the try block the exception reaches the caller rather than the
            // response.
            if (Action.DataKey == null) throw new ArgumentNullException("No DataKey specified");

            var dataProvider = CreateDataProvider();
            var deleteDataResponse = CreateVoidResponse();

            try
            {
                switch (Action.DataKey.DataKeyType)
                {
                    case DataKeyType.DataKeyFormID:
                        var formIDKey = Action.DataKey as FormIDKey;
                        if (formIDKey != null)
                        {
                            dataProvider.DeleteRecord(formIDKey.FormID);
                        }
                        break;

                    case DataKeyType.DataKeyKeyValue:
                        var keyValueKey = Action.DataKey as KeyValueKey;
                        if (keyValueKey == null) throw new ArgumentException("nil KeyValueKey");
                        if (keyValueKey.KeyFields == null) throw new ArgumentException("No KeyFields in KeyValueKey");
                        // For key-value deletes the key fields are first copied into a new update
                        // record, and its Fields collection is what the provider's DeleteRecord
                        // overload receives.
                        IUpdateRecord record = DataFactory.CreateUpdateRecord();
                        FillUpdateRecord(record, keyValueKey.KeyFields);
                        dataProvider.DeleteRecord(record.Fields);
                        break;

                    default:
                        throw new Exception("Unknown DataKeyType");
                }
            }
            catch (BlaiseDataProviderException blaiseDataProviderException)
            {
                // Only BlaiseDataProviderException is mapped here; in every other outcome the
                // response keeps what CreateVoidResponse put in it.
                deleteDataResponse.Result.Result = DataContract.Common.ActionResult.ResultCode.General;
                deleteDataResponse.Result.ErrorMessage = blaiseDataProviderException.Message;
            }
            return deleteDataResponse;
        }
    }
}
