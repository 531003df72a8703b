/*
 * Turns a data-layer DataRecordsResponse into a DataRowsResponse that carries the caller's
 * interview state, for actions whose client action derives from DataRowsResponseAction. A null
 * response or result throws. The result is always copied, while the count, start index, field
 * definitions, rows and the data layer's rule session id are copied only on success.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoDataRowsResponseActions
{
    internal abstract class DoDataRowsResponseAction<T> : BaseDoAction<T, DataRowsResponse> where T : DataRowsResponseAction
    {
        internal DoDataRowsResponseAction(T action):base(action)
        {
        }

        protected static DataRowsResponse ExtractDataRowsResponseFromDataRecordsResponse(DataRecordsResponse dataResponse, InterviewState state)
        {
            if (dataResponse == null)
            {
                throw new ArgumentNullException("voidResponse");
            }

            if (dataResponse.Result == null)
            {
                throw new ArgumentException("SaveDataAction result response is null", "dataResponse");
            }

            DataRowsResponse response = new DataRowsResponse 
            {
                InterviewState = state,
                Result = dataResponse.Result
            };

            // On failure ResultCount, StartIndex, FieldDefinitions and DataRows stay unset, so
            // callers must check Result before reading them.
            if (dataResponse.Result.Result == DataContract.Common.ActionResult.ResultCode.Success)
            {
                response.ResultCount = dataResponse.ResultCount;
                // The start index and count are passed through exactly as the data layer reports
                // them; nothing is recomputed here.
                response.StartIndex = dataResponse.StartIndex;
                response.FieldDefinitions = dataResponse.FieldDefinitions;
                response.DataRows = dataResponse.DataRows;
                response.InterviewState.RuleSessionId = dataResponse.DataState.RuleSessionId;
            }

            return response;
        }
    }
}
