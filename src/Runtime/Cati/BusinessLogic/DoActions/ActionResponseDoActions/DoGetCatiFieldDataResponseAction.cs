/*
 * Returns field values for a list of cases. It loads each case's record from the main instrument
 * into a dictionary keyed by primary key. It then passes these, together with the optional field
 * names and the include flags, to CatiFieldDataHelper, which fills response.FieldData. Any
 * exception is logged as an error event in the daybatch file and makes the result a generic
 * failure with a fixed message; otherwise the result is Success.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Shared.AssemblyConfiguration;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.ActionResponseDoActions
{
    internal class DoGetCatiFieldDataResponseAction : DoResponseAction<DataContract.Cati.Actions.GetCatiFieldDataResponseAction, CatiFieldDataResponse>
    {
        #region constructors

        internal DoGetCatiFieldDataResponseAction(DataContract.Cati.Actions.GetCatiFieldDataResponseAction action)
            : base(action)
        { }

        internal DoGetCatiFieldDataResponseAction()
        { }

        #endregion

        #region overrides of DoResponseAction<GetCatiFieldDataResponseAction,CatiFieldDataResponse>

        public override void ExecuteAction(CatiFieldDataResponse response)
        {
            try
            {
                var fieldExtractor = new CatiFieldDataHelper(CatiSpecification);

                var dataRecords = new Dictionary<string, IDataRecord>();
                // A primary key listed twice makes Dictionary.Add throw, which the catch below
                // reports as a failure.
                foreach (var primaryKey in Action.PrimaryKeys)
                {
                    var dataRecordSource = GetDataRecord(MainDataModel, Action.MainInstrumentId, primaryKey, MainInstrumentConfiguration.ServerParkName, false);
                    dataRecords.Add(primaryKey, dataRecordSource.DataRecord);
                }

                // Stays null when no field names were sent, and is passed on as null.
                List<string> fieldNames = null;
                if (Action.FieldNames != null && Action.FieldNames.Length > 0)
                {
                    fieldNames = new List<string>();
                    for (var i = 0; i < Action.FieldNames.Length; i++)
                    {
                        fieldNames.Add(Action.FieldNames[i]);
                    }
                }

                response.FieldData = fieldExtractor.GetFieldData(dataRecords, fieldNames, Action.IncludeSelectFields, Action.IncludeSortFields, Action.IncludeCatiManaFields);
            }
            catch (Exception e)
            {
                DaybatchFile.AddEventsRecord(Enums.EventType.Error, string.Empty, null, null, string.Empty, GetEventsActionName(), false, e.ToString());
                response.GetResult().SetResult(Runtime.DataContract.Common.ActionResult.ResultCode.GenericFailure);
                response.GetResult().ErrorMessage = "Error while retrieving field values response. Error details have been logged.";
                // Returns early so the Success result below does not overwrite the failure.
                return;
            }

            response.GetResult().SetResult(Runtime.DataContract.Common.ActionResult.ResultCode.Success);
        }

        public override string GetEventsActionName()
        {
            return "Get Cati Field Data";
        }

        #endregion
    }
}
