/*
 * Runs a command-text query that returns compressed data streams instead of rows. It copies each
 * stream's value into a DataStream and, when asked, copies the matching form IDs as well. The
 * query takes its command text, key name and parameters from the action. Provider errors become a
 * General result, while blank command text and other exceptions reach the caller.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using ActionResult = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult;
using DataStream = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.DataStream;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    class DoQueryStreamData : DoAction<DataContract.Data.Actions.QueryStreamResponseAction, DataContract.Data.QueryStreamResponse>
    {
        internal DoQueryStreamData(DataContract.Data.Actions.QueryStreamResponseAction action)
            : base(action)
        {
        }

        public override DataContract.Data.QueryStreamResponse ExecuteAction()
        {
            if (string.IsNullOrWhiteSpace(Action.CommandText))
            {
                throw new ArgumentNullException("Error while querying data. No CommandText specified");
            }

            var queryResponse = new DataContract.Data.QueryStreamResponse
                                    {
                                        DataState = Action.State,
                                        Result = new ActionResult()
                                    };
            try
            {
                IQueryStreamResult result = CreateDataProvider().QueryDataStreams(
                                                        Action.CommandText,
                                                        Action.KeyName,
                                                        Action.Parameters);
                if (result != null)
                {
                    // The array is sized from ResultCount and filled in the order Streams yields
                    // its entries, so the two are expected to agree: a shorter sequence would
                    // leave null slots, and a longer one would run past the end of the array.
                    var dataStreams = new DataStream[result.ResultCount];
                    var index = 0;
                    foreach (var queryStream in result.Streams)
                    {
                        var stream = new DataStream() { CompressedData = queryStream.Value };
                        dataStreams[index] = stream;
                        index++;
                    }
                    queryResponse.DataStreams = dataStreams;

                    // Form IDs are copied only when requested; otherwise FormIDs stays unset on
                    // the response.
                    if (Action.IncludeFormIDs)
                    {
                        queryResponse.FormIDs = result.FormIDs.ToArray();
                    }
                }
                queryResponse.Result.Result = DataContract.Common.ActionResult.ResultCode.Success;
            }
            catch (BlaiseDataProviderException blaiseDataProviderException)
            {
                queryResponse.Result.Result = DataContract.Common.ActionResult.ResultCode.General;
                queryResponse.Result.ErrorMessage = blaiseDataProviderException.Message;
            }
            return queryResponse;
        }
    }
}
