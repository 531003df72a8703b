/*
 * Converts a data-layer DataResponse or DataResponse2 into the data-entry response of the same
 * shape and attaches the caller's interview state. Both helpers throw on a null response or a null
 * result. They always copy the result. Fields, checks, compressed data and the data layer's rule
 * session id are copied only when that result reports success. On failure the caller gets the
 * state and the failing result, with the payload left unset.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoDataResponseActions
{
    /// <summary>
    /// Generic over the client action type T; BaseDoAction receives that action and fixes
    /// DataResponse as the result type.
    /// </summary>
    internal abstract class DoDataResponseAction<T>: BaseDoAction<T, DataResponse> where T: IBaseAction
    {
        internal DoDataResponseAction(T action):base(action)
        {
        }

        /// <summary>
        /// Success is decided by comparing Result.Result with ResultCode.Success, whereas the
        /// DataResponse2 variant below uses IsSucceeded instead.
        /// </summary>
        protected static DataResponse ExtractDataResponseFromDataResponse(DataContract.Data.DataResponse dataResponse, InterviewState state)
        {
            if (dataResponse == null)
            {
                throw new ArgumentNullException("voidResponse");
            }

            if (dataResponse.Result == null)
            {
                throw new ArgumentException("SaveDataAction result response is null", "dataResponse");
            }

            var response = new DataResponse 
            {
                InterviewState = state,
                Result = dataResponse.Result
            };

            // Payload and session id are taken only on success, so a failed data call never
            // replaces the rule session id held in the returned state.
            if (dataResponse.Result.Result == DataContract.Common.ActionResult.ResultCode.Success)
            {
                response.DataFields = dataResponse.DataFields;
                response.Checks = dataResponse.Checks;
                response.CompressedData = dataResponse.CompressedData;
                // The rule session id reported by the data layer replaces the one on the returned
                // interview state.
                response.InterviewState.RuleSessionId = dataResponse.DataState.RuleSessionId;
            }

            return response;
        }

        protected static DataResponse2 ExtractDataResponse2FromDataResponse2(DataContract.Data.DataResponse2 dataResponse, InterviewState state)
        {
            if (dataResponse == null)
            {
                throw new ArgumentNullException("dataResponse");
            }

            if (dataResponse.Result == null)
            {
                throw new ArgumentException("dataResponse.Result is null", "dataResponse.Result");
            }

            var response = new DataResponse2
            {
                InterviewState = state,
                Result = dataResponse.Result
            };

            // Same success gating as the method above, but the decision comes from
            // Result.IsSucceeded.
            if (dataResponse.Result.IsSucceeded)
            {
                response.DataFields = dataResponse.DataFields;
                response.Checks = dataResponse.Checks;
                response.CompressedData = dataResponse.CompressedData;
                response.InterviewState.RuleSessionId = dataResponse.DataState.RuleSessionId;
            }

            return response;
        }
    }
}
