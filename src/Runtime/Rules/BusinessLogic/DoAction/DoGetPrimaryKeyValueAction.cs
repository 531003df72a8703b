/*
 * Looks up the primary key value of the current record through the route engine and returns it in
 * a key-value response, together with the rules state, the active mode and the rules session id.
 * The parameterless ExecuteAction creates a response with an empty ActionResult and hands it to
 * the IKeyValueResponse overload, so both entry points run the same path. The action's fields are
 * loaded and every value is read back while the engine's LockObject is held. If the engine cannot
 * be created, the response carries only the failing result code and the error message.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.Values;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoGetPrimaryKeyValueAction : DoAction<IGetPrimaryKeyValueAction, KeyValueResponse>, IDoAction2<IKeyValueResponse>,IHasDisalllowLocalservices, IHasUserNamePassword
	{
	    internal DoGetPrimaryKeyValueAction(IGetPrimaryKeyValueAction action) : base(action)
	    {
		}

        #region IDoAction Members

        public override KeyValueResponse ExecuteAction()
        {
            var result = new KeyValueResponse { Result = new ActionResult() };

            ExecuteAction(result);

            return result;
        }

        /// <summary>
        /// Shared with DoStartSessionAction. It writes the engine's ActiveMode only when the
        /// response implements IHasActiveMode; any other response is left unchanged.
        /// </summary>
        internal static void SetActiveMode(IRulesServiceResponse response, IRouteEngine dataValidator)
        {
            var haasActiveMode = response as IHasActiveMode;
            if (haasActiveMode != null)
            {
                haasActiveMode.ActiveMode = dataValidator.ActiveMode;
            }
        }

        public void ExecuteAction(IKeyValueResponse response)
	    {
	        IRouteEngine dataValidator;
	        string errorMessage;

            int resultCode = TryCreateDataDataValidator(out dataValidator, out errorMessage);

            if (IsSucceeded(resultCode))
            {
                lock(dataValidator.LockObject)
                {
                    FillUpdateRecord(dataValidator.UpdateRecord, Action.Fields, null, null);

                    // RulesState has to be assigned here, before the session id is written into it
                    // further down.
                    response.RulesState = Action.State;
                    // DoStartSessionAction derives this flag from TryObtainSession; here it is
                    // always true.
                    FillKeyValue(dataValidator, response, true);
                    SetActiveMode(response, dataValidator);

                    // update the ruleSessionId in the RulesState, make sure it always can be used to restore a Rules.Session
                    response.RulesState.RuleSessionId = dataValidator.SessionID;

                    // Ok is set last, after the key value, active mode and session id are all in
                    // place.
                    response.GetResult().SetResult(ResultCode.Ok);
                }
            }
            else
            {
                // Failure path: nothing is read from the engine; only the code and the message are
                // returned.
                response.GetResult().SetResult(resultCode);
                response.GetResult().ErrorMessage = errorMessage;
            }
        }
        #endregion


	}
}
