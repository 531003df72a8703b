/*
 * Base for actions whose reply carries only a result and interview state, with a helper that
 * converts a data-service void response into that reply.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using VoidResponse = PritaNor.Blaise.Runtime.DataContract.DataEntry2.VoidResponse;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    /// <summary>
    /// Base class for all the void (i.e. state only) actions
    /// </summary>
    internal abstract class DoVoidResponseAction<T> : BaseDoAction<T, VoidResponse> where T : IBaseAction
    {
        internal DoVoidResponseAction(T action)
            : base(action)
        {
        }

        /// <summary>
        /// Throws on a null response or a null result. A succeeded result maps to Success and any
        /// other result to Warning, never to an error code, and the error message is passed through
        /// unchanged.
        /// </summary>
        protected static VoidResponse ExtractVoidResponsFromDataResponse(IVoidResponse voidResponse, InterviewState state)
        {
            if (voidResponse == null)
                throw new ArgumentNullException("voidResponse");

            var actionResult = voidResponse.GetResult();
            if (actionResult == null)
                throw new ArgumentException("SaveDataAction result response is null", "voidResponse");

            var result = new VoidResponse
            {
                InterviewState = state,
                Result = new ActionResult
                {
                    ErrorMessage = actionResult.ErrorMessage,
                    Result = actionResult.IsSucceeded ? ResultCode.Success : ResultCode.Warning,
                }
            };
            // When the data service returned its own state, its rule session ID and form ID
            // replace those on the returned state and are registered through SetFormID. Otherwise
            // the state passes through as given.
            if (voidResponse.DataState != null)
            {
                result.InterviewState.RuleSessionId = voidResponse.DataState.RuleSessionId;
                result.InterviewState.FormID = voidResponse.DataState.FormID;
                SetFormID(result.InterviewState.RuleSessionId,
                    result.InterviewState.FormID);
            }
            return result;
        }
    }
}
