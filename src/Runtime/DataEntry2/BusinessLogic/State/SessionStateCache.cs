using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions;
using PritaNor.Blaise.Runtime.Cati.ClientProxy;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using System.Diagnostics;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions;
using ProxyManager = PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.ProxyManager;
using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;
using VoidResponseAction2 = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.VoidResponseAction2;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State
{
    /// <summary>
    /// Cache of session state keyed on a session ID.
    /// </summary>
    internal class SessionStateCache
    {
        /// <summary>
        /// Static instance of the session state cache.
        /// </summary>
        private static SessionStateCache _instance = new SessionStateCache();

        /// <summary>
        /// Gets the session state cache instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static SessionStateCache Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionStateCache"/> class.
        /// </summary>
        private SessionStateCache()
        {
            PritaNor.Blaise.Runtime.RouteEngineFacade.SessionStateCacheProvider.SessionStateCache.OnSessionIsExpired += SessionStateCache_OnSessionIsExpired;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SessionStateCache"/> class.
        /// </summary>
        ~SessionStateCache()
        {
            PritaNor.Blaise.Runtime.RouteEngineFacade.SessionStateCacheProvider.SessionStateCache.OnSessionIsExpired -= SessionStateCache_OnSessionIsExpired;
        }

        /// <summary>
        /// Sessions the state cache_ on session is expired.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PritaNor.Blaise.Runtime.RouteEngineFacade.SessionExpiredEventArgs"/> instance containing the event data.</param>
        private void SessionStateCache_OnSessionIsExpired(object sender, PritaNor.Blaise.Runtime.RouteEngineFacade.SessionExpiredEventArgs e)
        {
            // get the session state.
            SessionState state = e.UserState as SessionState;

            // handle delayed save.
            if (e.CompressedData != null)
            {
                List<FieldData> key = null;

                if (e.KeyValues != null)
                {
                    key = DataContractConvert.ToFieldDataList(e.KeyValues);
                }

                SaveDataAction2 saveDataAction = new SaveDataAction2()
                {
                    DataFormat = DataFormat.Internal,
                    State = new InterviewState()
                    {
                        InstrumentId = Guid.Parse(e.InstrumentID),
                        ServerPark = e.ServerPark,
                    }
                };

                if (state != null)
                {
                    ((VoidResponseLockAction)saveDataAction).LockID = state.LockID;
                    ((VoidResponseAction2)saveDataAction).State.FormID = state.FormID;
                }

                try
                {
                    InterviewResponse response = (InterviewResponse)new DoSaveDataAction(saveDataAction, EventsHelper.RunsInClient, "Expired", e.CompressedData, key, e.ActiveMode).ExecuteAction();

                    if (!response.Result.IsSucceeded)
                    {
                        e.SaveFailed = true;
                    }
                }
#if DEBUG
                catch (Exception ex)
                {
                    Debug.Print(ex.ToString());
#else
                catch
                {
#endif
                    e.SaveFailed = true;
                }
            }

            // call CATI.
            if (state != null && state.ServerVariables != null)
            {
                try
                {
                    CatiServerVersion version;
                    ICatiDataService catiProxy = ProxyManager.CreateCatiProxy(e.ServerPark, EventsHelper.RunsInClient, out version);

                    if (catiProxy != null)
                    {
                        switch (version)
                        {
                            case CatiServerVersion.June2016:
                                SurveyCompletedAction201606 surveyCompletedAction201606 = DoPageResponseAction<IGoToNextPageAction>.GetCatiSurveyCompletedAction201606(state.ServerVariables, new Guid(e.InstrumentID), EndReason.Expired, null);
                                if (surveyCompletedAction201606 != null)
                                {
                                    catiProxy.GetActionResponse201606(surveyCompletedAction201606);
                                }

                                break;
                            case CatiServerVersion.March2016:
                                SurveyCompletedAction201603 surveyCompletedAction201603 = DoPageResponseAction<IGoToNextPageAction>.GetCatiSurveyCompletedAction201603(state.ServerVariables, new Guid(e.InstrumentID), EndReason.Expired, null);
                                if (surveyCompletedAction201603 != null)
                                {
                                    ((ICatiDataService201603)catiProxy).GetActionResponse201603(surveyCompletedAction201603);
                                }

                                break;
                            case CatiServerVersion.Unknown:
                                SurveyCompletedAction surveyCompletedAction = DoPageResponseAction<IGoToNextPageAction>.GetCatiSurveyCompletedAction(state.ServerVariables, new Guid(e.InstrumentID), EndReason.Expired, null);
                                if (surveyCompletedAction != null)
                                {
                                    ((ICatiDataService2015)catiProxy).GetActionResponse(surveyCompletedAction);
                                }

                                break;
                            default:
                                break;
                        }
                    }
                }
#if DEBUG
                catch (Exception ex)
                {
                    Debug.Print(ex.ToString());
#else
                catch
                {
#endif
                }
            }

            // publish event.
            if (EventsHelper.CanNotifyEvents(e.ServerPark))
            {
                try
                {
                    ServerEvents.EndSessionEvent endSessionEvent = new ServerEvents.EndSessionEvent()
                    {
                        InstrumentId = Guid.Parse(e.InstrumentID),
                        SessionId = Guid.Parse(e.SessionId),
                        Reason = e.IsEvicted ? ServerEvents.EndReason.Evicted : ServerEvents.EndReason.Expired,
                        PrimaryKeyValue = e.PrimaryKeyValue
                    };

                    EventsHelper.NotifyEvent(endSessionEvent, e.ServerPark, true);
                }
#if DEBUG
                catch (Exception ex)
                {
                    Debug.Print(ex.ToString());
#else
                catch
                {
#endif
                }
            }
        }

        /// <summary>
        /// Gets the session state for a session ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns></returns>
        public SessionState GetSessionState(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return null;
            }

            return PritaNor.Blaise.Runtime.RouteEngineFacade.SessionStateCacheProvider.SessionStateCache.GetUserState(sessionId) as SessionState;
        }

        /// <summary>
        /// Gets the primary key value for a session ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns></returns>
        public string GetPrimaryKeyValue(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return string.Empty;
            }

            return PritaNor.Blaise.Runtime.RouteEngineFacade.SessionStateCacheProvider.SessionStateCache.GetPrimaryKeyValue(sessionId);
        }

        /// <summary>
        /// Removes the session state.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        public void RemoveSessionState(string sessionId)
        {
            if (!string.IsNullOrEmpty(sessionId))
            {
                PritaNor.Blaise.Runtime.RouteEngineFacade.SessionStateCacheProvider.SessionStateCache.SetUserState(sessionId, null);
            }
        }

        /// <summary>
        /// Adds the session state.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns></returns>
        private SessionState AddSessionState(string sessionId)
        {
            SessionState state = new SessionState();
            PritaNor.Blaise.Runtime.RouteEngineFacade.SessionStateCacheProvider.SessionStateCache.SetUserState(sessionId, state);
            return state;
        }

        /// <summary>
        /// Sets the name of the active field.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="parallelName">Name of the parallel.</param>
        /// <param name="fieldName">Name of the field.</param>
        public void SetActiveFieldName(string sessionId, string parallelName, string fieldName)
        {
            SessionState state = GetSessionState(sessionId);
            if (state == null)
            {
                state = AddSessionState(sessionId);
            }

            state.SetActiveFieldName(parallelName, fieldName);
        }

        /// <summary>
        /// Gets the name of the active field.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="parallelName">Name of the parallel.</param>
        /// <returns></returns>
        public string GetActiveFieldName(string sessionId, string parallelName)
        {
            SessionState state = GetSessionState(sessionId);
            if (state != null)
            {
                return state.GetActiveFieldName(parallelName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the server variables for a session ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns></returns>
        public ServerVariables GetServerVariables(string sessionId)
        {
            SessionState state = GetSessionState(sessionId);
            if (state != null)
            {
                return state.ServerVariables;
            }

            return null;
        }

        /// <summary>
        /// Sets the server variables for a session ID.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="variables">The variables.</param>
        public void SetServerVariables(string sessionId, ServerVariables variables)
        {
            SessionState state = GetSessionState(sessionId);
            if (state == null)
            {
                state = AddSessionState(sessionId);
            }

            state.ServerVariables = variables;
        }

        /// <summary>
        /// Moves the server variables from one session ID to another.
        /// </summary>
        /// <param name="oldSessionId">The old session ID.</param>
        /// <param name="newSessionId">The new session ID.</param>
        public void MoveServerVariables(string oldSessionId, string newSessionId)
        {
            ServerVariables variables = GetServerVariables(oldSessionId);
            if (variables != null)
            {
                SetServerVariables(newSessionId, variables);
                RemoveSessionState(oldSessionId);
            }
        }

        /// <summary>
        /// Gets the FormID of the session.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns></returns>
        public int? GetFormID(string sessionId)
        {
            SessionState state = GetSessionState(sessionId);

            if (state != null)
            {
                return state.FormID;
            }

            return null;
        }

        /// <summary>
        /// Sets the FormID of the session.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="value">The value.</param>
        public void SetFormID(string sessionId, int value)
        {
            SessionState state = GetSessionState(sessionId);
            if (state == null)
            {
                state = AddSessionState(sessionId);
            }
            state.SetFormID(value);
        }

       /// <summary>
        /// Sets the lock ID of the session.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="value">The value.</param>
        public void SetLockID(string sessionId, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                SessionState state = GetSessionState(sessionId);
                if (state == null)
                {
                    state = AddSessionState(sessionId);
                }

                state.LockID = value;
            }
        }

        /// <summary>
        /// Gets the lock ID of the session.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        public string GetLockID(string sessionId)
        {
            SessionState state = GetSessionState(sessionId);

            if (state != null)
            {
                return state.LockID;
            }

            return null;
        }

        /// <summary>
        /// Gets the session timeout value.
        /// </summary>
        /// <value>The session timeout.</value>
        public static int SessionTimeout
        {
            get
            {
                return SessionStateCacheProvider.SessionStateCache.GetSessionTimeOut();
            }
        }
    }
}
