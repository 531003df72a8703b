/*
 * Base class for rule-action handlers. A subclass wraps one action, whose State is checked for
 * null at construction, and implements ExecuteAction. The protected and virtual helpers support
 * that work. TryCreateDataDataValidator builds a DataValidatorFacade set up from the action's
 * state, the credentials and DisallowLocalServices. FillUpdateRecord and FillKeyValue hand data to
 * a shared DoActionStaticImplementation. FillRouteResult copies a route result and the validator's
 * language, parallel and session id back into a response.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;
using FormStatus = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FormStatus;
using SessionMode = PritaNor.Blaise.Instrument.Settings.SessionMode;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    public abstract class DoAction<T, S> : IDoAction<S>, IHasDisalllowLocalservices, IHasUserNamePassword
        where T : IBaseAction
        where S : RulesServiceResponse
    {
        /// <summary>
        /// Assigned once by the constructor and never null afterwards, because the constructor
        /// rejects a null action.
        /// </summary>
        private T _action = default(T);

        /// <summary>
        /// This is a static field of a generic class, so each closed DoAction&lt;T, S&gt; type
        /// holds its own instance.
        /// </summary>
        private static DoActionStaticImplementation _implementation;

        public abstract S ExecuteAction();

        public bool DisallowLocalServices { get; set; }

        public string UserName {get; set;}

        public string Password { get; set; }

        /// <summary>
        /// Both checks let every member use Action.State without a null test. Members still cast
        /// State to BaseState, so a state of another type makes them throw InvalidCastException.
        /// </summary>
        internal DoAction(T action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (action.State == null)
            {
                throw new ArgumentException("The state for the action cannot be null");
            }

            _action = action;
        }

        protected T Action
        {
            get
            {
                return _action;
            }
        }

        #region Static stuff

        /// <summary>
        /// Created on first read when nothing has been assigned. Assigning a value replaces the
        /// instance used by every static Fill helper of this closed type, and assigning null makes
        /// the next read create a fresh default.
        /// </summary>
        internal static DoActionStaticImplementation BaseImplementation
        {
            get
            {
                if (_implementation == null)
                {
                    _implementation = new DoActionStaticImplementation();
                }

                return _implementation;
            }
            set
            {
                _implementation = value;
            }
        }

        /// <summary>
        /// Only REngine_NoError counts as success; every other code is treated as failure.
        /// </summary>
        internal static bool IsSucceeded(int code)
        {
            return code == (int)PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.REngine_NoError;
        }

        #endregion

        /// <summary>
        /// A null or empty parallel name counts as the system parallel, and so does "PRIMARY" in
        /// any letter case. For example, "primary" gives true and "Parallel2" gives false.
        /// </summary>
        protected bool IsSystemParallel
        {
            get
            {
                if (string.IsNullOrEmpty(((BaseState)Action.State).ParallelName))
                {
                    return true;
                }
                else
                {
                    return "PRIMARY".Equals(((BaseState)Action.State).ParallelName, StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Helper function to create a datavalidator.
        /// </summary>
        /// <param name="result">The created route engine.</param>
        /// <param name="errorMessage">The errormessage if something went wrong.</param>
        /// <param name="getDatamodel">Must the datamodel be read?</param>
        /// <returns>0 for success, != 0 otherwise.</returns>
        public virtual int TryCreateDataDataValidator(out IRouteEngine result, out string errorMessage, bool getDatamodel = true, bool requireRecord = true, bool setParallel = true)
        {
            errorMessage = null;

            DataValidatorFacade dataValidator = new DataValidatorFacade();
            dataValidator.DisallowLocalServices = DisallowLocalServices;

            dataValidator.UserName = UserName;
            dataValidator.Password = Password;

            string sessionID = Action.State.RuleSessionId;
            // Stays false, and is passed as false to TrySetInstrumentId, unless the action
            // implements IHasAllowFinishedSession.
            bool allowFinishedSession = false;
            var hasAllowFinishedSession = Action as IHasAllowFinishedSession;
            if (hasAllowFinishedSession != null)
            {
                allowFinishedSession = hasAllowFinishedSession.AllowFinishedSession;

            }

            dataValidator.SetServerPark(((BaseState)Action.State).ServerPark);
            // Converts between the contract and settings SessionMode enums by member name, so
            // Enum.Parse throws if the contract value has no member of the same name in the
            // settings enum.
            dataValidator.SessionMode = (SessionMode)Enum.Parse(typeof(SessionMode), Enum.GetName(typeof(DataContract.Common.State.SessionMode), Action.State.SessionMode));
            dataValidator.SessionID = sessionID;
            dataValidator.DataEntrySettingsName = Action.State.DataEntrySettingsName;

            // ActiveMode is assigned only when the action implements IHasActiveMode; otherwise the
            // validator keeps its own value.
            var hasActiveMode = Action as IHasActiveMode;
            if (hasActiveMode != null)
            {
                dataValidator.ActiveMode = hasActiveMode.ActiveMode;
            }
            // Server park, session mode, session id, settings name and active mode are assigned
            // before this call, while language and parallel are assigned only after it succeeds.
            // On failure the status code is returned with a null result and the error message
            // filled by this call.
            int status = dataValidator.TrySetInstrumentId(((BaseState)Action.State).InstrumentId.ToString(), out errorMessage, getDatamodel, requireRecord, allowFinishedSession);
            if (status != (int)ResultCode.REngine_NoError)
            {
                result = null;
                return status;
            }
            // Language and parallel are applied only when the datamodel is requested, and parallel
            // only when setParallel is also true. A null name in the state leaves the validator's
            // value untouched.
            if (getDatamodel)
            {
                if (((BaseState)Action.State).LanguageName != null) dataValidator.LanguageName = ((BaseState)Action.State).LanguageName;
                if (setParallel)
                {
                    if (((BaseState)Action.State).ParallelName != null) dataValidator.ParallelName = ((BaseState)Action.State).ParallelName;
                }
            }

            dataValidator.IsCati = ((BaseState)Action.State).IsCati;
            dataValidator.IsCawi = ((BaseState)Action.State).IsCawi;

            result = dataValidator;
            return (int)ResultCode.REngine_NoError;
        }

        /// <summary>
        /// The overloads differ only in target and defaults: the first two pass FormStatus.Unknown,
        /// and the second also passes null compressed data. Each goes through BaseImplementation,
        /// so an assigned replacement handles all of them.
        /// </summary>
        protected static void FillUpdateRecord(IUpdateRecord targetRecord, IEnumerable<FieldData> fields, IEnumerable<string> suppressedChecks, IEnumerable<UntypedFieldData> rawFields)
        {
            BaseImplementation.FillUpdateRecord(targetRecord, fields, suppressedChecks, rawFields, FormStatus.Unknown);
        }

        protected static void FillUpdateRecord(IRouteEngine dataValidator, FieldDataExCollection fields, IEnumerable<string> suppressedChecks, IEnumerable<UntypedFieldData> rawFields)
        {
            BaseImplementation.FillUpdateRecord(dataValidator, fields, suppressedChecks, rawFields, FormStatus.Unknown, null);
        }

        protected static void FillUpdateRecord(IRouteEngine dataValidator, FieldDataExCollection fields, IEnumerable<string> suppressedChecks, IEnumerable<UntypedFieldData> rawFields, FormStatus formStatus, byte[] compressedData)
        {
            BaseImplementation.FillUpdateRecord(dataValidator, fields, suppressedChecks, rawFields, formStatus, compressedData);
        }

        protected static void FillKeyValue(IRouteEngine dataValidator, IKeyValueResponse response, bool getSession = true)
        {
            BaseImplementation.FillKeyValue(dataValidator, response, getSession);
        }

        /// <summary>
        /// The result's language wins; otherwise the state keeps its own, and if it has none the
        /// validator's is used. For example, a null result language, a null state language and
        /// validator "ENG" give "ENG". Parallel comes from the validator only when the state has
        /// none, the session id is always overwritten with the validator's, and the result is
        /// marked REngine_NoError.
        /// </summary>
        public virtual void FillRouteResult(IFieldNameResponse response, IRouteEngine dataValidator, IRouteResult result)
        {
            response.FieldName = result.FieldName;

            response.RulesState = Action.State;

            if (result.LanguageName != null)
                ((BaseState)response.RulesState).LanguageName = result.LanguageName;
            else if (((BaseState)response.RulesState).LanguageName == null)
                ((BaseState)response.RulesState).LanguageName = dataValidator.LanguageName;
            if (((BaseState)response.RulesState).ParallelName == null)
                ((BaseState)response.RulesState).ParallelName = dataValidator.ParallelName;
            response.RulesState.RuleSessionId = dataValidator.SessionID;
            response.GetResult().SetResult(ResultCode.REngine_NoError);
        }
    }
}
