/*
 * Handles an interviewer's request for the next case to work on. It picks a case from today's
 * daybatch, either the key the request asks for or one chosen by the daybatch scheduler. It then
 * fills the response with the case key, the treatment instrument, the start fields, the call, dial
 * and busy counters and the time-zone details. The constructor derives today's CATI day from a
 * clock and wires the case data provider, identity provider and scheduler together. ExecuteAction
 * checks the interviewer, then the daybatch, then the selection outcome, turning each failure into
 * a Stop response and an events record. AfterAction reports user activity only when a case was
 * handed on.
 */
using System;
using System.Diagnostics;
using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.ActionResponseDoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using SurveyTreatment = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SurveyTreatment;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.CaseResponseDoActions
{
    /// <summary>
    /// Class used to process an action received from the proxy
    /// </summary>
    [DoAction(ActionResponseActionKind.SelectForm)]
    internal class DoSelectFormAction : DoActionResponseAction<ISelectFormAction>
    {
        /// <summary>
        /// The current moment, converted from UTC to CATI time through the specification's
        /// time-zone collection and held as a Julian date. ExecuteAction checks for a daybatch with
        /// this day number, and the no-daybatch message shows this date.
        /// </summary>
        public JulianDate DayForDaybatch { get; set; }

        /// <summary>
        /// Starts as an empty SelectResult, so GetEventsPrimaryKey always has an object to read. It
        /// is later replaced by the scheduler's result, or filled in place when the desired key
        /// does not exist.
        /// </summary>
        private SelectResult SelectResult { get; set; }
        /// <summary>
        /// Built in the constructor from the daybatch file, the specification and the two providers
        /// below, so it shares their state and the same starting instant.
        /// </summary>
        public IDaybatchScheduler DaybatchScheduler { get; set; }
        public ICaseDataProvider CaseDataProvider { get; set; }
        public ICatiIdentityProvider IdentityProvider { get; set; }

        public IInstrumentConfigurationLogic InstrumentConfigurationLogic { get; set; }

        /// <summary>
        /// The order of these steps matters. Clock must be assigned before GetCurrent is called,
        /// and both providers must exist before the DaybatchScheduler is built from them. The
        /// scheduler receives the same `now` that produced DayForDaybatch, so both work from one
        /// instant.
        /// </summary>
        internal DoSelectFormAction(ISelectFormAction action, IClock clock)
            : base(action)
        {
            Clock = clock;
            var now = Clock.GetCurrent();
            var timeZoneHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);
            DayForDaybatch = new JulianDate(timeZoneHelper.ConvertUtcToCatiTime(now));
            SelectResult = new SelectResult();

            CaseDataProvider = GetDataProvider(MainInstrumentConfiguration);

            IdentityProvider = GetIdentityProvider(MainInstrumentConfiguration, false);

            // The scheduler gets the shared CaseDataProvider. That provider's read cursor is also
            // moved by the private GetDataRecord scan.
            DaybatchScheduler = new DaybatchScheduler(DaybatchFile, CatiSpecification, CaseDataProvider, IdentityProvider, now);

            InstrumentConfigurationLogic = new ConfigurationLogic();
            
        }

        /// <summary>
        /// Normal entry point, which uses a UtcClock. The two-argument constructor lets a different
        /// clock be supplied.
        /// </summary>
        internal DoSelectFormAction(ISelectFormAction action) : this(action, new UtcClock())
        {
            
        }

        /// <summary>
        /// Leaves the providers, the scheduler and DayForDaybatch unassigned unless they are set
        /// afterwards through the public setters.
        /// </summary>
        internal DoSelectFormAction()
            : base()
        {
        }

        public override void BeforeAction()
        {
            base.BeforeAction();
        }

        /// <summary>
        /// Runs the base handling first. It then reports user activity only when NextAction is
        /// Next, so every Stop path in ExecuteAction, and the mapping-error path that overrides
        /// Next, skips the report.
        /// </summary>
        public override void AfterAction(IActionResponse response)
        {
            base.AfterAction(response);

            if (response.NextAction == ContinueActionKind.Next)
            {
                ReportUserActivity();
            }
        }

        /// <summary>
        /// This method indicates if this action should be logged in the events table.
        /// SelectCase actions will usually be present when an interviewer is logging in which should also
        /// not be logged in the events table, therefore we override it here.
        /// </summary>
        /// <returns>False because we don't want a logging action in the events table.</returns>
        public override bool LogToEvents()
        {
            // ExecuteAction still writes its own events records by calling
            // DaybatchFile.AddEventsRecord directly, so this only affects the generic logging.
            return false;
        }

        /// <summary>
        /// Checks whether a case with the requested primary key exists.
        /// </summary>
        /// <param name="primaryKey">primary key of the requested case</param>
        private bool DesiredKeyIsValid(string primaryKey)
        {
            // Checks only that the case exists in the case data, not that it is in the daybatch.
            // AddToDaybatchIfNeeded covers that second condition before manual selection.
            if (CaseDataProvider.CaseExists(primaryKey))
            {
                return true;
            }

            return false;
        }

        private void AddToDaybatchIfNeeded(string primaryKey)
        {
            // Acts only when the daybatch has no entry for the key. An existing entry is left
            // untouched, so asking for the same case again adds nothing twice.
            if (DaybatchFile.GetEntry(primaryKey) == null)
            {
                var timeZoneHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);

                // Scans the case data sequentially for the key. A null result leads to the error
                // event in the else branch instead of an exception.
                var dataRecord = GetDataRecord(primaryKey);
                if (dataRecord != null)
                {
                    // The CatiCase supplies the case's call count, time-zone code, quota index and
                    // sub-priority for the new entry.
                    var newCase = new CatiCase(CatiSpecification, dataRecord, IdentityProvider);

                    var newEntry = new DaybatchFileEntry();

                    // add record to daybatch
                    ICaseDataProvider dataProvider = new CaseDataProvider(MainDataModel, DataService, SessionService, MainInstrumentConfiguration);
                    // The creator is built for the daybatch file's own day and is used here only
                    // to look up the first and last call times for the entry's time zone.
                    DaybatchCreator daybatchCreator = new DaybatchCreator(new JulianDate(DaybatchFile.DayForDaybatch), CatiSpecification,
                                                                          dataProvider, DaybatchFile, MainInstrumentConfiguration, IdentityProvider);

                    newEntry.PrimaryKey = primaryKey;
                    newEntry.InstrumentId = Action.MainInstrumentId;
                    // A new entry starts NotActive with a Default future status and zero dials and
                    // busy dials. Its NrOfCalls continues from the case management call count.
                    newEntry.StatusCode = EntryStatusCode.NotActive;
                    newEntry.FutureStatusCode = EntryStatusCode.Default;
                    newEntry.NrOfCalls = newCase.CatiMana.CallMana.NrOfCall;
                    newEntry.NrOfDials = 0;
                    newEntry.NrOfBusyDials = 0;
                    newEntry.SliceInfo = string.Empty;
                    // DialTime is set to the minimum database date constant rather than left
                    // unset.
                    newEntry.DialTime = Constants.Cati.MinDbDate;
                    newEntry.InterviewerName = string.Empty;
                    newEntry.GroupName = string.Empty;
                    // TimeZoneCode must be assigned before the next two lines, because the call
                    // window is looked up from it.
                    newEntry.TimeZoneCode = newCase.GetTimeZoneCode();
                    newEntry.StartTime = daybatchCreator.GetFirstCallTime(newEntry.TimeZoneCode);
                    newEntry.EndTime = daybatchCreator.GetLastCallTime(newEntry.TimeZoneCode);
                    newEntry.QuotaIndex = newCase.GetQuotaIndex();
                    newEntry.SubPriority = newCase.GetSubPriority();

                    // The entry is written first, then an Information event records that it was
                    // added on explicit request.
                    DaybatchFile.AddDaybatchRecord(newEntry);
                    DaybatchFile.AddEventsRecord(EventType.Information, primaryKey, null, null, Action.State.InterviewerName, "AddRecordToDaybatch", true, string.Format("Record with primary key '{0}' added to daybatch because case was explicitly requested", primaryKey));
                }
                else
                {
                    // Failure is only logged. ExecuteAction still goes on to ManuallySelect, and
                    // that call's result decides the response.
                    DaybatchFile.AddEventsRecord(EventType.Error, primaryKey, null, null, Action.State.InterviewerName, "AddRecordToDaybatch", false, string.Format("No record with primary key '{0}' found in case info", primaryKey));
                }
            }

        }

        //get a case from the casedataprovider with the requested key
        private IDataRecord GetDataRecord(string primaryKey)
        {
            // Reset rewinds the shared provider so the scan starts at the first record. After the
            // scan the provider's cursor stays on the matched record, or past the end.
            CaseDataProvider.Reset();
            bool recordsFound = true;
            string foundKey;
            // Reads until the key matches or ReadNext reports false. For example, with records A,
            // B, C and a request for B, it reads A, then B, and stops on B. A request for D stops
            // after C with recordsFound false.
            do
            {
                recordsFound = CaseDataProvider.ReadNext();
                foundKey = CaseDataProvider.GetPrimaryKeyValue();
            } while (foundKey != primaryKey && recordsFound);

            // Requiring recordsFound means a key picked up after a failed read is not accepted,
            // even if the comparison ended the loop.
            if (recordsFound && CaseDataProvider.CurrentRecord != null)
            {
                return CaseDataProvider.CurrentRecord;
            }

            return null;
        }

        /// <summary>
        /// Executes the action
        /// </summary>
        public override void ExecuteAction(IActionResponse response)
        {
            // check if a primary key was requested explicitly and try to retrieve it
            // check if the key is valid.            
            string desiredPrimaryKey = string.Empty;
            // A desired key is taken only when the action implements IHasDesiredKeyValue.
            // Otherwise the key stays empty and the normal scheduling path is used.
            if (Action is IHasDesiredKeyValue)
            {
                desiredPrimaryKey = ((Action)as IHasDesiredKeyValue).DesiredKeyValue;
            }

            // An unknown interviewer stops the flow with result Ok, an empty key and an
            // Information event. Nothing is scheduled and no daybatch check is made.
            if (!IdentityProvider.InterviewerExists(Action.State.InterviewerName))
            {
                response.NextAction = ContinueActionKind.Stop;
                response.NextActionMessage = string.Format("Interviewer with name '{0}' could not be found.", Action.State.InterviewerName);
                response.KeyValue = new KeyValueKey {KeyValue = string.Empty};
                response.GetResult().SetResult(ResultCode.Ok);
                DaybatchFile.AddEventsRecord(EventType.Information, string.Empty, null, null, Action.State.InterviewerName, GetEventsActionName(), true, response.NextActionMessage);
                return;
            }

            // All selection depends on a daybatch existing for today's CATI day number. Without
            // one, the final else branch returns an Error.
            if (DaybatchFile.DaybatchPresent(DayForDaybatch.JulianNumber))
            {

                //Check if case should be forced into the daybatch first
                if (!string.IsNullOrEmpty(desiredPrimaryKey))
                {
                    // For a key with no case, SelectResult is filled with NoTelephoneNumberYet and
                    // a reason. The switch below turns this into Stop with result Ok, and the
                    // reason becomes the NextActionMessage.
                    if (DesiredKeyIsValid(desiredPrimaryKey))
                    {
                        // The case is added before ManuallySelect so the scheduler finds a
                        // daybatch entry for it.
                        AddToDaybatchIfNeeded(desiredPrimaryKey);
                        SelectResult = DaybatchScheduler.ManuallySelect(Action.State.InterviewerName, desiredPrimaryKey);
                    }
                    else
                    {
                        SelectResult.ScheduleResult = ScheduleResult.NoTelephoneNumberYet;
                        SelectResult.ScheduleResultReason = string.Format("Desired key {0} not found", desiredPrimaryKey);
                        SelectResult.SelectedCaseKey = string.Empty;
                    }
                    
                }
                else
                {
                    //if no key was explicitly requested, follow normal schedule algorithm
                    SelectResult = DaybatchScheduler.ScheduleAndSelect(Action.State.InterviewerName, MainInstrumentConfiguration.InstrumentId);
                }

                // check if there are any results left
                if (SelectResult.ScheduleResult == ScheduleResult.Ok && string.IsNullOrEmpty(SelectResult.SelectedCaseKey))
                {
                    // A selection of Ok with no key means nothing was available. This becomes
                    // Stop, code 502 and the errCatiNoSuitableCase text, with the event recording
                    // the message.
                    response.NextAction = ContinueActionKind.Stop;
                    response.NextActionMessage = string.Format("No suitable case found for interviewer {0}.",
                                                               Action.State.InterviewerName);
                    response.KeyValue = new KeyValueKey {KeyValue = string.Empty};
                    response.GetResult().SetResult(502);
                    response.GetResult().ErrorMessage = GetSystemErrorText("errCatiNoSuitableCase");
                    DaybatchFile.AddEventsRecord(EventType.Information, string.Empty, null, null, Action.State.InterviewerName, GetEventsActionName(), true, response.NextActionMessage);
                    return;
                }

                // check if anything went wrong; we know selectedkey == string.empty and scheduleresult != ok
                if (SelectResult.ScheduleResult != ScheduleResult.Ok)
                {
                    // NextActionMessage carries the scheduler's reason in all of these cases. The
                    // switch sets only the numeric code and the error text, and any result not
                    // listed keeps ResultCode.Error with an empty error message.
                    response.NextAction = ContinueActionKind.Stop;
                    response.NextActionMessage = SelectResult.ScheduleResultReason;
                    response.KeyValue = new KeyValueKey {KeyValue = string.Empty};

                    int resultCode = (int) ResultCode.Error;
                    string errorMessage = string.Empty;
                    switch (SelectResult.ScheduleResult)
                    {
                        // The case is already in use: code 505 with the
                        // errCatiKeyAlreadyBeingTreated text.
                        case ScheduleResult.AlreadyBeingTreated:
                            {
                                resultCode = 505;
                                errorMessage = GetSystemErrorText("errCatiKeyAlreadyBeingTreated");
                                break;
                            }
                        // These three results end with result Ok and no error text. The client
                        // stops, and the explanation travels only in NextActionMessage.
                        case ScheduleResult.DaybatchClosed:
                        case ScheduleResult.NoTelephoneNumberYet:
                        case ScheduleResult.CaseRefusedBySelect:
                            {
                                // message in variable
                                resultCode = (int) ResultCode.Ok;
                                errorMessage = string.Empty;
                                break;
                            }
                        // Code 501 with the errCatiNoValidDaybatch text.
                        case ScheduleResult.DaybatchNotValid:
                            {
                                resultCode = 501;
                                errorMessage = GetSystemErrorText("errCatiNoValidDaybatch");
                                break;
                            }

                        // Code 101 with the errKeyNotFound text.
                        case ScheduleResult.KeyNotFound:
                            {
                                resultCode = 101;
                                errorMessage = GetSystemErrorText("errKeyNotFound");
                                break;
                            }
                        // Code 506 with the errCatiNotASurveyDay text.
                        case ScheduleResult.SurveyDayNotSpecified:
                            {
                                resultCode = 506;
                                errorMessage = GetSystemErrorText("errCatiNotASurveyDay");
                                break;
                            }
                    }
                    response.GetResult().SetResult(resultCode);
                    response.GetResult().ErrorMessage = errorMessage;

                    // One Information event is written for every mapped failure, using the same
                    // message as the response.
                    DaybatchFile.AddEventsRecord(EventType.Information, string.Empty, null, null, Action.State.InterviewerName, GetEventsActionName(), true, response.NextActionMessage);
                    return;
                }

                // The success path: NextAction is set to Next here and is only changed back to
                // Stop by a mapping error or a missing instrument id.
                if (SelectResult.ScheduleResult == ScheduleResult.Ok &&
                    !string.IsNullOrEmpty(SelectResult.SelectedCaseKey))
                {
                    response.KeyValue = new KeyValueKey
                                        {
                                            KeyValue = SelectResult.SelectedCaseKey
                                        };

                    response.NextAction = ContinueActionKind.Next;

                    SurveyTreatment treatment;
                    // A DialMenu with SkipDialMenu set sends the case straight to the
                    // questionnaire treatment. A missing DialMenu, or SkipDialMenu false, uses the
                    // Dial treatment.
                    var skipDial = CatiSpecification.DialMenu != null && CatiSpecification.DialMenu.SkipDialMenu;
                    if (!skipDial)
                    {
                        treatment = GetTreatment(CatiSpecification, Treatment.Dial);
                    }
                    else
                    {
                        treatment = GetTreatment(CatiSpecification, Treatment.Questionnaire);
                    }

                    // The chosen treatment must exist and carry a non-empty instrument id.
                    // Otherwise the else branch near the end stops with an Error.
                    if (treatment != null && treatment.InstrumentId != Guid.Empty)
                    {
                        response.InstrumentId = treatment.InstrumentId;
                        response.ParallelName = treatment.ParallelName;
                        // The treatment name written into the response matches the branch that
                        // chose the treatment above.
                        if (response is IHasTreatment)
                        {
                            if (skipDial)
                            {
                                ((response)as IHasTreatment).Treatment = Treatment.Questionnaire.ToString();
                            }
                            else
                            {
                                ((response)as IHasTreatment).Treatment = Treatment.Dial.ToString();
                            }
                        }
                        AddSurveyDaysInfo(response);
                        // Loads the selected case's record through the base lookup, including the
                        // server park. If nothing comes back, the start fields, counters and dial
                        // history are all skipped, and the response still ends Ok below.
                        var dataRecordSource = GetDataRecord(MainDataModel, Action.MainInstrumentId, SelectResult.SelectedCaseKey, MainInstrumentConfiguration.ServerParkName, false);

                        if (dataRecordSource != null && dataRecordSource.DataRecord != null)
                        {
                            string mappingExceptionResult;

                            // Fills the start fields from the record through the treatment's field
                            // mappings. Any mapping error text is traced and turns the response
                            // into Stop with code 504 and the errCatiInvalidFieldMapping text,
                            // although KeyValue stays set.
                            response.StartFields = GetStartFields(dataRecordSource.DataRecord, treatment.FieldMappings, out mappingExceptionResult);

                            if (!string.IsNullOrEmpty(mappingExceptionResult))
                            {
                                Trace.TraceError("The following mapping errors were found: " + mappingExceptionResult);
                                response.NextAction = ContinueActionKind.Stop;
                                response.GetResult().SetResult(504);
                                response.GetResult().ErrorMessage = GetSystemErrorText("errCatiInvalidFieldMapping");
                                return;
                            }

                            CatiMana cm = new CatiMana(dataRecordSource.DataRecord);
                            DaybatchFileEntry daybatchEntry = DaybatchFile.GetEntry(SelectResult.SelectedCaseKey);
                            // Derives the counters from the entry. For example, with NrOfCalls 2,
                            // NrOfDials 0 and busy 0 the result is call 3, dial 1. With NrOfDials
                            // 1 and busy 0 it is call 2, dial 2. With NrOfDials 1 and busy 2 it is
                            // call 2, dial 1, busy 2. Without an entry it is dial 1, busy 0 and
                            // the CatiMana call count.
                            int dialNr = 1;
                            int callNr = cm.CallMana.NrOfCall;
                            int busyDials = 0;
                            if (daybatchEntry != null)
                            {
                                callNr = daybatchEntry.NrOfCalls;
                                busyDials = daybatchEntry.NrOfBusyDials;
                                dialNr = daybatchEntry.NrOfDials;
                                //We've already created the entries, we need to increase the call/dial/busyNr
                                if (daybatchEntry.NrOfDials == 0)
                                {
                                    callNr++;
                                }

                                if (busyDials == 0)
                                {
                                    dialNr++;
                                }
                            }
                            //We need to update the admin and the casemanagement with the new call/dial/busynr
                            if (daybatchEntry != null)
                            {
                                // The new counters are written back only when a daybatch entry
                                // exists.
                                DaybatchFile.UpdateCallInfoInDaybatch(daybatchEntry, callNr, dialNr, busyDials);
                            }
                            //Now that we've updated the numbers, check if there is a DialHistory record and if so, update it
                            if (!DaybatchFile.DialHistoryRecordExists(SelectResult.SelectedCaseKey, callNr, dialNr, busyDials))
                            {
                                DaybatchFile.AddDialHistoryRecord(Action.MainInstrumentId, SelectResult.SelectedCaseKey, callNr, dialNr, busyDials, Action.State.InterviewerName, treatment.Treatment.ToString(), daybatchEntry != null ? daybatchEntry.TimeZoneCode : new CatiCase(CatiSpecification, dataRecordSource.DataRecord, IdentityProvider).GetTimeZoneCode());
                            }
                            else
                            {
                                DaybatchFile.AddEventsRecord(EventType.Error, SelectResult.SelectedCaseKey, null, null, Action.State.InterviewerName, GetEventsActionName(), true, string.Format("Warning: a DialHistory record with callNumber {0}, dialNumber {1} and busyDials {2} already exists", callNr, dialNr, busyDials));
                                string commentRFR = String.Empty;
                                string appName = string.Empty;
                                string appText = string.Empty;
                                DaybatchFile.UpdateDialHistory(Action.MainInstrumentId, SelectResult.SelectedCaseKey, callNr, dialNr, busyDials, cm, treatment.Treatment.ToString(), commentRFR, appName, appText, "");
                            }

                            // Each counter is copied only when the concrete response type
                            // implements the matching interface.
                            if (response is IHasCallNr)
                            {
                                ((response) as IHasCallNr).CallNr = callNr;
                            }

                            if (response is IHasDialNr)
                            {
                                ((response) as IHasDialNr).DialNr = dialNr;
                            }

                            if (response is IHasBusyDials)
                            {
                                ((response) as IHasBusyDials).BusyDials = busyDials;
                            }

                            if (response is IHasTimeZoneInfo)
                            {
                                // The time zone comes from the case. Its code is matched without
                                // regard to case in the specification's collection, and the
                                // matched Name is resolved as a system time-zone id. Any
                                // exception, such as an unknown id, is logged as an Error event,
                                // and the response goes on without CurrentRespondentTime.
                                CatiCase newCase = new CatiCase(CatiSpecification, dataRecordSource.DataRecord, IdentityProvider);
                                if (newCase != null)
                                {
                                    var hasTimeZoneInfo = (response) as IHasTimeZoneInfo;

                                    hasTimeZoneInfo.TimeZone = newCase.GetTimeZoneCode();

                                    try
                                    {
                                        var tz = CatiSpecification.TimeZoneCollection.TimeZones.FirstOrDefault(x => x.Code.Equals(hasTimeZoneInfo.TimeZone, StringComparison.OrdinalIgnoreCase));
                                        if (tz != null)
                                        {
                                            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(tz.Name);
                                            hasTimeZoneInfo.CurrentRespondentTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        DaybatchFile.AddEventsRecord(EventType.Error, SelectResult.SelectedCaseKey,
                                                                    null, null, Action.State.InterviewerName,
                                                                    "Compute respondent time", false, string.Format("Error while computing local time for respondent: {0}", exc.Message));
                                    }

                                    
                                }
                                
                            }
                            // The do-not-call window is copied unchanged from the specification's
                            // time-zone collection.
                            if (response is IHasDoNotCallInfo)
                            {
                                (response as IHasDoNotCallInfo).DoNotCallBefore = CatiSpecification.TimeZoneCollection.DoNotCallBefore;
                                (response as IHasDoNotCallInfo).DoNotCallAfter = CatiSpecification.TimeZoneCollection.DoNotCallAfter;
                            }
                            }

                        // Reached after a valid treatment, including when no data record was
                        // found. A mapping error returns before this line.
                        response.GetResult().SetResult(ResultCode.Ok);
                    }
                    else
                    {
                        // Stops with Error when the chosen treatment has no instrument id.
                        // KeyValue already holds the selected case key.
                        response.NextAction = ContinueActionKind.Stop;
                        response.GetResult().SetResult(ResultCode.Error);
                        response.GetResult().ErrorMessage = string.Format("Cannot start Dial survey for selected case {0} because no instrumentId was found in specification for treatment 'Dial'.", SelectResult.SelectedCaseKey);
                    }
                }
            }
            else
            {
                // No daybatch for today: Stop with Error, and the message shows the CATI date that
                // was checked.
                response.NextAction = ContinueActionKind.Stop;
                response.GetResult().SetResult(ResultCode.Error);
                response.GetResult().ErrorMessage = string.Format("Cannot select case because no valid daybatch file was found for {0}.", DayForDaybatch.ActualDate.ToShortDateString());
            }

        }

        /// <summary>
        /// Returns whatever key the last selection left in SelectResult, which may be empty when no
        /// case was chosen.
        /// </summary>
        public override string GetEventsPrimaryKey()
        {
            return SelectResult.SelectedCaseKey;
        }

        /// <summary>
        /// The interviewer name from the action state, the same one passed to the scheduler and
        /// written into every events record above.
        /// </summary>
        public override string GetEventsUser()
        {
            return Action.State.InterviewerName;
        }

        public override string GetEventsActionName()
        {
            // This name is also written as the action name in the events records that
            // ExecuteAction adds for interviewer, selection and dial-history outcomes.
            return "Select case";
        }
    }
}
