/*
 * Handles data-entry actions whose result is a PageResponse, with most of the code covering what
 * happens when a parallel or a whole interview ends. ExecuteAction creates the response, and
 * subclasses fill that same object in place, so helpers such as FinishSession and
 * GetEndOfParallelResponse can write into it. At the end of a parallel, GetEndOfParallelResponse
 * takes one of four paths: a key-value response, the page's end-of-parallel actions,
 * FinishSession, or the start of another parallel. FinishSession saves the data and raises
 * end-session and CATI events. It then asks the CATI server, through HandleCatiSurveyEnd, whether
 * another questionnaire follows, and deletes the session unless the end page still needs it. State
 * is shared through the session's server variables, which are read from SessionStateCache by
 * RuleSessionId under "Cati." names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.Cati.ClientProxy;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Runtime.Services.Shared;
using Action = PritaNor.Blaise.Layout.Actions.Action;
using EventHandler = PritaNor.Blaise.Layout.Actions.EventHandler;
using EndReason = PritaNor.Blaise.Runtime.DataContract.Cati.Enums.EndReason;
using IBaseAction = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
using FormStatus = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FormStatus;
using FieldOrigin = PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin;
using ClassificationField = PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields.ClassificationField;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.PageResponseDoActions
{
    /// <summary>
    /// Base for do-actions that wrap an action of type T and produce a PageResponse; subclasses
    /// supply the work in ExecuteAction(IPageResponse).
    /// </summary>
    internal abstract class DoPageResponseAction<T> : BaseDoAction<T, PageResponse>, IDoPageResponseAction, IDoPageResponseAction3
        where T : IBaseAction
    {
        /// <summary>
        /// The stored UseDirectAccess flag is passed on to every nested do-action this class
        /// creates (save, go-to-field, multi-page, start parallel).
        /// </summary>
        internal DoPageResponseAction(T action, bool useDirectAccess) : base(action)
        {
            UseDirectAccess = useDirectAccess;
        }

        /// <summary>
        /// Builds an empty response with CreatePageResponse and hands it to the subclass to fill;
        /// the object returned is the one the subclass filled.
        /// </summary>
        public override PageResponse ExecuteAction()
        {
            PageResponse response = CreatePageResponse();
            ExecuteAction(response);
            return response;
        }

        /// <summary>
        /// Subclasses write into the given response instead of returning one, which lets nested
        /// do-actions and helpers here fill the same object.
        /// </summary>
        public abstract void ExecuteAction(IPageResponse response);

        /// <summary>
        /// Converts a rules-service response into a page response with a neutral navigation
        /// direction, an offset of 0, both flags false and no trailing argument.
        /// </summary>
        protected PageResponse ExtractPageResponseFBromRulesResponse(FieldNameResponse201603 rulesResponse, InterviewState state, RulesResponseFieldNameEmptyAction2 emptyNameAction)
        {
            PageResponse response = CreatePageResponse();
            FillPageResponseFromRulesResponse(rulesResponse, state, emptyNameAction, response, 0, NavigationDirection.Neutral, false, false, null);
            return response;
        }

        /// <summary>
        /// Uses the parameterless PageResponse constructor rather than CreatePageResponse, then
        /// lets FillErrorResponse put the message and failure into it.
        /// </summary>
        public PageResponse GetErrorResponse(string errorMessage)
        {
            var response = new PageResponse();
            FillErrorResponse(errorMessage, response);
            return response;
        }

        /// <summary>
        /// Passes no features, page or field name; with currentPage null, the end-of-parallel
        /// actions are never considered, so this overload only reaches the key-value,
        /// finish-session or start-parallel paths.
        /// </summary>
        protected void GetEndOfParallelResponse(InterviewState interviewState, IPageResponse response)
        {
            GetEndOfParallelResponse(interviewState, response, null, null, null);
        }

        /// <summary>
        /// Saves the interview, raises events, lets the CATI server decide whether another
        /// questionnaire follows, and deletes the session when nothing still needs it; all steps
        /// after the save run only if the save succeeded.
        /// </summary>
        protected void FinishSession(InterviewState interviewState, IPageResponse response, Dictionary<string, string> features)
        {
            var saveAction = new SaveDataAction2();
            // The lock id is copied only when the wrapped action carries one; KeepLocked false
            // asks the save to release that lock.
            var hasLockId = Action as IHasLockID;
            if (hasLockId != null)
            {
                saveAction.LockID = hasLockId.LockID;
                saveAction.KeepLocked = false;
            }
            saveAction.State = interviewState;
            // No interview data is attached; the save works from the state alone, in STIX format.
            saveAction.InterviewData = null;
            saveAction.DataFormat = DataFormat.STIX;
            // The last argument is "Completed" when the interview is in its main parallel and
            // "Finished" for any other parallel.
            var voidResponse = new DoSaveDataAction(saveAction, UseDirectAccess, IsMainParallel(interviewState) ? "Completed" : "Finished").ExecuteAction();

            // The save's result and returned state replace the response's; the IsSucceeded check
            // below reads this copied result.
            response.GetResult().SetResult(voidResponse.Result);
            response.InterviewState = voidResponse.InterviewState;

            if (response.GetResult().IsSucceeded)
            {
                string interviewerName = string.Empty;
                string primaryKey = string.Empty;
                DialAttemptEndedCatiEvent dialEvent = null;
                CaseCompletedCatiEvent caseEvent = null;
                AppointmentMadeCatiEvent appointmentEvent = null;

                // Server variables for this rule session; the CATI values below are read from
                // here.
                var stateInformation = SessionStateCache.Instance.GetServerVariables(interviewState.RuleSessionId);
                bool isCatiSession = IsCatiSession(stateInformation);

                // The CATI events are built before HandleCatiSurveyEnd runs, because that call may
                // clear case-specific "Cati." variables such as Cati.PrimaryKeyValue, which the
                // events need.
                if (isCatiSession)
                {
                    var instrument = stateInformation.GetString("Cati.MainInstrumentId");
                    interviewerName = stateInformation.GetString("Cati.InterviewerName");
                    primaryKey = stateInformation.GetString("Cati.PrimaryKeyValue");

                    dialEvent = EventsHelper.CreateEvent(CatiEventKind.DialAttemptEnded, instrument, interviewState, interviewerName, primaryKey) as DialAttemptEndedCatiEvent;
                    caseEvent = EventsHelper.CreateEvent(CatiEventKind.CaseCompleted, instrument, interviewState, interviewerName, primaryKey) as CaseCompletedCatiEvent;
                    appointmentEvent = EventsHelper.CreateEvent(CatiEventKind.AppointmentMade, instrument, interviewState, interviewerName, primaryKey) as AppointmentMadeCatiEvent;
                }

                // Events are raised only on the server side and only when the server park accepts
                // notifications; the dial counters are copied now, before the CATI variables can
                // be cleared.
                if (!RunsInClient && EventsHelper.CanNotifyEvents(response.InterviewState.ServerPark))
                {
                    if (isCatiSession)
                    {
                        dialEvent.Treatment = stateInformation.GetString("Cati.CurrentTreatment");
                        dialEvent.CallNr = stateInformation.GetNumber("Cati.CallNr");
                        dialEvent.DialNr = stateInformation.GetNumber("Cati.DialNr");
                        dialEvent.BusyDials = stateInformation.GetNumber("Cati.BusyDials");
                    }
                    var endSessionEvent = EventsHelper.CreateEvent(DataEntryEventKind.EndSession, interviewState) as EndSessionEvent;
                    // The primary key from the cache is set on the end-session event only when it
                    // is non-empty; otherwise the event keeps whatever CreateEvent gave it.
                    var primaryKeyValue = SessionStateCache.Instance.GetPrimaryKeyValue(interviewState.RuleSessionId);
                    if (!string.IsNullOrEmpty(primaryKeyValue))
                    {
                        endSessionEvent.PrimaryKeyValue = primaryKeyValue;
                    }
                    EventsHelper.NotifyEvent(endSessionEvent, response.InterviewState.ServerPark, true);
                }

                bool hasQuestionnaireSessionRequiringActions = false;
                string lastTreatment;
                string dialResult;
                // Returns false when the CATI server routed to another questionnaire and the
                // response was already filled with its start page; lastTreatment is non-empty only
                // when CATI answered successfully without routing on.
                bool isEnd = HandleCatiSurveyEnd(interviewState, response, features, EndReason.Completed, out lastTreatment, out dialResult);

                // Handle notify:
                if (!RunsInClient && EventsHelper.CanNotifyEvents(response.InterviewState.ServerPark))
                {
                    if (isCatiSession)
                    {
                        // Picks one event from lastTreatment: "Appointment" raises the appointment
                        // event, "Questionnaire" raises case completed, and any other non-empty
                        // value raises the dial event with the dial result. An empty value, for
                        // example after a failed CATI call, raises none.
                        if (lastTreatment.Equals("Appointment"))
                        {
                            EventsHelper.NotifyEvent(appointmentEvent, response.InterviewState.ServerPark, false);
                        }
                        else if (lastTreatment.Equals("Questionnaire"))
                        {
                            // Notify case complete:
                            EventsHelper.NotifyEvent(caseEvent, response.InterviewState.ServerPark, false);
                        }
                        else if (!string.IsNullOrEmpty(lastTreatment))
                        {
                            // Notify dial:
                            dialEvent.DialResult = dialResult;
                            EventsHelper.NotifyEvent(dialEvent, response.InterviewState.ServerPark, false);
                        }
                    }
                }

                // Only on a real end is the custom end page set up; if any of its controls has a
                // handler with CATI list or questionnaire info actions, the session is kept.
                if (isEnd)
                {
                    // Only check for endscreen session requiring actions:
                    var customEndPage = SetCustomPage(interviewState, response, TemplateTarget.End, false, features);
                    if (customEndPage != null && customEndPage.Control != null)
                    {
                        hasQuestionnaireSessionRequiringActions = customEndPage.Control.GetControls(ctrl => ctrl.Events.Any(h => HasSessionRequiringActions(h)), true).Count > 0;
                    }
                }

                // If there is nothing that requires a session
                // Then session can be deleted
                DeleteSession(interviewState, hasQuestionnaireSessionRequiringActions);
            }
        }

        /// <summary>
        /// Builds the older survey-completed request from the CATI server variables. It returns
        /// null when there are no variables, no main instrument id, or an empty primary key or
        /// interviewer name. OverrideDialResult is set only when the number variable has a value.
        /// new Guid throws a FormatException if the stored id is not in a GUID format.
        /// </summary>
        internal static SurveyCompletedAction GetCatiSurveyCompletedAction(ServerVariables serverVariables, Guid instrumentId, EndReason endReason, string parallelName = null)
        {
            if (serverVariables != null)
            {
                var primaryInstrumentServerVariables = serverVariables.GetString("Cati.MainInstrumentId");
                if (!String.IsNullOrEmpty(primaryInstrumentServerVariables))
                {
                    var primaryKey = serverVariables.GetString("Cati.PrimaryKeyValue");
                    var current = serverVariables.GetString("Cati.InterviewerName");
                    var dialResult = serverVariables.GetNullableNumber("Cati.OverrideDialResult");

                    if (!String.IsNullOrEmpty(primaryKey) && !String.IsNullOrEmpty(current))
                    {
                        if (dialResult.HasValue)
                        {
                            return new SurveyCompletedAction
                            {
                                MainInstrumentId = new Guid(primaryInstrumentServerVariables),
                                CompletedSurvey = new CatiCompletedSurvey 
                                { 
                                    CompletedInstrumentId = instrumentId,
                                    MainPrimaryKeyValue = primaryKey,
                                    ParallelName = parallelName,
                                    EndReason = endReason,
                                    OverrideDialResult = dialResult,
                                    InterviewerName=current
                                }
                            };
                        }
                        else
                        {
                            return new SurveyCompletedAction
                            {
                                MainInstrumentId = new Guid(primaryInstrumentServerVariables),
                                CompletedSurvey = new CatiCompletedSurvey 
                                { 
                                    CompletedInstrumentId = instrumentId,
                                    MainPrimaryKeyValue = primaryKey,
                                    ParallelName = parallelName,
                                    EndReason = endReason,
                                    InterviewerName=current
                                }
                            };
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A session counts as CATI only when its server variables exist and hold a non-empty
        /// Cati.MainInstrumentId.
        /// </summary>
        internal static bool IsCatiSession(ServerVariables serverVariables)
        {
            return serverVariables != null && !string.IsNullOrEmpty(serverVariables.GetString("Cati.MainInstrumentId"));
        }

        /// <summary>
        /// Same rules as the older builder, except that the override dial result is read as a
        /// nullable string from the same variable and always assigned, so no separate branch is
        /// needed when it is absent.
        /// </summary>
        internal static SurveyCompletedAction201603 GetCatiSurveyCompletedAction201603(ServerVariables serverVariables, Guid instrumentId, EndReason endReason, string parallelName = null)
        {
            if (serverVariables != null)
            {
                var primaryInstrumentServerVariables = serverVariables.GetString("Cati.MainInstrumentId");
                if (!String.IsNullOrEmpty(primaryInstrumentServerVariables))
                {
                    var primaryKey = serverVariables.GetString("Cati.PrimaryKeyValue");
                    var current = serverVariables.GetString("Cati.InterviewerName");
                    var overrideDialResult = serverVariables.GetNullableNumber("Cati.OverrideDialResult");
                    var dialResult = serverVariables.GetNullableString("Cati.OverrideDialResult");

                    if (!String.IsNullOrEmpty(primaryKey) && !String.IsNullOrEmpty(current))
                    {
                        return new SurveyCompletedAction201603
                        {
                            MainInstrumentId = new Guid(primaryInstrumentServerVariables),
                            CompletedSurvey = new CatiCompletedSurvey201603
                            {
                                CompletedInstrumentId = instrumentId,
                                MainPrimaryKeyValue = primaryKey,
                                ParallelName = parallelName,
                                EndReason = endReason,
                                OverrideDialResult = dialResult,
                                InterviewerName = current
                            }
                        };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same as the March 2016 builder, but produces the June 2016 request types.
        /// </summary>
        internal static SurveyCompletedAction201606 GetCatiSurveyCompletedAction201606(ServerVariables serverVariables, Guid instrumentId, EndReason endReason, string parallelName = null)
        {
            if (serverVariables != null)
            {
                var primaryInstrumentServerVariables = serverVariables.GetString("Cati.MainInstrumentId");
                if (!String.IsNullOrEmpty(primaryInstrumentServerVariables))
                {
                    var primaryKey = serverVariables.GetString("Cati.PrimaryKeyValue");
                    var current = serverVariables.GetString("Cati.InterviewerName");
                    var overrideDialResult = serverVariables.GetNullableNumber("Cati.OverrideDialResult");
                    var dialResult = serverVariables.GetNullableString("Cati.OverrideDialResult");

                    if (!String.IsNullOrEmpty(primaryKey) && !String.IsNullOrEmpty(current))
                    {
                        return new SurveyCompletedAction201606
                        {
                            MainInstrumentId = new Guid(primaryInstrumentServerVariables),
                            CompletedSurvey = new CatiCompletedSurvey201606
                            {
                                CompletedInstrumentId = instrumentId,
                                MainPrimaryKeyValue = primaryKey,
                                ParallelName = parallelName,
                                EndReason = endReason,
                                OverrideDialResult = dialResult,
                                InterviewerName = current
                            }
                        };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tells the CATI server the survey ended and reports whether the interview really ends. It
        /// returns true at once for a non-CATI session or when no CATI proxy can be made. It
        /// returns false only when the server answers Next, in which case the start page of the
        /// next questionnaire is written into response. Case-specific CATI variables are cleared on
        /// every path that gets past the proxy check, except the Next path.
        /// </summary>
        internal bool HandleCatiSurveyEnd(InterviewState interviewState, IPageResponse response, Dictionary<string, string> features, EndReason endReason, out string lastTreatment, out string dialResult)
        {
            bool isEnd = true;
            lastTreatment = string.Empty;
            dialResult = string.Empty;
            var stateInformation = SessionStateCache.Instance.GetServerVariables(interviewState.RuleSessionId);
            if (!IsCatiSession(stateInformation))
            {
                return true;
            }
            CatiServerVersion version;
            IActionResponse actionCatiResponse = null;
            ICatiDataService caticlient = CreateCatiProxy(out version);
            if (caticlient == null)
            {
                return true;
            }
            ISurveyCompletedAction actionCompleted = null;
            bool isQuestionnaireEnd = false;
            // The request format follows the server version; for a version without a case here, no
            // request is sent and the interview is treated as ended.
            switch (version)
            {
                case CatiServerVersion.June2016:
                    actionCompleted = GetCatiSurveyCompletedAction201606(stateInformation, interviewState.InstrumentId, endReason, interviewState.ParallelName);
                    if (actionCompleted != null) actionCatiResponse = caticlient.GetActionResponse201606(actionCompleted as SurveyCompletedAction201606);
                    break;
                case CatiServerVersion.March2016:
                    actionCompleted = GetCatiSurveyCompletedAction201603(stateInformation, interviewState.InstrumentId, endReason, interviewState.ParallelName);
                    if (actionCompleted != null) actionCatiResponse = ((ICatiDataService201603)caticlient).GetActionResponse201603(actionCompleted as SurveyCompletedAction201603);
                    break;
                case CatiServerVersion.Unknown:
                    actionCompleted = GetCatiSurveyCompletedAction(stateInformation, interviewState.InstrumentId, endReason, interviewState.ParallelName);
                    if (actionCompleted != null) actionCatiResponse = ((ICatiDataService2015)caticlient).GetActionResponse(actionCompleted as SurveyCompletedAction);
                    break;
            }
            // A missing request, missing answer or failed answer leaves isEnd true and both out
            // values empty.
            if (actionCatiResponse != null && actionCompleted!=null)
            {
                if (actionCatiResponse.GetResult().IsSucceeded)
                {
                    if (actionCatiResponse is IHasDialResult)
                    {
                        // The dial result is taken only when the response type carries one;
                        // otherwise it stays empty.
                        dialResult = (actionCatiResponse as IHasDialResult).DialResult;
                    }

                    // On Next, the current instrument and treatment are kept as "previous" values
                    // and the treatment from the response becomes current, before a start-page
                    // action is built for the instrument the server names.
                    if (actionCatiResponse.NextAction == ContinueActionKind.Next)
                    {
                        isQuestionnaireEnd = true;
                        stateInformation.SetString("Cati.PreviousInstrumentId", interviewState.InstrumentId.ToString());
                        stateInformation.SetString("Cati.PreviousTreatment", stateInformation.GetString("Cati.CurrentTreatment"));

                        if (actionCatiResponse is IHasTreatment)
                        {
                            stateInformation.SetString("Cati.CurrentTreatment", (actionCatiResponse as IHasTreatment).Treatment);
                        }

                        var goToStartPage = new GoToStartPageAction3();
                        // A new state is built for the next instrument, keeping only the server
                        // park; the interviewer name comes from the completed-survey request.
                        goToStartPage.State = new InterviewState { InstrumentId = actionCatiResponse.InstrumentId, ServerPark = interviewState.ServerPark };
                        goToStartPage.Features = features;
                        goToStartPage.AssignMode = FieldsAssignMode.Exclusive;
                        goToStartPage.StartFields = actionCatiResponse.StartFields;
                        goToStartPage.InterviewerName = actionCompleted.GetCompletedSurvey().InterviewerName;
                        if (!String.IsNullOrEmpty(actionCatiResponse.ParallelName))
                        {
                            goToStartPage.StartParallelName = actionCatiResponse.ParallelName;
                        }

                        // When the next instrument is the main one, the interview returns to the
                        // main questionnaire. The key is only the primary key, and the runtime
                        // parameters stored for the CATI session restore settings, language, start
                        // parallel, layout set, extra start fields and assign mode. The assign
                        // mode falls back to Exclusive when the stored value is not a
                        // FieldsAssignMode.
                        if (actionCompleted.MainInstrumentId.Equals(goToStartPage.State.InstrumentId))
                        {
                            goToStartPage.KeyValues = new string[] { actionCompleted.GetCompletedSurvey().MainPrimaryKeyValue };

                            goToStartPage.State.DataEntrySettingsName = GetCatiRuntimeParameter(stateInformation, "DataEntrySettings");
                            goToStartPage.State.LanguageName = GetCatiRuntimeParameter(stateInformation, "Language");
                            goToStartPage.State.ParallelName = GetCatiRuntimeParameter(stateInformation, "StartParallel");
                            goToStartPage.DesiredLayoutSetName = GetCatiRuntimeParameter(stateInformation, "LayoutSet");
                            
                            object fieldsparam = GetCatiRuntimeParameterObject(stateInformation, "Fields");
                            if (fieldsparam is IEnumerable<UntypedFieldData>)
                            {
                                goToStartPage.StartFields = MergeStartFields(fieldsparam as IEnumerable<UntypedFieldData>, goToStartPage.StartFields);
                            }

                            object assignparam = GetCatiRuntimeParameterObject(stateInformation, "AssignMode");
                            if (assignparam is FieldsAssignMode)
                            {
                                goToStartPage.AssignMode = (FieldsAssignMode)assignparam;
                            }
                            else
                            {
                                goToStartPage.AssignMode = FieldsAssignMode.Exclusive;
                            }
                        }
                        else
                        {
                            // For any other instrument the key has two values, the main instrument
                            // id followed by the main primary key.
                            goToStartPage.KeyValues = new string[] { 
                                actionCompleted.MainInstrumentId.ToString(), 
                                actionCompleted.GetCompletedSurvey().MainPrimaryKeyValue 
                            };
                        }

                        // Runs the start-page action into the same response, passing the current
                        // rule session id.
                        new DoGoToStartPageAction(goToStartPage).ExecuteAction(response, interviewState.RuleSessionId);

                        isEnd = false;
                    }
                    else
                    {
                        // No further questionnaire follows, so the current treatment is reported
                        // to FinishSession to choose the CATI event.
                        lastTreatment = stateInformation.GetString("Cati.CurrentTreatment");
                    }
                }
            }
            // On the Next path, the CATI variables must survive for the questionnaire that
            // follows, so they are cleared only when no questionnaire continues.
            if (!isQuestionnaireEnd)
            {
                // We are at the end, and call is done, so clean up
                ClearCaseSpecificServerVariables(stateInformation);
            }
            return isEnd;
        }

        /// <summary>
        /// Clears every object variable, whatever its name. It also clears string variables
        /// starting with "Cati.", except the interviewer name and main instrument id, which are
        /// matched without regard to case. Number and boolean variables starting with "Cati." are
        /// cleared too.
        /// </summary>
        private void ClearCaseSpecificServerVariables(ServerVariables serverVariables)
        {
            if (serverVariables != null)
            {
                // remove all cati variables put there by us, exclude interviewer name and instrumentId, as they can still be useful
                serverVariables.ClearObjectVariables();
                serverVariables.ClearStringVariables(x => x.StartsWith("Cati.") && !x.Equals("Cati.InterviewerName", StringComparison.OrdinalIgnoreCase) && !x.Equals("Cati.MainInstrumentId", StringComparison.OrdinalIgnoreCase));
                serverVariables.ClearNumberVariables(x => x.StartsWith("Cati."));
                serverVariables.ClearBooleanVariables(x => x.StartsWith("Cati."));
            }
        }

        /// <summary>
        /// Decides the response at the end of a parallel. The primary-key parallel gets a key-value
        /// response. A page with relevant end-of-parallel actions runs them. Otherwise the main
        /// parallel finishes the session, and any other parallel leads to starting a parallel.
        /// </summary>
        protected void GetEndOfParallelResponse(InterviewState interviewState, IPageResponse response, Dictionary<string, string> features, PageDefinition currentPage = null, string originalFieldName = null)
        {
            if (interviewState == null)
            {
                throw new ArgumentNullException("interviewState");
            }

            if (IsPrimaryKeyParallel(interviewState))
            {
                // The key value comes from the rules service and is applied without assigning
                // fields.
                FillKeyValueDeterminedResponse(interviewState, GetKeyValueResponse(interviewState), response, null, FieldsAssignMode.DoNotAssignFields, null, false);
            }
            else
            {
                // The page is re-rendered only when an end-of-parallel action needs expression
                // values or CATI questionnaire info, so those values reflect the current data.
                bool onParallelEndHasActions = currentPage != null && currentPage.OnEndParallel.HasActions;

                RenderState renderState = null;
                if (onParallelEndHasActions && currentPage.OnEndParallel.Actions.Any(UsesExpressions))
                {
                    // The current field name is set to the original field only for the rendering
                    // and then set to empty, not to its earlier value.
                    if (!string.IsNullOrEmpty(originalFieldName))
                    {
                        interviewState.CurrentFieldName = originalFieldName;
                    }

                    DefinitionResolver definitionResolver;
                    Dictionary<string, IValidatedField2> validatedFields;
                    ActionResult2 renderResult;

                    // Rendering replaces currentPage with the filled definition and sets
                    // renderState, which stays null when no rendering took place.
                    currentPage = GetFilledPageDefinition(interviewState, 0, NavigationDirection.Neutral, out renderState, out definitionResolver, out validatedFields, out renderResult, currentPage);

                    if (!string.IsNullOrEmpty(originalFieldName))
                    {
                        interviewState.CurrentFieldName = string.Empty;
                    }
                }

                // IsRelevant is checked on the page as it is after any re-rendering; the
                // multi-page action carries the lock info and the render state, if any.
                if (currentPage != null && currentPage.OnEndParallel.Actions.IsRelevant)
                {
                    var action = new MultiPageAction201606 { State = interviewState, Features = features };
                    AddLockInfo(action);
                    new DoMultiPageAction(action, currentPage, renderState, UseDirectAccess, RunsInClient).ExecuteAction(response);
                }
                else if (IsMainParallel(interviewState))
                {
                    FinishSession(interviewState, response, features);
                }
                else
                {
                    // Starts a parallel with an empty name, keeping old data and an Available form
                    // status.
                    FillStartParallelResponse(interviewState, string.Empty, StartFieldAction.KeepOldData, null, null, FormStatus.Available, null, response, false, UseDirectAccess);
                }
            }
        }

        /// <summary>
        /// True for a GetCatiQuestionnaireInfo action or any action with a property that uses a
        /// conditional value or an expression.
        /// </summary>
        private static bool UsesExpressions(Action action)
        {
            ActionKind kind = action.Kind;
            if (kind == ActionKind.GetCatiQuestionnaireInfo)
            {
                return true;
            }
            return action.Properties.Any(p => p.UseConditionalValue || p.UseExpression);
        }
        #region SESSION ACTIONS

        /// <summary>
        /// These two CATI info actions need a live session, which is why FinishSession keeps the
        /// session when the end page uses them.
        /// </summary>
        internal static bool HasSessionRequiringActions(EventHandler handler)
        {
            return HasActions(handler, new[] { ActionKind.GetCatiListInfo, ActionKind.GetCatiQuestionnaireInfo });
        }

        /// <summary>
        /// Only ActionsEventHandler handlers are checked; any other handler type, and null actions,
        /// count as having no matching action.
        /// </summary>
        private static bool HasActions(EventHandler handler, IEnumerable<ActionKind> kinds)
        {
            var culture = (handler as ActionsEventHandler);
            return culture != null && culture.Actions.Any(action => action != null && kinds.Contains(action.Kind));
        }
        #endregion

        #region Event helper methods

        /// <summary>
        /// Returns the name of the last routed submitted field.
        /// </summary>
        /// <returns>the name of the last routed submitted field</returns>
        internal static string GetLastRoutedSubmittedField(PageDefinition pageDefinition, IEnumerable<FieldDataEx> fieldData)
        {
            // put all submitted field names in a list
            var submittedFieldNames = new List<string>();
            // Collects the submitted field names in their submitted order so they can be scanned
            // from the end.
            foreach (FieldDataEx fd in fieldData)
            {
                submittedFieldNames.Add(fd.BasicFieldDefinition.Name);
            }

            // loop the submitted fields from backwards to see if we find an "output" field
            for (int i = submittedFieldNames.Count - 1; i >= 0; i--)
            {
                // A name that the page cannot resolve, or a field whose origin is not Route, is
                // skipped. For example, with submissions A (Route) then B (not Route), the result
                // is A; if no field matches, the result is null.
                FieldDefinition field = pageDefinition.FindFieldDefinition(submittedFieldNames[i]);
                if (field != null && field.Origin == FieldOrigin.Route) // We need the last field on the page
                {
                    return submittedFieldNames[i];
                }
            }
            return null;
        }
        #endregion

        #region Action creation

        /// <summary>
        /// The field name and interview data come from the given action, but the state comes from
        /// this do-action's own Action.
        /// </summary>
        protected IGoToFieldPageAction CreateGoToFieldAction(IPageResponseAction action)
        {
            var goTo = new GoToFieldPageAction4();
            goTo.FieldName = action.State.CurrentFieldName;
            goTo.InterviewData = action.InterviewData;
            goTo.State = Action.State;
            return goTo;
        }

        #endregion

        #region Execute Specific Actions

        /// <summary>
        /// A null action is ignored and leaves the response untouched; otherwise the go-to-field
        /// do-action fills the response, optionally staying on a custom page.
        /// </summary>
        protected void ExecuteGoToAction(IGoToFieldPageAction goToFieldPageAction, IPageResponse response, bool stayOnCustomPage = false)
        {
            if (goToFieldPageAction != null)
            {
                new DoGoToFieldPageAction(goToFieldPageAction, UseDirectAccess, stayOnCustomPage).ExecuteAction(response);
            }
        }
        #endregion

        #region ToHelperFunctions

        /// <summary>
        /// Maps field data to a typed field by field type, copying the name. Answers are cast with
        /// "as", so an answer of the wrong type gives a null Answer instead of an exception.
        /// Integer fields take a DecimalAnswerValue, and any other field type throws.
        /// </summary>
        private static BaseField ToBaseField(FieldData data)
        {
            BaseField field = null;

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            switch (data.BasicFieldDefinition.FieldType)
            {
                case FieldDefinitionType.Classification:
                    field = new ClassificationField() { Answer = data.Answer as StringAnswerValue };
                    break;
                case FieldDefinitionType.Date:
                    field = new DateField() { Answer = data.Answer as DateAnswerValue };
                    break;
                case FieldDefinitionType.Double:
                    field = new DoubleField() { Answer = data.Answer as DecimalAnswerValue };
                    break;
                case FieldDefinitionType.Enumeration:
                    field = new EnumerationField() { Answer = data.Answer as IntegerAnswerValue };
                    break;
                case FieldDefinitionType.Integer:
                    field = new IntegerField() { Answer = data.Answer as DecimalAnswerValue };
                    break;
                case FieldDefinitionType.Set:
                    field = new SetField() { Answer = data.Answer as ListOfIntegersAnswerValue };
                    break;
                case FieldDefinitionType.String:
                    field = new StringField() { Answer = data.Answer as StringAnswerValue };
                    break;
                case FieldDefinitionType.Time:
                    field = new TimeField() { Answer = data.Answer as TimeAnswerValue };
                    break;
                default:
                    throw new ArgumentException("Unsupported FieldType");
            }

            if (field != null)
            {
                field.Name = data.BasicFieldDefinition.Name;
            }

            return field;
        }

        /// <summary>
        /// Asks the rules service for the primary key value of the current interview, with no
        /// fields attached. The proxy is cast to the March 2016 interface, so a proxy without it
        /// throws an InvalidCastException. A null response or a null result both throw with the
        /// same message.
        /// </summary>
        private KeyValueResponse201603 GetKeyValueResponse(InterviewState interviewState)
        {
            var action = new GetPrimaryKeyValueAction3();
            action.State = CreateRulesState(interviewState);
            action.Fields = null;

            var service = (IRulesServiceMarch2016)CreateRulesProxy();
            KeyValueResponse201603 response = service.ExecuteKeyValueAction201603(action);

            if (response == null)
            {
                throw new Exception("GetPrimaryKeyAction response is null");
            }
            if (response.Result == null)
            {
                throw new Exception("GetPrimaryKeyAction response is null");
            }
            return response;
        }

        #endregion
    }
}
