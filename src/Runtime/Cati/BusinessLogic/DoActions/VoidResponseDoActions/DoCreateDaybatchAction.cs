/*
 * Builds a daybatch for one survey day and reports the outcome as a void-response action result.
 * The constructor fixes the day, from the action's date or else the clock, and wires a
 * DaybatchCreator from the base class's CATI specification, data provider, daybatch file and
 * instrument configuration. ExecuteAction first validates treatments, data-model CATI fields, sort
 * fields and select fields, and stops with code 503 if any check fails. Otherwise it runs the
 * creator and turns each known failure result into a readable error message. GetEventsMessage
 * reads the same day and creator state to build start and end log text.
 */
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using SurveyTreatment = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SurveyTreatment;
using SortField = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SortField;
using SelectField = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SelectField;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
    /// <summary>
    /// Action that creates a daybatch; its result carries only a result code and an error message.
    /// </summary>
    internal class DoCreateDaybatchAction : DoVoidResponseAction<ICreateDaybatchAction>
    {
        /// <summary>
        /// Public and settable, so a different creator can be assigned after construction;
        /// ExecuteAction and GetEventsMessage both read it.
        /// </summary>
        public IDaybatchCreator DaybatchCreator { get; set; }
        /// <summary>
        /// Day the daybatch is built for; reused in the wrong-day error and in event messages.
        /// </summary>
        public JulianDate DayForDaybatch { get; set; }

        /// <summary>
        /// The clock is only consulted when the action carries no explicit daybatch date.
        /// </summary>
        internal DoCreateDaybatchAction(ICreateDaybatchAction action, IClock clock)
            : base(action)
        {    
            Clock = clock;

            // An explicit date on the action takes priority; otherwise the current time from the
            // clock decides the day.
            if (action.GetDaybatchDate().HasValue)
                DayForDaybatch = new JulianDate(action.GetDaybatchDate().Value);
            else
                DayForDaybatch = new JulianDate(Clock.GetCurrent());

            // The creator is built after DayForDaybatch is set, because it takes that day as its
            // first argument.
            DaybatchCreator = new DaybatchCreator(DayForDaybatch,
                CatiSpecification,
                GetDataProvider(MainInstrumentConfiguration),
                DaybatchFile,
                MainInstrumentConfiguration, 
                GetIdentityProvider(MainInstrumentConfiguration, false));
        }

        /// <summary>
        /// Convenience constructor that supplies a UtcClock instance.
        /// </summary>
        internal DoCreateDaybatchAction(ICreateDaybatchAction action)
            : this(action, new UtcClock())
        {
        }

        /// <summary>
        /// Leaves DaybatchCreator and DayForDaybatch unset, so both must be assigned before
        /// ExecuteAction or GetEventsMessage is called.
        /// </summary>
        internal DoCreateDaybatchAction() : base()
        { }

        public override void ExecuteAction(VoidResponse response)
        {
            // Validation runs before creation, so a misconfigured instrument never reaches
            // DaybatchCreator.Create.
            string configMessage = CheckConfiguration();
            if (!string.IsNullOrEmpty(configMessage))
            {
                // A failed check returns at once with result 503 and the combined check text, so
                // the result object set further down is not built.
                response.GetResult().SetResult(503);
                response.GetResult().ErrorMessage = configMessage;
                return;
            }

            // Create fills FilterResults, RecordsWritten and ToWhomNotFound on the creator, and
            // later reporting reads them.
            CreateDaybatchResult createResult = DaybatchCreator.Create();

            // In case of error messages, formulate here what the issue was exactly.
            string error = string.Empty;
            // Each failure result gets its own message; any other non-success result ends as Error
            // with an empty message.
            if (createResult == CreateDaybatchResult.CouldNotCreateFile)
                error = "Unable to create a daybatch file on the filesystem.";
            else if (createResult == CreateDaybatchResult.WrongDay)
                error = $"No valid survey day found for '{DayForDaybatch.ActualDate.ToShortDateString()}' in the provided CATI specification.";
            else if (createResult == CreateDaybatchResult.EmptyDaybatchTable)
            {
                // The base message ends with a line break so per-reason lines can follow it.
                error = "No suitable cases were found to include in the daybatch.\n";
                // Per-reason lines are only added when at least one filter result is something
                // other than Inclusion.
                if (DaybatchCreator.FilterResults.Where(res => res != DaybatchFilterResult.Inclusion).Count() > 0)
                {
                    // Specify exact per-reason numbers of cases excluded from daybatch.
                    foreach (var group in DaybatchCreator.FilterResults.Where(res => res != DaybatchFilterResult.Inclusion).GroupBy(fr => fr).OrderByDescending(g => g.Count()).ToList())
                    {
                        // For filter results [Inclusion, X, X, Y] this writes "- 2 ... 'X'." then
                        // "- 1 ... 'Y'."; groups are ordered by descending count, and the stable
                        // sort keeps ties in first-seen order.
                        error += $"- {group.Count()} cases were excluded with reason: '{group.Key}'.\n";
                    }
                }
            }
            else if (createResult == CreateDaybatchResult.CasesStillBeingTreated)
            {
                // Blocking cases are counted from the daybatch file's entries with status
                // BeingTreated, not from the filter results.
                List<DaybatchFileEntry> okCasesBeingTreated = DaybatchCreator.DaybatchFile.GetEntries().Where(cc => cc.StatusCode == EntryStatusCode.BeingTreated).ToList();
                // One case is named by primary key; any other count is reported as a number.
                if (okCasesBeingTreated.Count == 1)
                    error = string.Format("Case with primary key {0} is still being treated. Please finish the case first.", okCasesBeingTreated.First().PrimaryKey);
                else
                    error = string.Format("{0} cases are still being treated. Please finish the cases first.", okCasesBeingTreated.Count);
            }

            // Success maps to Ok with an empty message; every other result maps to Error with the
            // message built above.
            response.Result = new ActionResult
            {
                Result = (createResult == CreateDaybatchResult.Success) ? ResultCode.Ok : ResultCode.Error,
                ErrorMessage = error
            };
        }

        /// <summary>
        /// Returns an empty string when every required CATI field exists, otherwise a message
        /// listing the missing ones.
        /// </summary>
        private string CheckDataModel()
        {
            // Checks whether MainDataModel contains the right data model. This check still allows
            // other/non-CATI fields in the data model.
            IRouteDataRecord record = PritaNor.Blaise.Runtime.Routing.DataFactory.CreateRecord(MainDataModel);
            // Without a record, none of the field checks can run, so this is reported as the only
            // problem.
            if(record == null)
            {
                return string.Format("Could not create datarecord for the provided datamodel.");
            }

            IField field = null;
            StringBuilder b = new StringBuilder();
            // Each missing top-level CATI path is written on its own line of the message.
            if (!record.TryGetField("CatiMana.CatiAppoint.AppointType", out field))
                b.AppendLine("CatiMana.CatiAppoint.AppointType");

            if (!record.TryGetField("CatiMana.CatiAppoint.DateStart", out field))
                b.AppendLine("CatiMana.CatiAppoint.DateStart");
            if (!record.TryGetField("CatiMana.CatiAppoint.TimeStart", out field))
                b.AppendLine("CatiMana.CatiAppoint.TimeStart");
            if (!record.TryGetField("CatiMana.CatiAppoint.DateEnd", out field))
                b.AppendLine("CatiMana.CatiAppoint.DateEnd");
            if (!record.TryGetField("CatiMana.CatiAppoint.TimeEnd", out field))
                b.AppendLine("CatiMana.CatiAppoint.TimeEnd");
            if (!record.TryGetField("CatiMana.CatiAppoint.WeekDays", out field))
                b.AppendLine("CatiMana.CatiAppoint.WeekDays");
            if (!record.TryGetField("CatiMana.CatiAppoint.WhoMade", out field))
                b.AppendLine("CatiMana.CatiAppoint.WhoMade");
            if (!record.TryGetField("CatiMana.CatiCall.NrOfCall", out field))
                b.AppendLine("CatiMana.CatiCall.NrOfCall");
            if (!record.TryGetField("CatiMana.CatiCall.FirstDay", out field))
                b.AppendLine("CatiMana.CatiCall.FirstDay");
            if (!record.TryGetField("CatiMana.CatiCall.RegsCalls", out field))
                b.AppendLine("CatiMana.CatiCall.RegsCalls");
            if (!record.TryGetField("CatiMana.CatiCall.CallResult", out field))
                b.AppendLine("CatiMana.CatiCall.CallResult");

            IField regsCallsField = null;
            IArrayField regsCallsArrayField = null;
            // RegsCalls is looked up a second time so that each of its elements can be inspected.
            if (record.TryGetField("CatiMana.CatiCall.RegsCalls", out regsCallsField))
            {
                regsCallsArrayField = regsCallsField as IArrayField;
                // Indexes run from MinIndex to MaxIndex inclusive.
                for (int index = regsCallsArrayField.MinIndex; index <= regsCallsArrayField.MaxIndex; index++)
                {
                    IBlockField regsCallBlockField = regsCallsArrayField[index] as IBlockField;
                    IField sub;
                    // Elements that are not block fields are skipped without any message.
                    if (regsCallBlockField != null)
                    {
                        sub = null;
                        // Missing sub-fields are appended with their element index so that the
                        // failing element can be found.
                        if (!regsCallBlockField.TryGetField("WhoMade", out sub))
                            b.Append("WhoMadeat index " + index);
                        if (!regsCallBlockField.TryGetField("DayNumber", out sub))
                            b.Append("DayNumberat index " + index);
                        if (!regsCallBlockField.TryGetField("DialTime", out sub))
                            b.Append("DialTimeat index " + index);
                        if (!regsCallBlockField.TryGetField("NrOfDials", out sub))
                            b.Append("NrOfDialsat index " + index);
                        if (!regsCallBlockField.TryGetField("DialResult", out sub))
                            b.Append("DialResultat index " + index);
                    }
                }
            }

            if (!record.TryGetField("CatiMana.CatiSlices.NrOfDials", out field))
                b.AppendLine("CatiMana.CatiSlices.NrOfDials");
            if (!record.TryGetField("CatiMana.CatiSlices.DialData", out field))
                b.AppendLine("CatiMana.CatiSlices.DialData");

            // Any text in the builder means at least one field is missing.
            string message = b.ToString();
            if (!string.IsNullOrEmpty(message))
                return $"Is the instrument using 'INHERIT CATI'? The following required CATI fields are missing: {message}";

            return string.Empty;
        }

        /// <summary>
        /// All four checks always run, so one message can report every problem at once.
        /// </summary>
        private string CheckConfiguration()
        {
            string errorTreatments = CheckTreatments();
            string errorDataModel = CheckDataModel();
            string errorSortFields = CheckSortFields();
            string errorSelectFields = CheckSelectFields();

            string errorMessage = string.Empty;
            // Each non-empty section gets a labelled prefix; the later labels start with a space.
            if (!string.IsNullOrEmpty(errorTreatments))
                errorMessage += $"Treatment errors: {errorTreatments}";
            if (!string.IsNullOrEmpty(errorDataModel))
                errorMessage += $" Datamodel errors: {errorDataModel}";
            if (!string.IsNullOrEmpty(errorSortFields))
                errorMessage += $" SortField errors: {errorSortFields}";
            if (!string.IsNullOrEmpty(errorSelectFields))
                errorMessage += $" SelectField errors: {errorSelectFields}";

            // Trim drops the leading space when the treatment section is empty, so an error only
            // in the data model reads "Datamodel errors: ...".
            return errorMessage.Trim();
        }

        /// <summary>
        /// Every survey treatment must point to an instrument whose configuration exists and whose
        /// status is Active.
        /// </summary>
        private string CheckTreatments()
        {
            var configProvider = new ConfigurationLogic();
            string resultMessage = "";

            // A null treatment list passes and produces an empty result.
            if (CatiSpecification.SurveyTreatments != null)
            {
                foreach (SurveyTreatment surveyTreatment in CatiSpecification.SurveyTreatments)
                {
                    IInstrumentConfiguration instrumentConfiguration = configProvider.GetInstrumentConfiguration(surveyTreatment.InstrumentId.ToString());
                    // The status is compared to "Active" without regard to case.
                    if (instrumentConfiguration == null
                        || !StringComparer.OrdinalIgnoreCase.Equals(instrumentConfiguration.Status, "Active"))
                    {
                        string identifier = surveyTreatment.InstrumentId.ToString();
                        // The instrument name can only be given when the configuration exists;
                        // otherwise the bare instrument id is used.
                        if (instrumentConfiguration != null)
                            identifier = $"'{instrumentConfiguration.InstrumentName}' ({surveyTreatment.InstrumentId})";
                        // Each entry ends with the literal "<newline>" text rather than a line
                        // break.
                        resultMessage += $"Instrument {identifier} missing or inactive for treatment '{surveyTreatment.Treatment}'.<newline>";
                    }
                }
            }
            return resultMessage;
        }

        /// <summary>
        /// Sort fields are only checked when the collection exists and is marked Active.
        /// </summary>
        private string CheckSortFields()
        {
            // Uses the DataStructure factory, unlike CheckDataModel, which uses the Routing
            // factory.
            var record = PritaNor.Blaise.Data.DataStructure.DataFactory.GetDataRecord(MainDataModel);
            string result = string.Empty;
            if (CatiSpecification.SortFieldsCollection != null && CatiSpecification.SortFieldsCollection.Active)
            {
                List<string> notFound = new List<string>();
                foreach (SortField field in CatiSpecification.SortFieldsCollection.Fields)
                {
                    IField blaiseField = null;
                    if (!record.TryGetField(field.Name, out blaiseField))
                        notFound.Add(field.Name);
                }
                // Missing names are joined with commas and no spaces, for example "A,B".
                if (notFound.Count > 0)
                    result = $"SortFields are specified, but the following field(s) could not be found: {string.Join(",", notFound)}";
            }
            return result;
        }

        /// <summary>
        /// Works the same way as CheckSortFields, but for the select-field collection.
        /// </summary>
        private string CheckSelectFields()
        {
            var record = PritaNor.Blaise.Data.DataStructure.DataFactory.GetDataRecord(MainDataModel);
            string result = string.Empty;
            if (CatiSpecification.SelectFieldsCollection != null && CatiSpecification.SelectFieldsCollection.Active)
            {
                List<string> notFound = new List<string>();
                foreach (SelectField field in CatiSpecification.SelectFieldsCollection.Fields)
                {
                    IField blaiseField = null;
                    if (!record.TryGetField(field.Name, out blaiseField))
                        notFound.Add(field.Name);
                }
                if (notFound.Count > 0)
                    result = $"SelectFields are specified, but the following field(s) could not be found: {string.Join(",", notFound)}";
            }
            return result;
        }

        /// <summary>
        /// Only ActionStart and ActionEnd produce text; every other event type returns an empty
        /// string.
        /// </summary>
        public override string GetEventsMessage(EventType eventType)
        {
            var message = string.Empty;
            if (eventType == EventType.ActionStart || eventType == EventType.ActionEnd)
            {
                message += (eventType == EventType.ActionStart) ? "Start" : "End";
                message += $" creating daybatch for {DayForDaybatch.ActualDate.ToShortDateString()}. ";

                // The end message also reports how many records the creator wrote.
                if (eventType == EventType.ActionEnd)
                {
                    message += $"Number of included records: {DaybatchCreator.RecordsWritten}.";
                    // ToWhom values the creator could not resolve are listed, comma-separated,
                    // only when there is at least one.
                    if (DaybatchCreator.ToWhomNotFound != null && DaybatchCreator.ToWhomNotFound.Count > 0)
                    {
                        message += $"The following ToWhom values could not be found: ";
                        message += string.Join(", ", DaybatchCreator.ToWhomNotFound.ToArray());
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Fixed label for this action in event logging.
        /// </summary>
        public override string GetEventsActionName()
        {
            return "Create daybatch";
        }
    }
}
