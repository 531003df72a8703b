/*
 * Runs a query described by filter, ordering, include and paging settings rather than by command
 * text. It copies the result into a QueryResponse2 made of ColumnInfo2 columns and DataRow2 rows,
 * converted through DataContractConvert. GetQuerySettings turns the action into a QuerySettings
 * object and treats -1 as not set for both the record limit and the offset. Result codes here are
 * plain integers, and only provider exceptions become an error result.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using ActionResult = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2;
using DataRow = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.DataRow2;
using QuerySettings = PritaNor.Blaise.Data.Shared.QuerySettings;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    class DoQueryData2 : DoAction<IQuerySettingsResponseAction, QueryResponse2>
    {
        internal DoQueryData2(IQuerySettingsResponseAction action)
            : base(action)
        {
        }

        public override QueryResponse2 ExecuteAction()
        {
            // The provider is created outside the try block, so a failure here reaches the caller.
            var dataProvider = CreateDataProvider();
            var queryResponse = new QueryResponse2
                                    {
                                        DataState = Action.State,
                                        Result = new ActionResult()
                                    };
            try
            {
                var querySettings = GetQuerySettings(Action);
                var result = dataProvider.ExecuteQuery(querySettings, null);
                // A null result still reports success, with Columns and DataRows left unset.
                if (result != null)
                {
                    var columns = new List<ColumnInfo2>();
                    foreach (var queryResultColumn in result.Columns)
                    {
                        var dataContractColumn = new ColumnInfo2
                        {
                            Name = queryResultColumn.ColumnName,
                            FieldName = queryResultColumn.FieldName,
                            ColumnType = DataContractConvert.ToColumnType2(queryResultColumn.ColumnType)
                        };
                        columns.Add(dataContractColumn);
                    }
                    var dataRows = new List<DataRow>();
                    // Each provider row becomes one DataRow2 whose cells come from ToDataCellList,
                    // in provider order.
                    foreach (var dataRow in result.DataRows)
                    {
                        var row = new DataRow { DataValues = DataContractConvert.ToDataCellList(dataRow) };
                        dataRows.Add(row);
                    }
                    queryResponse.Columns = columns;
                    queryResponse.DataRows = dataRows;
                }
                queryResponse.Result.Result = 0; // Success
            }
            catch (BlaiseDataProviderException blaiseDataProviderException)
            {
                queryResponse.Result.Result = 1; // General
                queryResponse.Result.ErrorMessage = blaiseDataProviderException.Message;
            }
            return queryResponse;
        }

        /// <summary>
        /// This is called with Action itself, so the parameter and the Action property read from
        /// the same object.
        /// </summary>
        private IQuerySettings GetQuerySettings(IQuerySettingsResponseAction action)
        {
            var querySettings = new QuerySettings();
            querySettings.FieldFilter = action.FieldFilter;
            querySettings.RecordFilter = action.RecordFilter;
            // -1 means no limit was requested, so Limit keeps its QuerySettings default; any other
            // value, such as 50, becomes the limit.
            if (Action.NumberOfRecords != -1)
            {
                querySettings.Limit = Action.NumberOfRecords;
            }
            querySettings.OrderBy = action.OrderBy;
            querySettings.IncludeCollectMode = action.IncludeCollectMode;
            querySettings.IncludeDataStream = action.IncludeDataStream;
            querySettings.IncludeFormID = action.IncludeFormID;
            querySettings.IncludeValidationStatus = action.IncludeValidationStatus;
            querySettings.OrderBy = action.OrderBy;
            // Offset and Last exist only on QuerySettingsResponseAction201606; for other actions
            // they keep their QuerySettings defaults. Offset uses the same -1 sentinel as the
            // record count, while Last is copied without a condition.
            if (Action is QuerySettingsResponseAction201606)
            {
                var action201606 = Action as QuerySettingsResponseAction201606;
                if (action201606.Offset != -1)
                {
                    querySettings.Offset = action201606.Offset;
                }
                querySettings.Last = action201606.Last;
            }
            return querySettings;
        }

        protected override string DataFileName
        {
            get
            {
                // Falls back to the base file name when the action names none.
                if (!string.IsNullOrEmpty(Action.DataFileName))
                {
                    return GetFileName(Action.DataFileName);
                }
                return base.DataFileName;
            }
        }
    }
}
