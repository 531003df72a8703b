/*
 * Starts a rules session for the action's key values and returns the session's state in a
 * key-value response. The parameterless ExecuteAction creates a response and delegates to the
 * interface overload. The flow is: create the engine, load any raw fields, then call StartSession.
 * If that succeeds, key values are filled in, and when overwriting is requested the raw fields are
 * reapplied and the rules are run. At the end, under the lock, the session id, parallel name,
 * language, session mode and active mode are copied into RulesState and Ok is set.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using PritaNor.Blaise.Runtime.RulesEngine;

using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoStartSessionAction : DoAction<IStartSessionAction, KeyValueResponse>, IDoAction2<IKeyValueResponse>,IHasDisalllowLocalservices, IHasUserNamePassword
	{
	    internal DoStartSessionAction(IStartSessionAction action) : base(action)
	    {
		}

        #region IDoAction Members

        public override KeyValueResponse ExecuteAction()
        {
            var response = new KeyValueResponse() { Result = new ActionResult() };

            ExecuteAction(response);

            return response;
        }

        public void ExecuteAction(IKeyValueResponse response)
        {
            IRouteEngine dataValidator;
            string errorMessage;

            //NOTE: we do NOT put raw fields into the standard update record for parallel mode!
            bool includeRawFieldsData = !(IsSystemParallel || Action.RawFields == null && Action.KeyValues == null);

			// includeRawFieldsData is false on a parallel system or when both RawFields and
			// KeyValues are null; otherwise it is true. For example, a non-parallel system with
			// KeyValues set and no RawFields gives true. Its negation is the last argument here.
			int resultCode = TryCreateDataDataValidator(out dataValidator, out errorMessage, true, true, !includeRawFieldsData);

            if (IsSucceeded(resultCode))
            {
                if (Action.RawFields != null)
                {
                    // Raw fields, when present, go into the update record before StartSession is
                    // called.
                    FillUpdateRecord(dataValidator.UpdateRecord, null, null, Action.RawFields);
                }

                // RulesState must be set before the final block writes the session values into it.
                response.RulesState = Action.State;

                IHasTryObtainSession hasTryObtainSession;

	            // When StartSession returns false, key values are not filled and no overwrite
	            // happens. The final block still runs and reports Ok.
	            if (dataValidator.StartSession(Action.KeyValues))
	            {
					hasTryObtainSession = Action as IHasTryObtainSession;

					// An action without IHasTryObtainSession is treated as if TryObtainSession
					// were true.
					FillKeyValue(dataValidator, response, hasTryObtainSession == null || hasTryObtainSession.TryObtainSession);

					// All three conditions must hold: overwrite is requested, the response reports
					// that session data was obtained, and raw fields were sent. The raw fields are
					// then written over that data and the rules are run.
					if (Action.GetOverWriteSessiondata() && (response.SessionDataObtained) && (Action.RawFields != null))
					{
						lock (dataValidator.LockObject)
						{
							FillUpdateRecord(dataValidator.UpdateRecord, null, null, Action.RawFields);
							(dataValidator as DataValidatorFacade).ExecuteRulesIfNeeded();
						}
					}
				}

                lock (dataValidator.LockObject)
                {
                    // The action's parallel name is applied only when the raw fields data was
                    // included. Otherwise the engine keeps its own parallel, which is then
                    // reported back.
                    if (includeRawFieldsData)
                    {
                        //DataValidator uses the parallel scope now.. and  responses... so we need to sync
                        dataValidator.ParallelName = Action.State.ParallelName;
					}

                    // These values are read after the parallel name may have been changed, so the
                    // response reflects the name actually applied.
                    response.RulesState.RuleSessionId = dataValidator.SessionID;
					response.RulesState.ParallelName = dataValidator.ParallelName;
					// The session mode that follows is converted by member name from
					// Instrument.Settings.SessionMode to the rules SessionMode. If the engine's
					// value has no matching name in the rules enum, Enum.Parse throws.
					response.RulesState.LanguageName = dataValidator.LanguageName;

                    // convert back to rules type
                    response.RulesState.SessionMode =
                        (SessionMode)Enum.Parse(typeof(SessionMode),
                                     Enum.GetName(typeof(Instrument.Settings.SessionMode), dataValidator.SessionMode));

                    DoGetPrimaryKeyValueAction.SetActiveMode(response, dataValidator);

                    response.GetResult().SetResult(ResultCode.Ok);
                }
            }
            else
            {
                response.GetResult().SetResult(resultCode);
                response.GetResult().ErrorMessage = errorMessage;
            }
        }
        #endregion
    }
}
