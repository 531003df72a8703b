/*
 * Runs a command-text query against the data provider and copies the result into a QueryResponse.
 * Each result column becomes a ColumnInfo with a converted column type, and each row's values
 * become a DataRow through DataContractConvert. Provider errors become a General result carrying
 * the provider's message, while other exceptions propagate. The data file can be overridden for
 * each action.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    class DoQueryData : DoAction<QueryAction, QueryResponse>
    {
        internal DoQueryData(QueryAction action)
            : base(action)
        {
        }

        public override QueryResponse ExecuteAction()
        {
            // Blank or whitespace-only command text is rejected before the provider is created,
            // and this exception is not caught below.
            if (string.IsNullOrWhiteSpace(Action.CommandText))
            {
                throw new ArgumentNullException("Error while querying data. No CommandText specified");
            }

            var dataProvider = CreateDataProvider();
            var queryResponse = new QueryResponse()
                                    {
                                        DataState = Action.State,
                                        Result = new DataContract.Common.ActionResult.ActionResult()
                                    };
            try
            {
                var result = dataProvider.QueryData(Action.CommandText, Action.Parameters);
                // A null result still counts as success; Columns and DataRows are then left as the
                // new response has them.
                if (result != null)
                {
                    var columns = new List<DataContract.Common.ColumnInfo.ColumnInfo>();
                    foreach (var queryResultColumn in result.Columns)
                    {
                        var dataContractColumn = new DataContract.Common.ColumnInfo.ColumnInfo
                        {
                            Name = queryResultColumn.ColumnName,
                            FieldName = queryResultColumn.FieldName,
                            ColumnType = DataContractConvert.ToColumnType(queryResultColumn.ColumnType)
                        };
                        columns.Add(dataContractColumn);
                    }
                    var dataRows = new List<DataRow>();
                    // Columns and rows keep the order in which the provider returns them.
                    foreach (var dataRow in result.DataRows)
                    {
                        var row = new DataRow { DataValues = DataContractConvert.ToAnswerValueList(dataRow) };
                        dataRows.Add(row);
                    }
                    queryResponse.Columns = columns;
                    queryResponse.DataRows = dataRows;
                }
                // Success is set only after both copying loops finish, so a provider exception
                // raised while the result is read still ends in General.
                queryResponse.Result.Result = DataContract.Common.ActionResult.ResultCode.Success;
            }
            catch (BlaiseDataProviderException blaiseDataProviderException)
            {
                queryResponse.Result.Result = DataContract.Common.ActionResult.ResultCode.General;
                queryResponse.Result.ErrorMessage = blaiseDataProviderException.Message;
            }
            return queryResponse;
        }

        protected override string DataFileName
        {
            get
            {
                // An empty DataFileName on the action falls back to the base class's file name.
                if (!string.IsNullOrEmpty(Action.DataFileName))
                {
                    return GetFileName(Action.DataFileName);
                }
                return base.DataFileName;
            }
        }
    }
}
