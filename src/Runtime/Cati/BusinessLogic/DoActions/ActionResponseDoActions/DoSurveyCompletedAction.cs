/*
 * Processes the end of an interview session for one case and records the outcome. ExecuteAction
 * reads the main data record, takes the treatment from the record's call result or from the
 * specification, and then branches on the end reason and that treatment. The dial, questionnaire
 * and appointment branches, and the fallback for other treatments, update the daybatch entry, the
 * CatiMana blocks saved back into the main record, the dial history and the events log. They also
 * set the response either to close or to continue with another instrument and its start fields.
 * MainDataRecordSource is set in ExecuteAction before any branch runs, CompletedDataRecordSource
 * is loaded on first use, and DialResult and AppointmentResult are kept so GetEventsMessage can
 * report them after the action. Each branch reads the call, dial and busy counters it uses to find
 * the dial-history record before it writes the new history entry.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using Convert = PritaNor.Blaise.Data.DataValues.Convert;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Caching;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using FieldMapping = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.FieldMapping;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Shared.Util;

#endregion
using static PritaNor.Blaise.Constants.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.ActionResponseDoActions
{
    /// <summary>
    /// Runs as the response step for an ISurveyCompletedAction; Action, CatiSpecification,
    /// DaybatchFile, Clock and the data and session services come from the generic base class.
    /// </summary>
    internal class DoSurveyCompletedAction : DoActionResponseAction<ISurveyCompletedAction>
    {
        #region ModelRelatedMembers

        /// <summary>
        /// Name of the enumeration field in the completed instrument's record that GetDialResult
        /// reads as the outcome of a dial survey.
        /// </summary>
        public const string DialResultField = "DialResult";
        /// <summary>
        /// Appointment field paths in the main data model; UpdateAppMana passes each one through
        /// the Appointment treatment's field mappings to find the field to read in the completed
        /// instrument.
        /// </summary>
        public const string AppointTypeField = "CatiMana.CatiAppoint.AppointType";
        public const string DateStartField = "CatiMana.CatiAppoint.DateStart";
        public const string TimeStartField = "CatiMana.CatiAppoint.TimeStart";
        public const string DateEndField = "CatiMana.CatiAppoint.DateEnd";
        public const string TimeEndField = "CatiMana.CatiAppoint.TimeEnd";
        public const string WeekDaysField = "CatiMana.CatiAppoint.WeekDays";

        /// <summary>
        /// Treatment the specification assigns to the completed instrument, worked out once in the
        /// constructor; null when no treatment matches, which ExecuteAction handles as an unknown
        /// survey kind.
        /// </summary>
        public Treatment? CompletedSurveyTreatment { get; set; }
        /// <summary>
        /// Set only by DialSurveyCompleted; GetEventsMessage includes it in the end-of-action
        /// message when it has a value.
        /// </summary>
        public Treatment? DialResult { get; set; }
        /// <summary>
        /// Set by UpdateAppMana to the appointment type read from the completed record, including
        /// Empty when nothing was answered.
        /// </summary>
        public AppointType? AppointmentResult { get; set; }

        /// <summary>
        /// Configuration of the completed instrument; its meta file name loads CompletedDataModel
        /// and its server park is used when the completed record is fetched.
        /// </summary>
        public IInstrumentConfiguration CompletedSurveyConfig { get; set; }
        public IPreparedDatamodel CompletedDataModel { get; set; }

        /// <summary>
        /// Built from the specification's time zone collection; converts the UTC clock to Cati time
        /// and converts times to and from a case's own time zone code.
        /// </summary>
        private TimeZoneHelper TimeZoneHelper { get; set; }
        /// <summary>
        /// Main record for the case, set in ExecuteAction; every later step reads it, and
        /// UpdateManagementBlocks saves it back through the data service or the session service,
        /// whichever it came from.
        /// </summary>
        public DataRecordSource MainDataRecordSource { get; set; }
        /// <summary>
        /// Record of the completed instrument, fetched under GetJoinedKeyValue by whichever of
        /// GetDialResult, UpdateFieldSelectionItems or UpdateAppMana runs first, then reused.
        /// </summary>
        public DataRecordSource CompletedDataRecordSource { get; set; }

        #endregion

        /// <summary>
        /// The clock is passed in so that "now" can be controlled; the configuration is loaded
        /// before the data model because its MetaFileName names the cached meta entity to fetch.
        /// </summary>
        internal DoSurveyCompletedAction(ISurveyCompletedAction action, IClock clock)
            : base(action)
        {
            Clock = clock;
            CompletedSurveyConfig = GetInstrumentConfiguration(Action.GetCompletedSurvey().CompletedInstrumentId);
            TimeZoneHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);
            CompletedSurveyTreatment = GetTreatment(CatiSpecification, Action.GetCompletedSurvey());

            // The as-cast leaves CompletedDataModel null when the cached entity is not an
            // IPreparedDatamodel.
            CompletedDataModel =
                CacheContext.CacheInstance.GetMetaEntity(CompletedSurveyConfig.MetaFileName, true) as IPreparedDatamodel;
        }

        /// <summary>
        /// Uses a UtcClock, so appointment and call times are worked out from the current UTC time.
        /// </summary>
        internal DoSurveyCompletedAction(ISurveyCompletedAction action)
            : this(action, new UtcClock())
        { }

        /// <summary>
        /// Sets nothing, so the clock, configuration, treatment and data model stay at their
        /// defaults until assigned.
        /// </summary>
        public DoSurveyCompletedAction()
        { }

        /// <summary>
        /// Reads an override dial result from the completed survey, either as a treatment name or
        /// as a zero-based integer. If the survey implements the name interface the integer
        /// interface is never checked. Returns null when neither interface is present, the value is
        /// empty or null, or it does not match a Treatment member.
        /// </summary>
        internal Treatment? GetOverrideDialResult(ICatiCompletedSurvey completedSurvey)
        {
            if (completedSurvey is IHasOverrideDialResult)
            {
                var dialResult = ((IHasOverrideDialResult)completedSurvey).OverrideDialResult;
                if (!string.IsNullOrEmpty(dialResult))
                {
                    // Enum.IsDefined with a string matches member names exactly and with case, so
                    // "dial" or a numeric string such as "3" gives null rather than a treatment.
                    if (Enum.IsDefined(typeof(Treatment), dialResult))
                    {
                        return (Treatment)Enum.Parse(typeof(Treatment), dialResult);
                    }
                }
            }
            else if (completedSurvey is IHasOverrideDialResultAsInt)
            {
                var dialResultAsInt = ((IHasOverrideDialResultAsInt)completedSurvey).OverrideDialResult;
                if (dialResultAsInt != null)
                {
                    //IDs in dialogue logic start at 0, so 1 is added so its compatible with the dial results defined in the runtime panel
                    var dialResult = dialResultAsInt.Value + 1;
                    // Example: an override of 2 becomes 3 and is returned only if 3 is a defined
                    // Treatment value; otherwise the method falls through to null.
                    if (Enum.IsDefined(typeof(Treatment), dialResult))
                    {
                        return (Treatment)dialResult;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Branches on the end reason and treatment, with each branch updating the daybatch, the
        /// CatiMana blocks and the history, and then fills in start fields when the response
        /// continues with another instrument. The error return is the only path that does not set
        /// ResultCode.Ok; an exception from UpdateDaybatch, for a missing daybatch entry,
        /// propagates out.
        /// </summary>
        public override void ExecuteAction(IActionResponse response)
        {
            Treatment? dialResultFromDataModel = null;
            // First read is only used to look for a call result, and only counts when the record
            // came from the session service; a record from the data service leaves
            // dialResultFromDataModel null.
            var currentDataRecordSource = GetDataRecord(MainDataModel, Action.MainInstrumentId, this.Action.GetCompletedSurvey().MainPrimaryKeyValue, MainInstrumentConfiguration.ServerParkName, false);
            if (currentDataRecordSource != null && currentDataRecordSource.Source == RecordSource.SessionService)
            {
                var callResult = currentDataRecordSource.DataRecord.GetFieldValue<IEnumerationValue>("CatiMana.CatiCall.CallResult");
                if (callResult != null && callResult.AnswerStatus == AnswerStatus.Response)
                {
                    // The enumeration's number is cast straight to Treatment, so the CallResult
                    // codes must line up with the Treatment values.
                    dialResultFromDataModel = (Treatment)callResult.Value;
                }
            }

            // The flag is true only when the survey ended as Completed and the completed
            // instrument is the main instrument itself; it is passed as GetDataRecord's last
            // argument on the second read.
            var needFlip = (Action.GetCompletedSurvey().EndReason == EndReason.Completed) && Action.GetCompletedSurvey().CompletedInstrumentId.Equals(Action.MainInstrumentId);
            // Replaces the earlier read and becomes the shared record used by every branch below.
            MainDataRecordSource = GetDataRecord(MainDataModel, Action.MainInstrumentId, this.Action.GetCompletedSurvey().MainPrimaryKeyValue, MainInstrumentConfiguration.ServerParkName, needFlip);
            // Without a main record nothing else can be updated, so the response closes with an
            // error and the daybatch is left untouched.
            if (MainDataRecordSource == null || MainDataRecordSource.DataRecord == null)
            {
                response.NextAction = ContinueActionKind.Close;
                response.GetResult().SetResult(ResultCode.Error);
                response.GetResult().ErrorMessage = string.Format("Could not get datarecord for primary key {0}", this.Action.GetCompletedSurvey().MainPrimaryKeyValue);                
                return;
            }
            
            //// Evaluate completed survey
            //// Update status in daybatch
            
            var completedSurveyTreatment = dialResultFromDataModel ?? CompletedSurveyTreatment;

            // A call result answered in the record wins over the specification's treatment: if the
            // record says Appointment while the specification says Dial, the appointment branch
            // runs.
            if (Action.GetCompletedSurvey().EndReason == EndReason.Completed)
            {
                if (completedSurveyTreatment != null)
                {
                    if (completedSurveyTreatment.Value == Treatment.Dial)
                    {
                        this.DialSurveyCompleted(response);
                    }
                    else if(completedSurveyTreatment.Value == Treatment.Questionnaire)
                    {
                        this.MainSurveyCompleted(response);
                    }
                    else if(completedSurveyTreatment.Value == Treatment.Appointment)
                    {
                        this.AppointmentSurveyCompleted(response);
                    }
                    else
                    {
                        // Any other treatment, such as NonResponse, ends the case here: the
                        // response closes and the daybatch, management blocks and history are
                        // updated directly.
                        response.NextAction = ContinueActionKind.Close;
                        if (response is IHasDialResult)
                        {
                            ((IHasDialResult)response).DialResult = completedSurveyTreatment.Value.ToString();
                        }

                        // The counters are copied before UpdateDaybatch changes NrOfBusyDials,
                        // because the dial-history record is looked up by the values it had when
                        // the dial started.
                        var origDaybatchEntry = DaybatchFile.GetEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue);
                        var origCallNumber = origDaybatchEntry.NrOfCalls;
                        var origDialNumber = origDaybatchEntry.NrOfDials;
                        var origBusyDials = origDaybatchEntry.NrOfBusyDials;

                        var dbEntry = this.UpdateDaybatch(completedSurveyTreatment.Value);
                        var catiMana = this.UpdateManagementBlocks(dbEntry, completedSurveyTreatment.Value);                        
                        this.DaybatchFile.UpdateCaseInfoRecord(dbEntry.PrimaryKey, catiMana);

                        // When no history record matches those counters, an error event is written
                        // instead so the outcome is still traceable.
                        if (DaybatchFile.DialHistoryRecordExists(dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials))
                        {
                            var appointmentInfo = string.Empty; // when completing with other treatments there can't be an appointment, so pass empty string
                            var assistantName = string.Empty;   // there is no way to get the assistant name, so pass empty string
                            var writeToHistFieldData = GetWriteToHistFieldData(MainDataRecordSource.DataRecord);
                            DaybatchFile.UpdateDialHistory(Action.MainInstrumentId, dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials, catiMana, GetDialHistoryStatus(completedSurveyTreatment.Value, EndReason.Completed), appointmentInfo, assistantName, writeToHistFieldData, string.Empty);                            
                        }
                        else
                        {
                            this.DaybatchFile.AddEventsRecord(EventType.Error, dbEntry.PrimaryKey, null, null, this.Action.GetCompletedSurvey().InterviewerName, string.Format("UpdateDialHistory (Treatment {0} Completed)", completedSurveyTreatment.Value.ToString()), false, string.Format("Dial History record for key {0} with callNumber {1}, dialNumber {2} and busyDials {3} not found", dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials));                         
                        }
                    }
                }
                else
                {
                    // With no known treatment, only the daybatch entry is touched: it gets
                    // NoNeedToday, a fresh DialTime and zero busy dials, and no history or
                    // management block is written.
                    UpdateDaybatch();
                }
            }
            else
            {
                // Aborted sessions may be redirected to another treatment; all other non-completed
                // cases are revoked through ResetDaybatchEntry.
                if (Action.GetCompletedSurvey().EndReason == EndReason.Aborted)
                {
                    if (CompletedSurveyTreatment != null)
                    {                        
                        //// Evaluate override dial result for aborted/incomplete questionnaires/appointments/dials
                        //// Evaluate another questionnaire, questionnaire server can override dial result
                        //// in case the survey was not completed
                        var overrideDialResult = GetOverrideDialResult(Action.GetCompletedSurvey());
                        // An override equal to the specification's own treatment counts as no
                        // override, so for example a Dial survey aborted with an override of Dial
                        // is revoked.
                        if (overrideDialResult != null && overrideDialResult.Value != CompletedSurveyTreatment)                        
                        {
                            this.SurveyAbortOverride(response);
                        }
                        else
                        {
                            // Returns the case to its future status, provided it is still
                            // BeingTreated.
                            this.ResetDaybatchEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue, new CatiMana(this.MainDataRecordSource.DataRecord));
                        }
                    }
                    else
                    {
                        this.ResetDaybatchEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue, new CatiMana(this.MainDataRecordSource.DataRecord));
                    }
                }
                else
                {
                    // Expired sessions and any other non-completed end reason end up here.
                    this.ResetDaybatchEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue, new CatiMana(this.MainDataRecordSource.DataRecord));
                }

                // Expired sessions call ReportUserLogout after the reset.
                if (Action.GetCompletedSurvey().EndReason == EndReason.Expired)
                {
                    ReportUserLogout();
                }
            }

            // Only DialSurveyCompleted's non-closing path and SurveyAbortOverride set Continue,
            // and both put the instrument to start next into response.InstrumentId.
            if (response.NextAction == ContinueActionKind.Continue)
            {
                // FirstOrDefault gives null when no configured treatment uses that instrument, in
                // which case no start fields or treatment are put on the response.
                var startInstrumentTreatment = CatiSpecification.SurveyTreatments.FirstOrDefault(x => x.InstrumentId.Equals(response.InstrumentId));
                if (startInstrumentTreatment != null)
                {                        
                    List<UntypedFieldData> startFields = null;
                    string errors;
                    // Start fields are built from the main record through the treatment's field
                    // mappings and replace any set earlier; errors are only traced and do not stop
                    // the response.
                    startFields = GetStartFields(this.MainDataRecordSource.DataRecord, startInstrumentTreatment.FieldMappings, out errors).ToList();
                    response.StartFields = startFields;
                    if (!string.IsNullOrEmpty(errors))
                    {
                        Trace.TraceError("Errors in GetStartFields: " + errors);
                    }
                }
                
                //// Get treatment for callback questionnaire, questionnaire server
                if (startInstrumentTreatment != null && response is IHasTreatment)
                {
                    ((IHasTreatment)response).Treatment = startInstrumentTreatment.Treatment.ToString();
                }
            }

            // Reached by every path except the missing-record return, including those that closed
            // the response.
            response.GetResult().SetResult(ResultCode.Ok);
        }        

        public override void BeforeAction()
        {
            base.BeforeAction();
        }

        /// <summary>
        /// User activity is reported only when the interview continues with another instrument.
        /// </summary>
        public override void AfterAction(IActionResponse response)
        {
            base.AfterAction(response);
            if (response.NextAction == ContinueActionKind.Continue)
            {
                this.ReportUserActivity();
            }
        }

        private void ReportUserLogout()
        {

        }

        /// <summary>
        /// Builds the status text for a dial-history entry from the end reason and treatment.
        /// Example: Completed with Busy or Dial gives "Finished (No contact)", Aborted with Dial
        /// gives "Aborted dial survey", and an end reason outside the three cases gives "Unknown".
        /// </summary>
        private string GetDialHistoryStatus(Treatment treatment, EndReason endReason)
        {
            switch (endReason)
            {
                case EndReason.Completed:
                    switch (treatment)
                    {
                        case Treatment.Questionnaire:
                            return "Completed";
                        case Treatment.Appointment:
                            return "Finished (Appointment made)";
                        case Treatment.NonResponse:
                            return "Finished (Non response)";
                        default:
                            return "Finished (No contact)";
                    }
                case EndReason.Aborted:
                    switch (treatment)
                    {
                        case Treatment.Questionnaire:
                            return "Aborted questionnaire";
                        case Treatment.Appointment:
                            return "Aborted appointment";
                        default:
                            return "Aborted dial survey";
                    }
                case EndReason.Expired:
                    switch(treatment)
                    {
                        case Treatment.Questionnaire:
                            return "Timed out during questionnaire";
                        case Treatment.Appointment:
                            return "Timed out during appointment";
                        default:
                            return "Timed out during dial survey";
                    }
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Handles a finished dial survey: reads the dial outcome from the completed record, copies
        /// edit-allowed fields into the main record, and then either closes the case or hands it to
        /// the treatment configured for that outcome.
        /// </summary>
        private void DialSurveyCompleted(IActionResponse response)
        {            
            // Loads CompletedDataRecordSource if needed; the result is Others when the dial result
            // field has no answer.
            this.DialResult = this.GetDialResult();
            var updateInfo = string.Empty;
            
            if (response is IHasDialResult)
            {
                ((IHasDialResult)response).DialResult = this.DialResult.ToString();
            }

            // A failure while copying fields is logged as an event and traced but does not stop
            // the dial result from being processed; updateInfo keeps whatever was written before
            // the failure, because it is an out parameter.
            try
            {
                this.UpdateFieldSelectionItems(out updateInfo);
            }
            catch (Exception error)
            {
                Trace.TraceError("Error in UpdateFieldSelectionItems" + error);
                DaybatchFile.AddEventsRecord(EventType.Error, GetEventsPrimaryKey(), null, null, GetEventsUser(), "Survey completed", false, "Error while updating field selection items. Please make sure your select fields are mapped correctly.");
            }

            // Example: Busy with no Busy treatment configured closes the case, while a configured
            // Busy treatment goes to the else branch and starts that treatment's instrument.
            if (DialComplete(this.DialResult.Value))
            {                
                response.NextAction = ContinueActionKind.Close;
                // Counters are taken before UpdateDaybatch because the history record is keyed by
                // the values from when the dial started.
                var origDaybatchEntry = DaybatchFile.GetEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue);
                var origDialNumber = origDaybatchEntry.NrOfDials;
                var origCallNumber = origDaybatchEntry.NrOfCalls;
                var origBusyDials = origDaybatchEntry.NrOfBusyDials;
                var dbEntry = UpdateDaybatch(this.DialResult.Value);
                var catiMana = UpdateManagementBlocks(dbEntry, this.DialResult.Value);                
                DaybatchFile.UpdateCaseInfoRecord(dbEntry.PrimaryKey, catiMana);
                var dialHistoryRecordExists = this.DaybatchFile.DialHistoryRecordExists(dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials);                            
                if(dialHistoryRecordExists)
                {
                    var appointmentInfo = string.Empty; // when completing dial there is no appointment, so pass empty string                    
                    var writeToHistFieldData = GetWriteToHistFieldData(this.MainDataRecordSource.DataRecord);
                    DaybatchFile.UpdateDialHistory(dbEntry.InstrumentId, dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials, catiMana, GetDialHistoryStatus(this.DialResult.Value, Action.GetCompletedSurvey().EndReason), appointmentInfo, updateInfo, 
                        writeToHistFieldData, string.Empty);                        
                }
                else
                {
                    DaybatchFile.AddEventsRecord(EventType.Error, dbEntry.PrimaryKey, null, null, this.Action.GetCompletedSurvey().InterviewerName, "UpdateDialHistory (Dial Completed)", false, string.Format("Dial History record for key {0} with callNumber {1}, dialNumber {2} and busyDials {3} not found", dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials));                         
                }
            }
            else
            {
                // No UpdateDaybatch happens on this path, so the entry keeps its status and
                // counters while the next instrument runs.
                response.NextAction = ContinueActionKind.Continue;
                
                //// Evaluate another questionnaire, questionnaire server can override dial result
                var treatment = this.GetTreatment(this.CatiSpecification, this.DialResult.Value);
                    
                // The entry is read as it stands, so its counters are still those of the dial in
                // progress.
                var dbEntry = this.DaybatchFile.GetEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue);
                ICatiMana catiMana = new CatiMana(this.MainDataRecordSource.DataRecord);

                // skipUpdatesForDial only builds a CatiMana from the main record; no block is
                // changed and nothing is saved.
                catiMana = this.UpdateManagementBlocks(dbEntry, this.DialResult.Value, skipUpdatesForDial: true);
                // When the treatment has no instrument, no instrument, key or history update is
                // set here even though NextAction is Continue.
                if (treatment != null && treatment.InstrumentId != Guid.Empty)
                {
                    response.InstrumentId = treatment.InstrumentId;
                    response.ParallelName = treatment.ParallelName;
                    response.KeyValue = new KeyValueKey() { KeyValue = Action.GetCompletedSurvey().MainPrimaryKeyValue };
                    
                    var dialNumber = dbEntry.NrOfDials;
                    // Prefers the busy count stored in PreviousCallInfo so the lookup matches the
                    // values the history record was created with.
                    var busyDials = GetNrOfBusyDials(dbEntry);
                    var callNumber = dbEntry.NrOfCalls;
                    if (this.DaybatchFile.DialHistoryRecordExists(dbEntry.PrimaryKey, callNumber, dialNumber, busyDials))
                    {
                        var assistantName = string.Empty; // when a new dial is being started the assistantName is not know, so pass empty string
                        var writeToHistFieldData = GetWriteToHistFieldData(this.MainDataRecordSource.DataRecord);
                        // The history status and the last argument are both the name of the next
                        // treatment rather than a finished status.
                        DaybatchFile.UpdateDialHistory(dbEntry.InstrumentId, dbEntry.PrimaryKey, callNumber, dialNumber, busyDials, catiMana, treatment.Treatment.ToString(), assistantName, updateInfo, writeToHistFieldData, treatment.Treatment.ToString());
                    }
                    else
                    {
                        this.DaybatchFile.AddEventsRecord(EventType.Error, dbEntry.PrimaryKey, null, null, this.Action.GetCompletedSurvey().InterviewerName, string.Format("UpdateDialHistory (Start next treatment ({0}))", treatment.Treatment.ToString()), false, string.Format("Dial History record for key {0} with callNumber {1}, dialNumber {2} and busyDials {3} not found", dbEntry.PrimaryKey, callNumber, dialNumber, busyDials));                         
                    }
                }
            }
        }

        /// <summary>
        /// Handles a completed questionnaire: the entry is closed for today with Questionnaire as
        /// outcome, the management blocks are updated and saved, and the history entry is marked
        /// "Completed".
        /// </summary>
        private void MainSurveyCompleted(IActionResponse response)
        {
            if (response is IHasDialResult)
            {
                ((IHasDialResult)response).DialResult = Treatment.Questionnaire.ToString();
            }

            // UpdateDaybatch(Questionnaire) leaves NoNeedToday and sets NrOfBusyDials to 0.
            var dbEntry = this.UpdateDaybatch(Treatment.Questionnaire);
            var catiMana = this.UpdateManagementBlocks(dbEntry, Treatment.Questionnaire);                
            DaybatchFile.UpdateCaseInfoRecord(dbEntry.PrimaryKey, catiMana);
            
            int callNumber = dbEntry.NrOfCalls;
            int dialNumber = dbEntry.NrOfDials;
            // Because NrOfBusyDials was just zeroed, the busy count used for the history lookup
            // comes from PreviousCallInfo when that holds three parts.
            int busyDials = GetNrOfBusyDials(dbEntry);
            
            var dialHistoryRecordExists = this.DaybatchFile.DialHistoryRecordExists(dbEntry.PrimaryKey, callNumber, dialNumber, busyDials);            
            if (dialHistoryRecordExists)
            {
                var appointmentInfo = string.Empty; // when completing with questionnaire there can't be an appointment, so pass empty string                    
                var assistantName = string.Empty; // when completing with a questionnaire the assistantName is unknown, so pass empty string
                var writeToHistFieldData = GetWriteToHistFieldData(this.MainDataRecordSource.DataRecord);
                DaybatchFile.UpdateDialHistory(dbEntry.InstrumentId, dbEntry.PrimaryKey, callNumber, dialNumber, busyDials, catiMana, GetDialHistoryStatus(Treatment.Questionnaire, EndReason.Completed), appointmentInfo, 
                    assistantName, writeToHistFieldData, string.Empty);                    
            }
            else
            {
                DaybatchFile.AddEventsRecord(EventType.Error, dbEntry.PrimaryKey, null, null, this.Action.GetCompletedSurvey().InterviewerName, "UpdateDialHistory (Questionnaire completed)", false, string.Format("Dial History record for key {0} with callNumber {1}, dialNumber {2} and busyDials {3} not found", dbEntry.PrimaryKey, callNumber, dialNumber, busyDials));                         
            }            
        }
        
        /// <summary>
        /// Redirects an aborted session to the treatment named by the override dial result, when
        /// that treatment has an instrument; otherwise the response is left unchanged and the case
        /// is not revoked.
        /// </summary>
        private void SurveyAbortOverride(IActionResponse response)
        {                     
            if (this.GetOverrideDialResult(Action.GetCompletedSurvey()).HasValue)
            {
                var newTreatment = this.GetOverrideDialResult(Action.GetCompletedSurvey()).Value;
                var treatment = this.GetTreatment(this.CatiSpecification, newTreatment);
               
                if (treatment != null && treatment.InstrumentId != Guid.Empty)
                {
                   //// Need to update some fields before starting a new questionnaire or dial.                    
                    response.NextAction = ContinueActionKind.Continue;
                    response.InstrumentId = treatment.InstrumentId;
                    response.ParallelName = treatment.ParallelName;
                    response.KeyValue = new KeyValueKey() { KeyValue = Action.GetCompletedSurvey().MainPrimaryKeyValue };

                    try
                    {
                        // Reads the main record again with the last argument false, independently
                        // of MainDataRecordSource.
                        var mainDataRecordSource = GetDataRecord(MainDataModel, Action.MainInstrumentId, Action.GetCompletedSurvey().MainPrimaryKeyValue, MainInstrumentConfiguration.ServerParkName, false);
                        if (mainDataRecordSource != null)
                        {
                            string errors;                            
                            // ExecuteAction later replaces these start fields with ones built from
                            // MainDataRecordSource when it finds a treatment for the same
                            // instrument.
                            response.StartFields = GetStartFields(mainDataRecordSource.DataRecord, treatment.FieldMappings, out errors);
                            if (!string.IsNullOrEmpty(errors))
                            {
                                Trace.TraceError("Errors in GetStartFields: " + errors);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }                    
                }
            }
        }        
        
        /// <summary>
        /// Returns the busy-dial count, taken from the third part of PreviousCallInfo when that
        /// holds exactly three semicolon-separated parts. Example: "4;2;1" gives 1; with any other
        /// part count, NrOfBusyDials is used. A non-numeric third part gives 0, because
        /// int.TryParse sets its out value to 0 when it fails.
        /// </summary>
        private int GetNrOfBusyDials(DaybatchFileEntry dbEntry)
        {
            var busyDials = dbEntry.NrOfBusyDials;

            //// In case the DaybatchFileEntry or CaseInfo & CatiMana in Daybatch have not been updated
            var prevCallInfo = dbEntry.PreviousCallInfo;
            if (!string.IsNullOrEmpty(prevCallInfo))
            {
                var prevCallParts = prevCallInfo.Split(new[] { ';' });
                if (prevCallParts.Length == 3)
                {
                    int.TryParse(prevCallParts[2], out busyDials);
                }
            }

            return busyDials;
        }
        
        /// <summary>
        /// Handles a completed appointment survey: the entry is first closed for today, the
        /// appointment is read into the management blocks, and the entry is reopened for today if
        /// the appointment falls on the current day.
        /// </summary>
        private void AppointmentSurveyCompleted(IActionResponse response)
        {
            var dbEntry = this.UpdateDaybatch(Treatment.Appointment);
            if (response is IHasDialResult)
            {
                ((IHasDialResult)response).DialResult = Treatment.Appointment.ToString();
            }
            
            var catiMana = UpdateManagementBlocks(dbEntry, Treatment.Appointment);                
            DaybatchFile.UpdateCaseInfoRecord(dbEntry.PrimaryKey, catiMana);

            // Today's date is taken in Cati time so it compares with the appointment dates read
            // from the record.
            var now = this.TimeZoneHelper.ConvertUtcToCatiTime(Clock.GetCurrent());

            var startDate = catiMana.CatiAppoint.DateStart;
            // Start moment is the start date plus the time-of-day part of TimeStart, converted
            // from the case's time zone to Cati time.
            var startDateTime = TimeZoneHelper.ConvertToCatiTime(startDate.Date.Add(catiMana.CatiAppoint.TimeStart.TimeOfDay), dbEntry.TimeZoneCode);
            // An unset DateEnd is DateTime.MaxValue and falls back to DateStart; a set DateEnd
            // before DateStart is raised to DateStart, so start on the 10th and end on the 8th
            // gives the 10th.
            var endDate = catiMana.CatiAppoint.DateEnd < DateTime.MaxValue ? DateTool.Max(catiMana.CatiAppoint.DateEnd, startDate) : catiMana.CatiAppoint.DateStart;
            var endDateTime = TimeZoneHelper.ConvertToCatiTime(endDate.Add(catiMana.CatiAppoint.TimeEnd.TimeOfDay), dbEntry.TimeZoneCode);
            var origCallNumber = dbEntry.NrOfCalls;
            var origDialNumber = dbEntry.NrOfDials;
            var origBusyDials = GetNrOfBusyDials(dbEntry);

            // Reopens the entry for today when a CertainDate appointment starts today, a Period
            // appointment both starts and ends today, or the entry is NoNeedToday and today is the
            // last survey day. UpdateDaybatch(Appointment) has just set NoNeedToday, so that third
            // case applies whenever today is the last survey day.
            if (((catiMana.CatiAppoint.AppointType == AppointType.CertainDate) && (now.Date == startDate.Date)) ||
                ((catiMana.CatiAppoint.AppointType == AppointType.Period) && (now.Date == startDate.Date) && (now.Date == endDate.Date)) ||
                ((dbEntry.StatusCode == EntryStatusCode.NoNeedToday) && (now.Date == this.CatiSpecification.SurveyDaysCollection.LastSurveyDay.Date.ActualDate.Date)))
            {
                dbEntry.StatusCode = EntryStatusCode.NewAppointmentForToday;
                // Dials are counted afresh for the new appointment slot.
                dbEntry.NrOfDials = 0;

                // Start and end are only applied when set, that is start after MinDbDate and end
                // before DateTime.MaxValue.
                if (startDateTime > MinDbDate)
                {
                    dbEntry.StartTime = startDateTime;
                }

                if (endDateTime < DateTime.MaxValue)
                {
                    JulianDate day = new JulianDate(DaybatchFile.DayForDaybatch);
                    // The end is capped at the last call time of the daybatch day in the case's
                    // time zone.
                    dbEntry.EndTime = DateTool.Min(GetLastCallTime(dbEntry.TimeZoneCode, day), endDateTime);
                }

                // CertainDate becomes HardAppoint, Period and DayOfWeek become MediumAppoint, and
                // any other type Default.
                if (catiMana.CatiAppoint.AppointType == AppointType.CertainDate)
                {
                    dbEntry.FutureStatusCode = EntryStatusCode.HardAppoint;
                }
                else if (catiMana.CatiAppoint.AppointType == AppointType.Period || catiMana.CatiAppoint.AppointType == AppointType.DayOfWeek)
                {
                    dbEntry.FutureStatusCode = EntryStatusCode.MediumAppoint;
                }
                else
                {
                    dbEntry.FutureStatusCode = EntryStatusCode.Default;
                }

                // Second write of the entry, after UpdateDaybatch; only happens when the
                // appointment is for today.
                DaybatchFile.UpdateDaybatchRecord(dbEntry, true);
            }

            // These counters were read after UpdateDaybatch, with busy dials recovered through
            // PreviousCallInfo, and locate the history record created for this dial.
            if (DaybatchFile.DialHistoryRecordExists(dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials))
            {
                var appointmentInfo = this.GetAppointmentInfo(catiMana);
                var assistantName = string.Empty; // assistant name is not know when you get an appointment, because it's not saved in the data
                var writeToHistFieldData = GetWriteToHistFieldData(this.MainDataRecordSource.DataRecord);
                DaybatchFile.UpdateDialHistory(Action.MainInstrumentId, dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials, catiMana, GetDialHistoryStatus(Treatment.Appointment, EndReason.Completed), appointmentInfo, 
                    assistantName, writeToHistFieldData, string.Empty);                    
            }
            else
            {
                DaybatchFile.AddEventsRecord(EventType.Error, dbEntry.PrimaryKey, null, null, this.Action.GetCompletedSurvey().InterviewerName, "UpdateDialHistory (Appointment completed)", false, string.Format("Dial History record for key {0} with callNumber {1}, dialNumber {2} and busyDials {3} not found", dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials));
            }
        }
        
        /// <summary>
        /// 60 * 24 = 1440 minutes, minus one gives 23:59 on the given day; virtual so a subclass
        /// can change the end of the daybatch day.
        /// </summary>
        public virtual DateTime GetLastTimeForDb(JulianDate day)
        {
            var lastTimeForDb = 60 * 24;
            return day.ActualDate.Date.AddMinutes(lastTimeForDb - 1);
        }

        /// <summary>
        /// DoNotCallAfter is read as minutes after midnight: 1260 gives 1259 minutes, 20:59 on that
        /// day, converted from the case's time zone to Cati time. A value of zero or less falls
        /// back to 23:59 without conversion.
        /// </summary>
        public virtual DateTime GetLastCallTime(string timeZoneCode, JulianDate day)
        {
            var lastTimeForDb = GetLastTimeForDb(day);
            var lastTimeToStartCall = CatiSpecification.TimeZoneCollection.DoNotCallAfter;
            if (lastTimeToStartCall > 0)
            {
                return TimeZoneHelper.ConvertToCatiTime(day.ActualDate.Date.AddMinutes(lastTimeToStartCall - 1), timeZoneCode);
            }

            return lastTimeForDb;
        }
        
        /// <summary>
        /// True for a no-contact or non-response outcome that no survey treatment is configured to
        /// handle; Questionnaire, Appointment and Dial always give false.
        /// </summary>
        private bool DialComplete(Treatment treatment)
        {
            return
                (treatment == Treatment.NoAnswer ||
                treatment == Treatment.Busy ||
                treatment == Treatment.AnsweringService ||
                treatment == Treatment.Disconnected ||
                treatment == Treatment.NonResponse ||
                treatment == Treatment.Others) &&
                !this.CatiSpecification.SurveyTreatments.Any(t => t.Treatment == treatment);
        }

        /// <summary>
        /// Updates the entry with no treatment: NoNeedToday, current DialTime and zero busy dials.
        /// </summary>
        public DaybatchFileEntry UpdateDaybatch()
        {
            return UpdateDaybatch(null);
        }

        /// <summary>
        /// Gets the case's daybatch entry, stamps it with the current time and sets the status for
        /// the outcome, then persists it. Throws when the entry does not exist. Busy dials are
        /// reset to 0 for every outcome except Busy, which adds one: an entry with 2 busy dials and
        /// a Busy result gets 3 and status Busy, while NoAnswer gives status NoAnswer and 0 busy
        /// dials.
        /// </summary>
        private DaybatchFileEntry UpdateDaybatch(Treatment? treatment)
        {
            DaybatchFileEntry dbEntry = this.DaybatchFile.GetEntry(Action.GetCompletedSurvey().MainPrimaryKeyValue);
            if (dbEntry == null)
            {
                throw new Exception(string.Format("Cannot update Daybatch because entry with id '{0}' cannot be found.", Action.GetCompletedSurvey().MainPrimaryKeyValue));
            }

            dbEntry.DialTime = Clock.GetCurrent();
            dbEntry.StatusCode = EntryStatusCode.NoNeedToday;

            var tempBusyDials = 0;
            if (treatment != null)
            {
                if (treatment == Treatment.NoAnswer ||
                    treatment == Treatment.Busy ||
                    treatment == Treatment.AnsweringService ||
                    treatment == Treatment.Disconnected ||
                    treatment == Treatment.Others)
                {
                    switch (treatment.Value)
                    {
                        case Treatment.NoAnswer:
                            dbEntry.StatusCode = EntryStatusCode.NoAnswer;
                            break;
                        case Treatment.Busy:
                            dbEntry.StatusCode = EntryStatusCode.Busy;
                            tempBusyDials = dbEntry.NrOfBusyDials + 1;
                            break;
                        case Treatment.AnsweringService:
                            dbEntry.StatusCode = EntryStatusCode.NoNeedToday;

                            // The scheduler parameters come from the appointment type matching the
                            // entry's future status; when they allow same-day answering-machine
                            // calls the entry gets NoAnswer, otherwise or when no parameters exist
                            // it stays NoNeedToday.
                            var appointType = DaybatchScheduler.StatusToAppointType(dbEntry.FutureStatusCode);
                            var schedulerParams = DaybatchScheduler.GetSchedulerParameters(appointType, this.CatiSpecification);
                            if (schedulerParams != null)
                            {
                                if (!schedulerParams.NoSameDayAnsweringsMachineCalls)
                                {
                                    dbEntry.StatusCode = EntryStatusCode.NoAnswer;
                                }
                            }
                            break;
                        case Treatment.Disconnected:
                        case Treatment.Others:
                            dbEntry.StatusCode = EntryStatusCode.NoNeedToday;
                            break;
                    }
                }
            }

            // Persisted for every treatment, including null.
            dbEntry.NrOfBusyDials = tempBusyDials;
            DaybatchFile.UpdateDaybatchRecord(dbEntry, true);
            return dbEntry;
        }

        /// <summary>
        /// Restores NrOfCalls, NrOfDials and NrOfBusyDials from a "calls;dials;busy"
        /// PreviousCallInfo string and always clears that string. Example: "3;1;0" sets calls 3,
        /// dials 1, busy 0; a string with another part count only gets cleared. Unlike
        /// GetNrOfBusyDials, Convert.ToInt32 throws when a part is not numeric.
        /// </summary>
        private void ResetCallInfo(DaybatchFileEntry entry)
        {
            var prevCallInfo = entry.PreviousCallInfo;

            //// In case the DaybatchFileEntry does not hold the call info save values, retrieve from CallInfo block
            if (!string.IsNullOrEmpty(prevCallInfo))
            {
                var prevCallParts = prevCallInfo.Split(new[] { ';' });
                if (prevCallParts.Length == 3)
                {
                    entry.NrOfCalls = System.Convert.ToInt32(prevCallParts[0]);
                    entry.NrOfDials = System.Convert.ToInt32(prevCallParts[1]);
                    entry.NrOfBusyDials = System.Convert.ToInt32(prevCallParts[2]);
                }
            }

            entry.PreviousCallInfo = string.Empty;
        }

        /// <summary>
        /// Revokes a case that is still BeingTreated: its status goes back to FutureStatusCode, the
        /// saved call counters are restored, an information event is written and the history entry
        /// is closed. Entries in any other status, or missing entries, are left alone with no
        /// event.
        /// </summary>
        private void ResetDaybatchEntry(string primaryKey, CatiMana catiMana)
        {
            var dbEntry = DaybatchFile.GetEntry(primaryKey);
            if (dbEntry != null && dbEntry.StatusCode == EntryStatusCode.BeingTreated)
            {
                var prevStatusCode = dbEntry.StatusCode;
                dbEntry.StatusCode = dbEntry.FutureStatusCode;

                // Counters are captured before ResetCallInfo overwrites them, since the history
                // record is keyed by the values of the dial being revoked.
                int origCallNumber = dbEntry.NrOfCalls;
                int origDialNumber = dbEntry.NrOfDials;
                int origBusyDials = GetNrOfBusyDials(dbEntry);

                ResetCallInfo(dbEntry);

                DaybatchFile.UpdateDaybatchRecord(dbEntry, true);
                DaybatchFile.AddEventsRecord(EventType.Information, Action.GetCompletedSurvey().MainPrimaryKeyValue, prevStatusCode, dbEntry.StatusCode, Action.GetCompletedSurvey().InterviewerName, GetEventsActionName(), true, "Case revoked (statuscode reset to " + dbEntry.StatusCode.ToString() + ")");

                if (DaybatchFile.DialHistoryRecordExists(dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials))
                {
                    var appointmentInfo = string.Empty; // when a case is revoked the appointment is deleted, so pass empty string
                    var assistantName = string.Empty;   // the assistantName is not known after a case is revoked, so pass empty string
                    var writeToHistFieldData = string.Empty; // the revoke doesn't query what values were in the mapped fields before, so pass empty string for now
                    // A null CompletedSurveyTreatment is reported as a Dial, so the status reads
                    // as a dial survey outcome.
                    DaybatchFile.UpdateDialHistory(Action.MainInstrumentId, dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials, catiMana, GetDialHistoryStatus(this.CompletedSurveyTreatment ?? Treatment.Dial, Action.GetCompletedSurvey().EndReason), appointmentInfo, 
                        assistantName, writeToHistFieldData, string.Empty);
                }
                else
                {
                    DaybatchFile.AddEventsRecord(EventType.Error, dbEntry.PrimaryKey, null, null, Action.GetCompletedSurvey().InterviewerName, "UpdateDialHistory (Revoking case)", false, string.Format("Dial History record for key {0} with callNumber {1}, dialNumber {2} and busyDials {3} not found", dbEntry.PrimaryKey, origCallNumber, origDialNumber, origBusyDials));                         
                }
            }
        }

        //// Create a new management block
        //// Fill with (new/known) statistics 
        public ICatiMana UpdateManagementBlocks(DaybatchFileEntry dbEntry, Treatment treatment, bool skipUpdatesForDial = false)
        {
            // CaseInfo & CatiMana
            var catiMana = new CatiMana(this.MainDataRecordSource.DataRecord);

            // Unless skipUpdatesForDial is set, the call, slice and appointment blocks are updated
            // in that order and the main record is then saved to where it came from.
            // UpdateSliceMana copies the dial time from RegsCalls[0], so it relies on
            // UpdateCallMana running first. With the flag set, the CatiMana is returned without
            // any change or save.
            if (!skipUpdatesForDial)
            {
                UpdateCallMana(catiMana, dbEntry, treatment);
                UpdateSliceMana(catiMana, dbEntry, treatment);
                
                // Update appointment management
                if (treatment == Treatment.Appointment)
                {
                    // Appointment fields are read only for the Appointment treatment.
                    UpdateAppMana(catiMana, dbEntry);
                }

                // Store CaseInfo & CatiMana
                if (MainDataRecordSource.Source == RecordSource.DataService)
                {
                    // Records from the data service are saved as the compressed record plus the
                    // values of its key named "PRIMARY".
                    var action = new SaveDataAction
                    {
                        State = new DataState
                        {
                            InstrumentId = Action.MainInstrumentId,
                            IsCati = true,
                            ServerPark = MainInstrumentConfiguration.ServerParkName
                        }
                    };

                    using (var ms = new MemoryStream())
                    {
                        MainDataRecordSource.DataRecord.WriteCompressedData(ms);
                        action.CompressedData = ms.GetBuffer();
                    };
                    var primaryKey = MainDataRecordSource.DataRecord.Keys.FirstOrDefault(k => k.Name == "PRIMARY");

                    var fieldList = new List<FieldData>();
                    foreach (IDataField dataField in primaryKey.Fields)
                    {
                        // Key values that ToFieldData cannot convert come back null and are left
                        // out of the field list.
                        var fieldData = DataValueConvert.ToFieldData(dataField.Name, dataField.Value);
                        if (fieldData != null)
                        {
                            fieldList.Add(fieldData);
                        }
                    }

                    action.Fields = fieldList;
                    ((IDataServiceMarch2013)this.DataService).ExecuteAction(action);
                }
                else if (MainDataRecordSource.Source == RecordSource.SessionService)
                {
                    // Records from the session service have their session content replaced with
                    // the compressed record and are saved through Save2.
                    using (var ms = new MemoryStream())
                    {
                        MainDataRecordSource.DataRecord.WriteCompressedData(ms);
                        MainDataRecordSource.SessionInfo.Content = ms.GetBuffer();
                    };

                    ((ISessionServiceJune2015)this.SessionService).Save2(MainDataRecordSource.SessionInfo);
                }
            }

            return catiMana;
        }

        /// <summary>
        /// Keeps five call slots in RegsCalls: slot 0 describes the current call, slots 1 to 3 the
        /// earlier ones, and slot 4 receives a copy of slot 0 while the case is on its first call.
        /// Three cases are told apart by the entry's counters: the first dial of the first call,
        /// the first dial of a later call, and any further dial.
        /// </summary>
        private void UpdateCallMana(ICatiMana catiMana, DaybatchFileEntry dbEntry, Treatment treatment)
        {
            // Test extra calls first, if nothing changed return
            if (dbEntry.CallInfoInSyncWithCallMana())
            {
                // Nothing changes when the entry's call info already matches CallMana.
                return;
            }

            var calls = catiMana.CallMana.RegsCalls;
            var now = TimeZoneHelper.ConvertUtcToCatiTime(Clock.GetCurrent());
            // Times in call slots are stored in the case's own time zone, so "now" is converted
            // twice: from UTC to Cati time, then to the case's zone.
            var dbEntryTime = TimeZoneHelper.ConvertTime(now, dbEntry.TimeZoneCode);
            
            // First dial of the case's first call: FirstDay is set to today so later calls can
            // count day numbers from it.
            if (dbEntry.NrOfDials == 1 && catiMana.CallMana.NrOfCall == 0)
            {
                catiMana.CallMana.FirstDay = dbEntryTime.Date;
                catiMana.CallMana.NrOfCall = 1;

                if (calls.Count == 5)
                {
                    // 1st time survey completion (also callback possibly the first time in the survey)
                    calls[0].WhoMade = dbEntry.IssuedTo;
                    // The slots are written only when RegsCalls has exactly five entries;
                    // otherwise only FirstDay and NrOfCall change.
                    calls[0].DayNumber = 1;
                    calls[0].DialTime = TimeZoneHelper.ConvertTime(dbEntry.IssuedAt, dbEntry.TimeZoneCode);
                    calls[0].NrOfDials = 1;
                    calls[0].DialResult = this.ConvertTreatment(treatment);

                    // Last call record
                    calls[0].CopyTo(calls[4]);
                }

                // Returning here keeps NrOfCall at 1 rather than the entry's call count.
                return;
            }

            // no extra calls, possibly new dial survey
            if (dbEntry.NrOfDials == 1 && dbEntry.NrOfCalls > 1)
            {
                // First dial of a later call: slots shift down, 2 to 3, 1 to 2, 0 to 1, in that
                // order so no slot is overwritten before it is copied; the old slot 3 is dropped.
                if (calls.Count == 5)
                {
                    calls[2].CopyTo(calls[3]);
                    calls[1].CopyTo(calls[2]);
                    calls[0].CopyTo(calls[1]);

                    calls[0].WhoMade = dbEntry.IssuedTo;
                    // Day number counts from FirstDay: FirstDay on the 3rd and today the 5th gives
                    // 2 + 1 = 3; a FirstDay after today is capped at today, giving 1.
                    calls[0].DayNumber = (int)(dbEntryTime.Date - DateTool.Min(catiMana.CallMana.FirstDay.Date, dbEntryTime.Date)).TotalDays + 1;
                    calls[0].DialTime = TimeZoneHelper.ConvertTime(dbEntry.IssuedAt, dbEntry.TimeZoneCode);
                    calls[0].NrOfDials = 1;
                    calls[0].DialResult = this.ConvertTreatment(treatment);
                }

                catiMana.CallMana.NrOfCall = dbEntry.NrOfCalls;
            }
            else
            {
                // A later dial within the same call updates slot 0 in place, with the entry's
                // current dial count.
                calls[0].DialResult = this.ConvertTreatment(treatment);
                calls[0].DayNumber = (int)(dbEntryTime.Date - DateTool.Min(catiMana.CallMana.FirstDay.Date, dbEntryTime.Date)).TotalDays + 1;
                calls[0].WhoMade = dbEntry.IssuedTo;
                calls[0].DialTime = TimeZoneHelper.ConvertTime(dbEntry.IssuedAt, dbEntry.TimeZoneCode);
                calls[0].NrOfDials = dbEntry.NrOfDials;

                // Last call record
                if (dbEntry.NrOfCalls == 1)
                {
                    // Slot 4 follows slot 0 only while the case is still on its first call.
                    calls[0].CopyTo(calls[4]);
                }

                catiMana.CallMana.NrOfCall = dbEntry.NrOfCalls;
            }
        }

        /// <summary>
        /// Adds a slice entry, with weekday and dial time, for NoAnswer, AnsweringService and the
        /// first of a run of Busy dials, up to 32 entries. NrOfBusyDials is 1 only on the first
        /// Busy after UpdateDaybatch added one, so a third busy dial in a row is not recorded.
        /// Other treatments and a full slice block add nothing.
        /// </summary>
        private void UpdateSliceMana(ICatiMana catiMana, DaybatchFileEntry dbEntry, Treatment treatment)
        {
            switch (treatment)
            {
                case Treatment.NoAnswer:
                case Treatment.AnsweringService:                
                case Treatment.Busy:
                    if (treatment != Treatment.Busy || dbEntry.NrOfBusyDials == 1)
                    {
                        if (catiMana.SliceMana.NrOfDials < 32)
                        {
                            // The weekday is today's date in the case's time zone.
                            catiMana.SliceMana.DialData[catiMana.SliceMana.NrOfDials].WeekDay = new JulianDate(TimeZoneHelper.ConvertTime(TimeZoneHelper.ConvertUtcToCatiTime(Clock.GetCurrent()), dbEntry.TimeZoneCode)).DayOfWeek;
                            catiMana.SliceMana.DialData[catiMana.SliceMana.NrOfDials].DialTime = catiMana.CallMana.RegsCalls[0].DialTime;
                            catiMana.SliceMana.NrOfDials += 1;
                        }
                    }

                    break;
            }
        }
        
        /// <summary>
        /// Decides whether DateEnd is read for an appointment type: only Period, DayOfWeek and any
        /// unlisted type use an end date.
        /// </summary>
        private bool EndDateMayBeRelevant(AppointType appointType)
        {
            switch (appointType)
            {
                case AppointType.Empty:
                // No call is planned
                case AppointType.NoPreference:
                // No datum preference
                case AppointType.CertainDate:
                    return false;
                case AppointType.Period:
                case AppointType.DayOfWeek:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Start time is read for every type except Empty and NoPreference; Period and unlisted
        /// types fall to the default and also read it.
        /// </summary>
        private bool StartTimeMayBeRelevant(AppointType appointType)
        {
            switch (appointType)
            {
                case AppointType.Empty:
                // No call is planned
                case AppointType.NoPreference:
                    // No datum preference
                    return false;
                case AppointType.CertainDate:
                case AppointType.DayOfWeek:
                default:
                    return true;
            }
        }

        /// <summary>
        /// End time follows the same rule as start time: skipped only for Empty and NoPreference.
        /// </summary>
        private bool EndTimeMayBeRelevant(AppointType appointType)
        {
            switch (appointType)
            {
                case AppointType.Empty:
                // No call is planned
                case AppointType.NoPreference:
                    // No datum preference
                    return false;
                case AppointType.CertainDate:
                case AppointType.DayOfWeek:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Weekdays are read only for DayOfWeek appointments.
        /// </summary>
        private bool WeekdaysIsRequired(AppointType appointType)
        {
            switch (appointType)
            {
                case AppointType.DayOfWeek:
                    return true;
                case AppointType.Empty:
                    // No call is planned
                case AppointType.NoPreference:
                    // No datum preference
                case AppointType.CertainDate:
                case AppointType.Period:
                default:
                    return false;
            }
        }
             
        /// <summary>
        /// Builds an XML-style appointment summary for the dial history, or an empty string when no
        /// appointment type is set. Only set parts are added: a date after MinDbDate, an end before
        /// DateTime.MaxValue, and weekdays that are neither empty nor the seven-zero string.
        /// Example: a CertainDate appointment with start date and time gives an Appointment element
        /// with AppointmentType, StartDate and StartTime children. Dates and times use the current
        /// culture's short formats.
        /// </summary>
        private string GetAppointmentInfo(ICatiMana catiMana)
        {
            var appointInfo = string.Empty;
            if (catiMana.CatiAppoint.AppointType != AppointType.Empty)
            {
                appointInfo = string.Format("<Appointment><AppointmentType>{0}</AppointmentType>",                    
                    catiMana.CatiAppoint.AppointType);

                if (catiMana.CatiAppoint.DateStart > MinDbDate)
                {
                    appointInfo += string.Format("<StartDate>{0}</StartDate>", catiMana.CatiAppoint.DateStart.ToShortDateString());
                }
                if (catiMana.CatiAppoint.TimeStart > MinDbDate)
                {
                    appointInfo += string.Format("<StartTime>{0}</StartTime>", catiMana.CatiAppoint.TimeStart.ToShortTimeString());
                }
                if (catiMana.CatiAppoint.DateEnd < DateTime.MaxValue)
                {
                    appointInfo += string.Format("<EndDate>{0}</EndDate>", catiMana.CatiAppoint.DateEnd.ToShortDateString());
                }
                if (catiMana.CatiAppoint.TimeEnd < DateTime.MaxValue)
                {
                    appointInfo += string.Format("<EndTime>{0}</EndTime>", catiMana.CatiAppoint.TimeEnd.ToShortTimeString());
                }
                var weekdays = catiMana.CatiAppoint.WeekDayString();
                if (!string.IsNullOrEmpty(weekdays) && !weekdays.Equals("0000000"))
                {
                    appointInfo += string.Format("<Weekdays>{0}</Weekdays>", weekdays);
                }

                appointInfo += "</Appointment>";
            }

            return appointInfo;
        }

        /// <summary>
        /// Builds a Fields element listing every specification field flagged WriteToHist that
        /// exists as a data field in the record; missing fields are skipped, and an empty string is
        /// returned when none are found. Example: a field Age answered 42 gives
        /// &lt;Fields&gt;&lt;Field Name="Age" Status="Response" Value="42"/&gt;&lt;/Fields&gt;.
        /// Answered values are escaped with SecurityElement.Escape, special answers are written as
        /// they are, and unanswered fields get Status="Empty".
        /// </summary>
        private string GetWriteToHistFieldData(IDataRecord dataRecord)
        {
            var writeToHistFieldData = string.Empty;
            if (dataRecord != null)
            {
                var fieldNames =
                    CatiSpecification.FieldSelection.Where(x => x.WriteToHist).Select(x => x.Name).ToList();
                if (fieldNames != null)
                {
                    foreach (var fieldName in fieldNames)
                    {
                        IField field = null;
                        if (dataRecord.TryGetField(fieldName, out field))
                        {
                            if (field != null && field is IDataField)
                            {
                                if (string.IsNullOrEmpty(writeToHistFieldData))
                                {
                                    writeToHistFieldData += "<Fields>";
                                }

                                IDataField dataField = field as IDataField;
                                if (dataField.Value.AnswerStatus == AnswerStatus.Response)
                                {
                                    writeToHistFieldData += string.Format("<Field Name=\"{0}\" Status=\"Response\" Value=\"{1}\"/>",
                                        fieldName, System.Security.SecurityElement.Escape(PritaNor.Blaise.Data.DataValues.Convert.ToUntypedString(dataField.Value)));
                                }
                                else if (dataField.Value.AnswerStatus == AnswerStatus.SpecialAnswer)
                                {
                                    writeToHistFieldData += string.Format("<Field Name=\"{0}\" Status=\"SpecialAnswer\" SpecialAnswer=\"{1}\"/>", fieldName, dataField.Value.SpecialAnswer);
                                }
                                else
                                {
                                    writeToHistFieldData += string.Format("<Field Name=\"{0}\" Status=\"Empty\"/>", fieldName);
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(writeToHistFieldData))
                    {
                        writeToHistFieldData += "</Fields>";
                    }
                }
            }

            return writeToHistFieldData;
        }

        /// <summary>
        /// Maps a main data model field name to the treatment's field name, matching
        /// case-insensitively; with no mappings or no match the original name is returned
        /// unchanged.
        /// </summary>
        private string GetMappedFieldName(string originalFieldName, List<FieldMapping> fieldMappings)
        {
            if (fieldMappings != null)
            {
                var fieldMapping = fieldMappings.FirstOrDefault(x => x.MainDatamodelFieldName.Equals(originalFieldName, StringComparison.OrdinalIgnoreCase));
                if (fieldMapping != null)
                {
                    return fieldMapping.TreatmentDatamodelFieldName;
                }
            }

            return originalFieldName;
        }

        /// <summary>
        /// Copies the appointment answered in the completed instrument into CatiAppoint, reading
        /// each field under its mapped name for the Appointment treatment. Fields are read only
        /// when relevant to the appointment type and answered, so unanswered ones keep the values
        /// CatiMana was built with. An Empty type leaves CatiAppoint untouched apart from recording
        /// AppointmentResult.
        /// </summary>
        private void UpdateAppMana(ICatiMana catiMana, DaybatchFileEntry dbEntry)
        {
            var joinedKeyValue = GetJoinedKeyValue();
            if (CompletedDataRecordSource == null)
            {
                CompletedDataRecordSource = GetDataRecord(CompletedDataModel, Action.GetCompletedSurvey().CompletedInstrumentId, joinedKeyValue, CompletedSurveyConfig.ServerParkName, false);
            }
            
            var treatment = this.GetTreatment(this.CatiSpecification, Treatment.Appointment);
            
            var appointTypeField = this.GetMappedFieldName(AppointTypeField, treatment.FieldMappings);
            var dateStartField = this.GetMappedFieldName(DateStartField, treatment.FieldMappings);
            var dateEndField = this.GetMappedFieldName(DateEndField, treatment.FieldMappings);
            var timeStartField = this.GetMappedFieldName(TimeStartField, treatment.FieldMappings);
            var timeEndField = this.GetMappedFieldName(TimeEndField, treatment.FieldMappings);
            var weekDaysField = this.GetMappedFieldName(WeekDaysField, treatment.FieldMappings);

            var appointType = AppointType.Empty;
            if (!string.IsNullOrEmpty(appointTypeField))
            {
                var appointValue = CompletedDataRecordSource.DataRecord.GetFieldValue<IEnumerationValue>(appointTypeField);
                if (appointValue != null && appointValue.AnswerStatus == AnswerStatus.Response)
                {
                    // The enumeration's number is cast straight to AppointType, so the answer
                    // codes must match its values.
                    appointType = (AppointType)appointValue.Value;
                }
            }

            AppointmentResult = appointType;
            if (appointType != AppointType.Empty)
            {
                catiMana.CatiAppoint.AppointType = appointType;

                var dateStartValue = CompletedDataRecordSource.DataRecord.GetFieldValue<IDateValue>(dateStartField);
                if (dateStartValue != null && dateStartValue.AnswerStatus == AnswerStatus.Response)
                {
                    catiMana.CatiAppoint.DateStart = dateStartValue.Value;
                }

                if (this.EndDateMayBeRelevant(appointType))
                {
                    var dateEndValue = CompletedDataRecordSource.DataRecord.GetFieldValue<IDateValue>(dateEndField);
                    if (dateEndValue != null && dateEndValue.AnswerStatus == AnswerStatus.Response)
                    {
                        catiMana.CatiAppoint.DateEnd = dateEndValue.Value;
                    }
                }

                if (this.StartTimeMayBeRelevant(appointType))
                {
                    var timeStartValue = CompletedDataRecordSource.DataRecord.GetFieldValue<ITimeValue>(timeStartField);
                    if (timeStartValue != null && timeStartValue.AnswerStatus == AnswerStatus.Response)
                    {
                        catiMana.CatiAppoint.TimeStart = timeStartValue.Value;
                    }
                }

                if (this.EndTimeMayBeRelevant(appointType))
                {
                    var timeEndValue = CompletedDataRecordSource.DataRecord.GetFieldValue<ITimeValue>(timeEndField);
                    if (timeEndValue != null && timeEndValue.AnswerStatus == AnswerStatus.Response)
                    {
                        catiMana.CatiAppoint.TimeEnd = timeEndValue.Value;
                    }
                }

                if (this.WeekdaysIsRequired(appointType))
                {
                    var weekDaysValue = CompletedDataRecordSource.DataRecord.GetFieldValue<ISetValue>(weekDaysField);
                    if (weekDaysValue != null)
                    {
                        if (weekDaysValue != null && weekDaysValue.AnswerStatus == AnswerStatus.Response)
                        {
                            // Each selected set member is cast to WeekDay by its number.
                            catiMana.CatiAppoint.WeekDays =
                                weekDaysValue.Value.Select(t => (WeekDay)t).ToList();                        
                        }
                    }
                }

                // The appointment is credited to whoever the entry was issued to.
                catiMana.CatiAppoint.WhoMade = dbEntry.IssuedTo;
            }
        }

        /// <summary>
        /// Translates a Treatment into the CallResult stored in the call slots; Dial and any
        /// treatment not listed become NoCall.
        /// </summary>
        private CallResult ConvertTreatment(Treatment treatment)
        {
            var dialResult = CallResult.NoCall;
            switch (treatment)
            {
                case Treatment.AnsweringService:
                    dialResult = CallResult.AnswerService;
                    break;
                case Treatment.Appointment:
                    dialResult = CallResult.Appointment;
                    break;
                case Treatment.Busy:
                    dialResult = CallResult.Busy;
                    break;
                case Treatment.Disconnected:
                    dialResult = CallResult.Disconnect;
                    break;
                case Treatment.NoAnswer:
                    dialResult = CallResult.NoAnswer;
                    break;
                case Treatment.NonResponse:
                    dialResult = CallResult.NonRespons;
                    break;
                case Treatment.Others:
                    dialResult = CallResult.Others;
                    break;
                case Treatment.Questionnaire:
                    dialResult = CallResult.Questionnaire;
                    break;
            }

            return dialResult;
        }
        
        /// <summary>
        /// Key for the completed instrument's record: the main instrument Guid in its default
        /// 36-character form followed by the main primary key, padded with spaces to 255. Example:
        /// key "1001" gives 40 characters plus 215 spaces; PadRight never shortens a longer value.
        /// </summary>
        private string GetJoinedKeyValue()
        {
            return (Action.MainInstrumentId + Action.GetCompletedSurvey().MainPrimaryKeyValue).PadRight(255);
        }

        /// <summary>
        /// Returns the answered value of DialResultField in the completed record as a Treatment, or
        /// Others when it is not answered; the completed record is fetched first if no earlier step
        /// loaded it.
        /// </summary>
        public Treatment GetDialResult()
        {
            var joinedKeyValue = GetJoinedKeyValue();
            if (CompletedDataRecordSource == null)
            {
                CompletedDataRecordSource = GetDataRecord(CompletedDataModel, Action.GetCompletedSurvey().CompletedInstrumentId, joinedKeyValue, CompletedSurveyConfig.ServerParkName, false);
            }

            var dialResult = Treatment.Others;
            if (!string.IsNullOrEmpty(DialResultField))
            {
                var dialResultField = CompletedDataRecordSource.DataRecord.GetFieldValue<IEnumerationValue>(DialResultField);
                if (dialResultField.AnswerStatus == AnswerStatus.Response)
                {
                    dialResult = (Treatment)dialResultField.Value;
                }
            }

            return dialResult;
        }

        /// <summary>
        /// Copies every edit-allowed field from the completed record into the main record, using
        /// the completed treatment's mapping for the source name. Each copy logs an information
        /// event and each missing field an error event, and both texts are appended to updateInfo.
        /// An exception on one field is logged and the loop moves on. Fields found on both sides
        /// but not data fields are skipped without an event.
        /// </summary>
        private void UpdateFieldSelectionItems(out string updateInfo)
        {
            updateInfo = string.Empty;

            var joinedKeyValue = GetJoinedKeyValue();            
            if (CompletedDataRecordSource == null)
            {
                CompletedDataRecordSource = GetDataRecord(CompletedDataModel, Action.GetCompletedSurvey().CompletedInstrumentId, joinedKeyValue, CompletedSurveyConfig.ServerParkName, false);
            }
            
            // CompletedSurveyTreatment.Value is read here, so this needs a treatment to have been
            // found in the constructor; the caller only runs it on the Dial branch.
            var treatment = CatiSpecification.SurveyTreatments.FirstOrDefault(x => x.Treatment == CompletedSurveyTreatment.Value);            
            var fieldNames = CatiSpecification.FieldSelection.Where(x => x.EditAllowed).Select(x => x.Name).ToList();            
            if (fieldNames != null && fieldNames.Count > 0)
            {
                foreach (var updateFieldName in fieldNames)
                {
                    try
                    {
                        var dialFieldName = updateFieldName;
                        // Unlike GetMappedFieldName, this lookup compares main field names with
                        // case.
                        if (treatment != null && treatment.FieldMappings.Any(x => x.MainDatamodelFieldName.Equals(updateFieldName)))
                        {
                            dialFieldName = treatment.FieldMappings.FirstOrDefault(x => x.MainDatamodelFieldName.Equals(updateFieldName)).TreatmentDatamodelFieldName;
                        }

                        IField treatmentField = null;
                        IField dialField = null;
                        IDataField treatmentDataField = null;
                        IDataField dialDataField = null;
                        if (CompletedDataRecordSource.DataRecord.TryGetField(dialFieldName, out treatmentField) && MainDataRecordSource.DataRecord.TryGetField(updateFieldName, out dialField))
                        {
                            treatmentDataField = treatmentField as IDataField;
                            dialDataField = dialField as IDataField;
                            if (treatmentDataField != null && dialDataField != null)
                            {
                                // Assign copies the completed value into the main record's field
                                // in memory; it is saved later with the rest of the record.
                                dialDataField.Value.Assign(treatmentDataField.Value);
                                var mappedFieldInfo = string.Empty;
                                if (!dialFieldName.Equals(updateFieldName, StringComparison.OrdinalIgnoreCase))
                                {
                                    mappedFieldInfo = string.Format(" (mapped name '{0}')", dialFieldName);
                                }
                                var dataValue = PritaNor.Blaise.Data.DataValues.Convert.ToUntypedString(dialDataField.Value);
                                // Example: field Phone mapped to TelNr with value 5551234 gives
                                // "Updated field 'Phone' (mapped name 'TelNr') with value 5551234
                                // after completing Dial survey. ", and an empty value is shown as
                                // ''.
                                var updateInfoTemp = string.Format("Updated field '{0}'{1} with value {2} after completing Dial survey. ", updateFieldName, mappedFieldInfo, string.IsNullOrEmpty(dataValue) ? "''" : dataValue);                                                              
                                updateInfo += updateInfoTemp;
                                DaybatchFile.AddEventsRecord(EventType.Information, GetEventsPrimaryKey(), null, null, GetEventsUser(), GetEventsActionName(), true, updateInfoTemp);
                            }
                        }
                        else
                        {
                            var updateInfoTemp = string.Format("Could not update field '{0}' while completing Dial survey because the mapped field doesn't exist in the datamodel. ", updateFieldName);
                            updateInfo += updateInfoTemp;
                            DaybatchFile.AddEventsRecord(EventType.Error, GetEventsPrimaryKey(), null, null, GetEventsUser(), GetEventsActionName(), false, updateInfoTemp);
                        }
                    }
                    catch (Exception error)
                    {
                        Trace.TraceError("Error in UpdateFieldSelectionItems while updating field '" + updateFieldName + "': " + error);
                        DaybatchFile.AddEventsRecord(EventType.Error, GetEventsPrimaryKey(), null, null, GetEventsUser(), GetEventsActionName(), false, string.Format("Could not update field '{0}' while completing Dial survey.", updateFieldName));                        
                    }
                }
            }
        }
        
        #region IDoAction Members
                
        /// <summary>
        /// Only the ActionEnd event gets a message; every other event type gives an empty string.
        /// With a known treatment the message reads like "'Dial' survey Completed. DialResult:
        /// 'Busy'. InstrumentId: '...'", and without one it reports an unknown survey kind.
        /// </summary>
        public override string GetEventsMessage(EventType eventType)
        {
            var eventMessage = string.Empty;
            if (eventType == EventType.ActionEnd)
            {
                if (CompletedSurveyTreatment.HasValue)
                {
                    var resultMessage = string.Empty;
                    if (DialResult != null)
                    {
                        resultMessage = string.Format("DialResult: '{0}'. ", DialResult.Value.ToString());
                    }
                    if (AppointmentResult != null)
                    {
                        resultMessage = string.Format("AppointmentType: '{0}'. ", AppointmentResult.Value.ToString());
                    }

                    eventMessage = string.Format("'{0}' survey {1}. {2}InstrumentId: '{3}'", CompletedSurveyTreatment.Value, Action.GetCompletedSurvey().EndReason, resultMessage, Action.GetCompletedSurvey().CompletedInstrumentId);
                }
                else
                {
                    eventMessage = string.Format("Unknown survey kind completed with InstrumentId: {0}", Action.GetCompletedSurvey().CompletedInstrumentId);
                }
            }

            return eventMessage;
        }

        /// <summary>
        /// Events are filed under the main instrument's primary key of the case, not the completed
        /// instrument's joined key.
        /// </summary>
        public override string GetEventsPrimaryKey()
        {
            return Action.GetCompletedSurvey().MainPrimaryKeyValue;
        }

        /// <summary>
        /// Events are attributed to the interviewer named in the completed survey.
        /// </summary>
        public override string GetEventsUser()
        {
            return Action.GetCompletedSurvey().InterviewerName;
        }

        public override string GetEventsActionName()
        {
            return "Survey completed";
        }
        #endregion
    }
}
