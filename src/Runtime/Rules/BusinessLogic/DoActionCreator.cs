/*
 * Maps an incoming rules action to the handler object that executes it. The action's kind is first
 * normalized to ActionType2, then a switch picks the handler class. The handler is cast to the
 * requested response interface, and DisallowLocalServices and the credentials are copied onto it.
 * Create covers every supported kind and returns IDoAction<S>; the Create2 overloads return
 * IDoAction2<S> and accept only the kinds that fit their parameter type. In Create and in the
 * key-value and route overloads, a kind outside the switch, or a handler that does not implement
 * the interface for the given S, ends in NotSupportedException.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic
{
    public class DoActionCreator<S> where S : IRulesServiceResponse
    {
        /*
         * This function does something weird with the DataContract enums because the use of enums in the Action 
         * causes issues when deserializing on iOS (the enum types in the DC is different from the enum type in the interface on iOS.
         * The Android version - although the same - is not affected, but still locally - but still uses this function
        */
        internal static ActionType2 GetActionType(IBaseAction action)
        {
            if (action is IHasActionType2)
                return (action as IHasActionType2).ActionType;
            var type =
               (action is IKeyValueResponseAction) ?
               (action as IKeyValueResponseAction).ActionType :
               (action as BaseAction).ActionType;

            return (ActionType2)Enum.Parse(typeof(ActionType2), Enum.GetName(typeof(ActionType), type));
        }

        /// <summary>
        /// Each cast of the action with as yields null when the action lacks the handler's expected
        /// type, and the handler constructor then receives that null. The final cast with as
        /// IDoAction&lt;S&gt; yields null when the handler does not serve response type S.
        /// </summary>
        public static IDoAction<S> Create(IBaseAction action, bool disallowLocalServices, string username,
                                          string password)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            IDoAction<S> result = null;

            ActionType2 actionType = GetActionType(action);
            switch (actionType)
            {
                case ActionType2.NextFieldOnRoute:
                    result = new DoNextFieldOnRouteAction(action as INextFieldOnRouteAction) as IDoAction<S>;
                    break;

                case ActionType2.PreviousFieldOnRoute:
                    result = new DoPreviousFieldOnRouteAction(action as IPreviousFieldOnRouteAction) as IDoAction<S>;
                    break;

                case ActionType2.LastFieldOnRoute:
                    result = new DoLastFieldOnRouteAction(action as ILastFieldOnRouteAction) as IDoAction<S>;
                    break;

                case ActionType2.FirstFieldOnRoute:
                    result = new DoFirstFieldOnRouteAction(action as IFirstFieldOnRouteAction) as IDoAction<S>;
                    break;

                case ActionType2.GoToField:
                    result = new DoGoToFieldAction(action as IGoToFieldAction) as IDoAction<S>;
                    break;

                case ActionType2.SuppressSignal:
                    result = new DoSuppressSignalAction(action as ISuppressSignalAction) as IDoAction<S>;
                    break;

                case ActionType2.SelectRecord:
                    // This case and DeleteInstrumentSessions cast to concrete classes rather than
                    // interfaces, so only those classes or their subclasses get through as
                    // non-null.
                    result = new DoSelectRecordAction(action as SelectRecordAction) as IDoAction<S>;
                    break;

                case ActionType2.EndSession:
                    result = new DoEndSessionAction(action as IEndSessionAction) as IDoAction<S>;
                    break;

                case ActionType2.ValidateRecord:
                    result = new DoValidateRecordAction(action as IValidateRecordAction) as IDoAction<S>;
                    break;

                case ActionType2.GetPrimaryKeyValue:
                    result = new DoGetPrimaryKeyValueAction(action as IGetPrimaryKeyValueAction) as IDoAction<S>;
                    break;

                case ActionType2.StartSession:
                    result = new DoStartSessionAction(action as IStartSessionAction) as IDoAction<S>;
                    break;

                case ActionType2.CloseSession:
                    result = new DoCloseSessionAction(action as ICloseSessionAction) as IDoAction<S>;
                    break;

                case ActionType2.DeleteInstrumentSessions:
                    result = new DoDeleteInstrumentSessionsAction(action as DeleteInstrumentSessionsAction) as IDoAction<S>;
                    break;
                case ActionType2.GoToGroupStructureChild:
                    result = new DoGotoGroupChildAction(action as IGotoGroupChildAction) as IDoAction<S>;
                    break;
                case ActionType2.GotoBlockFieldChild:
                    result = new DoGotoBlockFieldChildAction(action as IGotoBlockFieldChildAction) as IDoAction<S>;
                    break;
                // Any ActionType2 value without a case lands here before any handler is created.
                default:
                    throw new NotSupportedException("NotSupported for this type: " + Enum.GetName(typeof(ActionType2), actionType));
            }

            // Reached when the kind was recognized but the handler does not implement IDoAction<S>
            // for this S, so the cast gave null.
            if (result == null)
            {
                throw new NotSupportedException("NotSupported for this actiontype " + Enum.GetName(typeof(ActionType2), actionType) + " and response S " + typeof(S).ToString());
            }

            // Copied only after the null check, so every returned handler carries the caller's
            // flag and credentials.
            result.DisallowLocalServices = disallowLocalServices;
            result.UserName = username;
            result.Password = password;

            return result;
        }
        #region DoAction2

        /// <summary>
        /// Always builds a validate-record handler. It sets DisallowLocalServices and the
        /// credentials, performs no null check and may return null when S does not fit.
        /// </summary>
        public static IDoAction2<S> Create2(IValidatedFieldsResponseAction action, bool disallowLocalServices, string username, string password)
        {
            return (new DoValidateRecordAction(action as IValidateRecordAction) { DisallowLocalServices = disallowLocalServices, UserName = username, Password = password }) as IDoAction2<S>;
        }

        /// <summary>
        /// Only GetPrimaryKeyValue and StartSession are accepted. With no default case, any other
        /// kind leaves result null and falls through to the NotSupportedException below.
        /// DisallowLocalServices is set in the object initializer before the cast, and the
        /// credentials only after the null check.
        /// </summary>
        public static IDoAction2<S> Create2(IKeyValueResponseAction action, bool disallowLocalServices, string username, string password)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            IDoAction2<S> result = null;

            ActionType2 actionType = GetActionType(action);
            switch (actionType)
            {
                case ActionType2.GetPrimaryKeyValue:
                    result = new DoGetPrimaryKeyValueAction(action as IGetPrimaryKeyValueAction) { DisallowLocalServices = disallowLocalServices } as IDoAction2<S>;
                    break;
                case ActionType2.StartSession:
                    result = new DoStartSessionAction(action as IStartSessionAction) { DisallowLocalServices = disallowLocalServices } as IDoAction2<S>;
                    break;
            }

            if (result == null)
            {
                throw new NotSupportedException("NotSupported for this actiontype " + Enum.GetName(typeof(ActionType2), actionType) + " and response S " + typeof(S).ToString());
            }

            result.UserName = username;
            result.Password = password;
            return result;
        }

        /// <summary>
        /// Accepts only route-navigation kinds; session, record and key-value kinds reach the
        /// default case and throw, so they must go through Create or another Create2 overload.
        /// </summary>
        public static IDoAction2<S> Create2(IRouteAction action, bool disallowLocalServices, string username, string password)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            IDoAction2<S> result = null;
            ActionType2 actionType = GetActionType(action);
            switch (actionType)
            {
                case ActionType2.NextFieldOnRoute:
                    result = new DoNextFieldOnRouteAction(action as INextFieldOnRouteAction) as IDoAction2<S>;
                    break;

                case ActionType2.PreviousFieldOnRoute:
                    result = new DoPreviousFieldOnRouteAction(action as IPreviousFieldOnRouteAction) as IDoAction2<S>;
                    break;

                case ActionType2.LastFieldOnRoute:
                    result = new DoLastFieldOnRouteAction(action as ILastFieldOnRouteAction) as IDoAction2<S>;
                    break;

                case ActionType2.FirstFieldOnRoute:
                    result = new DoFirstFieldOnRouteAction(action as IFirstFieldOnRouteAction) as IDoAction2<S>;
                    break;

                case ActionType2.GoToField:
                    result = new DoGoToFieldAction(action as IGoToFieldAction) as IDoAction2<S>;
                    break;

                case ActionType2.SuppressSignal:
                    result = new DoSuppressSignalAction(action as ISuppressSignalAction) as IDoAction2<S>;
                    break;
                case ActionType2.GoToGroupStructureChild:
                    result = new DoGotoGroupChildAction(action as IGotoGroupChildAction) as IDoAction2<S>;
                    break;
                case ActionType2.GotoBlockFieldChild:
                    result = new DoGotoBlockFieldChildAction(action as IGotoBlockFieldChildAction) as IDoAction2<S>;
                    break;
                default:
                    throw new NotSupportedException("NotSupported for this type: " + Enum.GetName(typeof(ActionType2), actionType));
            }

            if (result == null)
            {
                // Reached when a route kind matched but the handler does not implement
                // IDoAction2<S> for this S.
                throw new NotSupportedException("NotSupported for this actiontype " + Enum.GetName(typeof(ActionType2), actionType) + " and response S " + typeof(S).ToString());
            }

            // The flag and credentials are set here after construction, so a handler's constructor
            // does not see them.
            result.DisallowLocalServices = disallowLocalServices;
            result.UserName = username;
            result.Password = password;
            return result;
        }

        #endregion DoAction2
    }
}
