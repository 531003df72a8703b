/*
 * Closes an interview session and reports the outcome as a VoidResponse. Depending on the
 * data-entry settings and the end reason, it first saves the data. On expiry it also tells the
 * CATI service that the survey is complete and raises a case-completed event. It then drops the
 * cached session state and asks the rules service to either close or end the session. After that
 * it raises an end-session event and releases any data lock the save did not already release. The
 * primary key is read before the cached session state is removed, because the end-session event
 * still needs it afterwards.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using System;

    using PritaNor.Blaise.Instrument.Settings;
    using PritaNor.Blaise.Runtime.Cati.ClientProxy;
    using PritaNor.Blaise.Runtime.Cati.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
    using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
    using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;
    using CatiEndReason = PritaNor.Blaise.Runtime.DataContract.Cati.Enums.EndReason;
    using ICloseSessionAction = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ICloseSessionAction;
    using CloseSessionAction2 = PritaNor.Blaise.Runtime.DataContract.Rules.Actions.CloseSessionAction2;

    /// <summary>
    /// The do close session action class.
    /// </summary>
    internal class DoCloseSessionAction : DoVoidResponseAction<ICloseSessionAction>
    {
        #region Fields
        /// <summary>
        /// The _keep in cache.
        /// </summary>
        private bool _keepInCache;

        /// <summary>
        /// The _end reason
        /// </summary>
        private EndReason _endReason = EndReason.Expired;
        #endregion
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DoCloseSessionAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <param name="keepInCache">
        /// the keep in cache.
        /// </param>
        /// <param name="endReason">
        /// The end reason.
        /// </param>
        internal DoCloseSessionAction(ICloseSessionAction action, bool useDirectAccess, bool runsInClient, bool keepInCache = false, EndReason endReason = EndReason.Expired)
            : base(action)
        {
            // The keep-in-cache flag is only passed on to the rules close action. The end reason
            // selects which save and delete settings apply, and with the default of Expired the
            // CATI notification branch also runs.
            this._keepInCache = keepInCache;
            this._endReason = endReason;
            this.UseDirectAccess = useDirectAccess;
            this.RunsInClient = runsInClient;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>
        /// The contracts response.
        /// </returns>
        public override VoidResponse ExecuteAction()
        {
            // get pk so we can pass it in the sessionended event
            string primaryKeyValue = SessionStateCache.Instance.GetPrimaryKeyValue(Action.State.RuleSessionId);
            // get datasettings
            DataEntrySettings dataEntrySettings = GetDataEntrySettings(Action.State);
            // save data on error?
            bool failedToSaveData = false;

            // This is null when the incoming action carries no lock ID, and in that case no lock
            // is passed to the save and no unlock happens at the end.
            IHasLockID hasLockIDIntf = Action as IHasLockID;
            // This is set to true only when a save that was given a lock ID succeeds; while it is
            // true, the EndLockSession call near the end is skipped.
            bool failedToUnlockData = false;

            // See if the data should be saved
            if (dataEntrySettings != null)
            {
                // see if the data should be saved
                if ((dataEntrySettings.SaveOnTimeout && this._endReason == EndReason.Expired) ||
                    (dataEntrySettings.SaveOnQuit && this._endReason == EndReason.Quit)
                    )
                {
                    // save data before ending
                    SaveDataAction2 saveDataAction = new SaveDataAction2()
                    {
                        State = Action.State,
                        DataFormat = DataContract.Common.BaseEngine.DataFormat.Blaise
                    };

                    // A lock ID that is null or empty is not passed on, so the save then runs
                    // without a lock.
                    if ((hasLockIDIntf != null) && (!string.IsNullOrEmpty(hasLockIDIntf.LockID)))
                    {
                        // pass lockid obtained from closesession to savedatalock
                        saveDataAction.LockID = hasLockIDIntf.LockID;
                        // KeepLocked is false, so the save is asked to give up the lock rather
                        // than hold it for further edits.
                        saveDataAction.KeepLocked = false;
                    }

                    // save data
                    try
                    {
                        // The end reason is passed by its enum name, for example "Expired" or
                        // "Quit".
                        var result = new DoSaveDataAction(saveDataAction, UseDirectAccess, Enum.GetName(typeof(EndReason), _endReason)).ExecuteAction();
                        if (result.Result.IsSucceeded == false)
                        {
                            // A failed save, whether it reports failure here or throws below, does
                            // not stop the close. It only rules out the session-deleting action
                            // chosen further down.
                            failedToSaveData = true;
                        }
                        else
                        {
                            // saving went correctly, see if the lock was released by the save
                            if (!string.IsNullOrEmpty(saveDataAction.LockID))
                            {
                                // the lock has been released while saving
                                failedToUnlockData = true;
                            }
                        }
                    }
                    catch
                    {
                        // The exception is swallowed and treated the same as a failed save result.
                        failedToSaveData = true;
                    }
                }
            }

            // get session state
            SessionState sessionstate = SessionStateCache.Instance.GetSessionState(Action.State.RuleSessionId);
            // Only an expired session notifies CATI and raises a case-completed event; a quit or
            // any other reason skips this whole block.
            if (this._endReason == EndReason.Expired)
            {
                // Both steps need server-side session variables, so they are skipped when running
                // in the client or when no session state or variables are cached.
                if (!RunsInClient && sessionstate != null && sessionstate.ServerVariables != null)
                {
                    // Any exception from creating the proxy or sending the action is ignored, so
                    // the session is closed whether or not CATI is reachable.
                    try
                    {
                        CatiServerVersion catiServerVersion;
                        // The reported server version decides which contract version of the
                        // survey-completed message is sent.
                        ICatiDataService proxy = this.CreateCatiProxy(out catiServerVersion);

                        if (proxy != null)
                        {
                            // Any version other than the three cases below sends nothing.
                            switch (catiServerVersion)
                            {
                                case CatiServerVersion.June2016:
                                    {
                                        // The action is built from the session's server variables
                                        // and the instrument ID with the CATI end reason Expired;
                                        // a null result means nothing is sent.
                                        SurveyCompletedAction201606 catiAction =
                                            PageResponseDoActions.DoPageResponseAction<IGoToNextPageAction>.GetCatiSurveyCompletedAction201606(
                                            sessionstate.ServerVariables,
                                            Action.State.InstrumentId,
                                            CatiEndReason.Expired);
                                        if (catiAction != null)
                                        {
                                            // The June 2016 call goes straight to the proxy, while
                                            // the older versions cast the proxy to their own
                                            // service interfaces.
                                            proxy.GetActionResponse201606(catiAction);
                                        }
                                    }
                                    break;

                                case CatiServerVersion.March2016:
                                    {
                                        SurveyCompletedAction201603 catiAction =
                                            PageResponseDoActions.DoPageResponseAction<IGoToNextPageAction>.GetCatiSurveyCompletedAction201603(
                                            sessionstate.ServerVariables,
                                            Action.State.InstrumentId,
                                            CatiEndReason.Expired);
                                        if (catiAction != null)
                                        {
                                            ((ICatiDataService201603)proxy).GetActionResponse201603(catiAction);
                                        }
                                    }
                                    break;

                                case CatiServerVersion.Unknown:
                                    {
                                        SurveyCompletedAction catiAction =
                                            PageResponseDoActions.DoPageResponseAction<IGoToNextPageAction>.GetCatiSurveyCompletedAction(
                                            sessionstate.ServerVariables,
                                            Action.State.InstrumentId,
                                            CatiEndReason.Expired);
                                        if (catiAction != null)
                                        {
                                            ((ICatiDataService2015)proxy).GetActionResponse(catiAction);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignore, it probably means that there is no cati instance available yet
                    }

                    // send server event
                    if (sessionstate != null && !RunsInClient && EventsHelper.CanNotifyEvents(Action.State.ServerPark))
                    {
                        // Instrument ID, interviewer name and primary key come from the CATI
                        // server variables rather than from the action itself.
                        EventsHelper.NotifyEvent(EventsHelper.CreateEvent(
                                                    CatiEventKind.CaseCompleted,
                                                    sessionstate.ServerVariables.GetString("Cati.MainInstrumentId"),
                                                    Action.State,
                                                    sessionstate.ServerVariables.GetString("Cati.InterviewerName"),
                                                    sessionstate.ServerVariables.GetString("Cati.PrimaryKeyValue")) as CaseCompletedCatiEvent,
                                                 Action.State.ServerPark,
                                                 false);
                    }
                }
            }

            // remove session from cache
            SessionStateCache.Instance.RemoveSessionState(Action.State.RuleSessionId);

            // fill response to the real stuff that is to let when closing a session
            VoidResponse response = new VoidResponse();
            // The action's state is echoed back, and the preset Success result is replaced below
            // by whatever the rules service returns.
            response.InterviewState = Action.State;
            response.Result = new DataContract.Common.ActionResult.ActionResult() { Result = DataContract.Common.ActionResult.ResultCode.Success };

            DataContract.Rules.Actions.VoidResponseAction2 closeSessionAction;
            // The deleting EndSessionAction2 is chosen only when settings exist, no save failed,
            // and the delete setting for this end reason (timeout or quit) is on. Every other case
            // falls back to a plain close.
            if (!failedToSaveData && dataEntrySettings != null)
            {
                if ((dataEntrySettings.DeleteSessionOnTimeout && _endReason == EndReason.Expired) ||
                    (dataEntrySettings.DeleteSessionOnQuit && _endReason == EndReason.Quit))
                {
                    closeSessionAction = new EndSessionAction2();
                }
                else
                {
                    closeSessionAction = new CloseSessionAction2();
                }
            }
            else
            {
                closeSessionAction = new CloseSessionAction2();
            }
            // The rules service receives a rules-side state built from the interview state, and
            // not the interview state itself.
            closeSessionAction.State = CreateRulesState(Action.State);

            // after the save, close the session, and save to disk if needed (or to gr-server)
            closeSessionAction.KeepInCache = this._keepInCache;

            // A null response or a null result throws at this point, so the end-session event and
            // the unlock below do not happen.
            var routeResult = CreateRulesProxy().ExecuteAction2(closeSessionAction);
            if (routeResult == null)
            {
                throw new Exception("RouteAction response is null");
            }
            if (routeResult.Result == null)
            {
                throw new Exception("RouteAction result response is null");
            }
            // From here on the response carries the rules service's result instead of the preset
            // Success.
            response.Result = routeResult.Result;

            // The end-session event is raised only on the server and only when events can be sent
            // for this server park.
            if (!RunsInClient && EventsHelper.CanNotifyEvents(Action.State.ServerPark))
            {
                EndSessionEvent endSessionEvent = EventsHelper.CreateEvent(DataEntryEventKind.EndSession, Action.State) as EndSessionEvent;
                // The key was read before the session state was removed from the cache; an empty
                // key leaves the event's own value in place.
                if (!String.IsNullOrEmpty(primaryKeyValue))
                {
                    endSessionEvent.PrimaryKeyValue = primaryKeyValue;
                }

                // The event records the end reason, such as Expired or Quit, that was passed to
                // the constructor.
                endSessionEvent.Reason = _endReason;
                EventsHelper.NotifyEvent(endSessionEvent, Action.State.ServerPark, true);
            }

            // This runs when a lock ID was supplied and the save did not already release it. That
            // covers three cases: no save was configured, the save failed, or the save was
            // skipped.
            if (!failedToUnlockData && hasLockIDIntf != null && !string.IsNullOrEmpty(hasLockIDIntf.LockID))
            {
                // close data unlock if there was a lock and not released yet
                DataContract.Data.VoidResponse dataUnlockResponse = EndLockSession(hasLockIDIntf.LockID);
                // When an unlock happens, the returned result reflects the unlock and no longer
                // the rules close.
                response.Result = dataUnlockResponse.Result;
            }

            // The InterviewState returned is always the incoming state, whichever branch ran.
            return response;
        }
        #endregion
    }
}
