/*
 * Builds the call list for one survey day. It reads every case from the case data provider and
 * runs a chain of filters on it. For cases that pass, it works out the appointment type, the call
 * window and the last-possibility flag, and stores them in a SortRecord. Included records go to a
 * DaybatchWriter, which orders them with a SortRecordComparer and writes them to the daybatch
 * file. Create runs the steps in a fixed order: check the day, create the file and its header,
 * optionally refuse while cases are being treated, prepare sort records in one transaction, then
 * write. CurrentCase is the shared state that every filter reads, and it is replaced for each
 * record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Sorting;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Model;
using IDataField = PritaNor.Blaise.Data.DataStructure.IDataField;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// Class to create a new Daybatch based on the specification and case data
    /// </summary>
    public class DaybatchCreator : IDaybatchCreator
    {
        /// <summary>
        /// Copied from the writer only at the end of a completed Create, so it stays zero before
        /// that and after an early return.
        /// </summary>
        private int _recordsWritten;

        /// <summary>
        /// List of filters that will be applied to each record before allowing it in the Daybatch
        /// </summary>
        public List<IDaybatchFilter> Filters = new List<IDaybatchFilter>();

        /// <summary>
        /// List of filters that are used to determine the sort records
        /// </summary>
        public List<IDaybatchFilter> SortRecordFilters = new List<IDaybatchFilter>();

        /// <summary>
        /// Set by InitializeDay and null when the date is not an active, non-global survey day;
        /// DayChoice and the time methods read it without a null check.
        /// </summary>
        public SurveyDay Day { get; set; }
        /// <summary>
        /// Supplies survey days, time zones, time slices, sort fields and appointment parameters to
        /// almost every calculation here.
        /// </summary>
        public ICatiSpecification Specification { get; private set; }
        
        public ICaseDataProvider CaseDataProvider { get; private set; }
        /// <summary>
        /// Replaced for each record in PrepareSortRecords; filters built with this creator are
        /// handed this case by IncludeInDaybatch.
        /// </summary>
        public ICatiCase CurrentCase { get; set; }
        public IDaybatchFile DaybatchFile { get; set; }
        /// <summary>
        /// Receives one entry per case read, excluded ones included, in reading order.
        /// </summary>
        public List<DaybatchFilterResult> FilterResults { get; private set; }
        /// <summary>
        /// Collects included sort records during PrepareSortRecords and writes them in
        /// WriteRecords; RecordsWritten is read back from it.
        /// </summary>
        private DaybatchWriter DaybatchWriter { get; set; }
        public int DaybatchSize
        {
            get
            {
                // Used when the specification has no daybatch parameters.
                int result = 1000000;
                if (Specification.DaybatchParameters != null)
                {
                    result = Specification.DaybatchParameters.DaybatchSize;
                }
                return result;
            }
        }
        /// <summary>
        /// Built once from the specification's sort fields and the data fields found by
        /// GetSortFields, compared from most to least significant.
        /// </summary>
        private SortRecordComparer Comparer { get; set; }
        private TimeZoneHelper TimeZoneHelper { get; set; }
        public IInstrumentConfiguration InstrumentConfiguration { get; set; }

        public ICatiIdentityProvider IdentityProvider { get; set; }
        /// <summary>
        /// Filled once per distinct id, so duplicate missing ids are recorded only once.
        /// </summary>
        private List<string> _toWhomNotFound = new List<string>();

        /// <summary>
        /// Assignment order matters: Specification must be set before InitializeDay, and
        /// CaseDataProvider before the comparer, because GetSortFields reads its CurrentRecord.
        /// </summary>
        public DaybatchCreator(JulianDate date, ICatiSpecification specification, ICaseDataProvider dataProvider, 
            IDaybatchFile outputFile, IInstrumentConfiguration configuration, ICatiIdentityProvider identityProvider)
        {
            Specification = specification;
            InstrumentConfiguration = configuration;
            IdentityProvider = identityProvider;
            DaybatchFile = outputFile;
            InitializeDay(date);
            CaseDataProvider = dataProvider;
            Comparer = new SortRecordComparer(Specification.SortFieldsCollection,
                GetSortFields(), SortRecordDirection.MostToLeastSignificant);
            // The writer gets this creator as well as the comparer used to order the records.
            DaybatchWriter = new DaybatchWriter(this, Comparer);

            // Stays null when the configured data file name is empty; SelectFieldsFilter then
            // receives a null model.
            IDataModel metaModel = null;
            if (!string.IsNullOrEmpty(InstrumentConfiguration.DataFileName))
            {
                metaModel = MetaFactory.ReadMetaEntity(InstrumentConfiguration.MetaFileName) as IDataModel;
            }
            FilterResults = new List<DaybatchFilterResult>();
            // IncludeInDaybatch stops at the first result that is not Inclusion, so this order
            // decides which filter's result a rejected case reports.
            Filters.AddRange(new IDaybatchFilter[] { new PhoneNumberFilter(this), new LastDialResultFilter(this), new CaseDateFilter(this),
            new SelectFieldsFilter(this, metaModel), new AppointmentFilter(this), new NumberOfCallsFilter(this) });
            
            // Used by PrepareSortRecords and the call-time methods to convert day times into CATI
            // time for a case's time zone.
            TimeZoneHelper = new TimeZoneHelper(Specification.TimeZoneCollection);
        }

        /// <summary>
        /// Initializes the day of the survey to create the Daybatch for. The Day must be an actual day
        /// in the SurveyDays collection that is Active and not Global
        /// </summary>
        /// <param name="date"></param>
        public void InitializeDay(JulianDate date)
        {
            // Uses the same predicate as the lookup below, so Day is only replaced when a match
            // exists; for an invalid date any earlier Day is kept.
            if (IsValidSurveyDay(date))
            {
                Day = Specification.SurveyDaysCollection.SurveyDays.FirstOrDefault(sd => sd.Date.JulianNumber == date.JulianNumber && sd.Active && !sd.Global);
            }
        }

        /// <summary>
        /// Get the current DayChoice, which is the JulianNumber of the day being processed.
        /// </summary>
        public int DayChoice
        {
            // Throws if Day is null, which is why Create checks Day before anything that uses
            // this.
            get { return Day.Date.JulianNumber; }
        }
        /// <summary>
        /// Get the WeekDay of the current DayChoice.
        /// </summary>
        public WeekDay DayChoiceWeekday
        {
            // DayOfWeek numbers Sunday as 0, so the value is shifted by one: Sunday gives 1 and
            // Saturday gives 7 before the cast.
            get { return (WeekDay)((int)Day.Date.ActualDate.DayOfWeek + 1); }
        }
        /// <summary>
        /// Get the number of records written for Daybatch
        /// </summary>
        public int RecordsWritten
        {
            get { return _recordsWritten; }
        }
        /// <summary>
        /// The ToWhomId's that were not found in the CaseData
        /// </summary>
        public List<string> ToWhomNotFound
        {
            get { return _toWhomNotFound; }
        }
        /// <summary>
        /// Create a new Daybatch Table with criteria and instructions from the Specification 
        /// using the Case Data.
        /// </summary>
        /// <returns>returns a value indicating whether the Daybatch was succesfully created</returns>
        public virtual CreateDaybatchResult Create()
        {
            // Defaults to refusing creation while an existing daybatch for the day has cases
            // marked as being treated.
            return Create(true);
        }

        /// <summary>
        /// Create a new Daybatch Table with criteria and instructions from the Specification 
        /// using the Case Data.
        /// </summary>
        /// <returns>returns a value indicating whether the Daybatch was succesfully created</returns>
        public virtual CreateDaybatchResult Create(bool checkBeingTreatedCases)
        {
            CreateDaybatchResult result = CreateDaybatchResult.Success;
            // Checked first because InitCreateDb reads DayChoice, which needs Day.
            if (Day == null) { return CreateDaybatchResult.WrongDay; }

            // The file is created and its header written before the being-treated check, so that
            // check runs after CreateFile has already been called.
            if (!InitCreateDb())
            {
                return CreateDaybatchResult.CouldNotCreateFile;
            }

            if (checkBeingTreatedCases && CasesStillBeingTreated())
            {
                return CreateDaybatchResult.CasesStillBeingTreated;
            }

            // An exception here propagates out of Create after the rollback in PrepareSortRecords,
            // and WriteRecords is not reached.
            PrepareSortRecords();
            DaybatchWriter.WriteRecords();
            // An empty result is reported as a distinct outcome, but the count is still copied
            // below.
            if (DaybatchWriter.RecordsWritten == 0)
            {
                result = CreateDaybatchResult.EmptyDaybatchTable;
            }
            _recordsWritten = DaybatchWriter.RecordsWritten;

            return result;
        }

        private bool InitCreateDb()
        {
            // The header values are written even when CreateFile returns false; only the returned
            // result reports failure.
            bool result = DaybatchFile.CreateFile(DayChoice, true);
            DaybatchFile.TimeSliceChecksum = Specification.TimeSliceCollection.CalculateChecksum();
            DaybatchFile.DayForDaybatch = DayChoice;
            DaybatchFile.DaybatchCreationTime = DateTime.UtcNow;
            DaybatchFile.LastScheduleTime = Constants.Cati.MinDbDate;
            // ValidFrom and ValidUntil span the whole day: midnight to 23:59 of the survey day.
            DaybatchFile.ValidFrom = GetFirstTimeForDb();
            DaybatchFile.ValidUntil = GetLastTimeForDb();
            return result;
        }

        public bool CasesStillBeingTreated()
        {
            // With no daybatch for this day, no case can be in treatment, so false is returned
            // without reading entries.
            if (DaybatchFile.DaybatchPresent(Day.Date.JulianNumber))
            {
                // Returns true as soon as any entry carries the BeingTreated status.
                return DaybatchFile.GetEntries().ToList().Any(catiCase => catiCase.StatusCode == EntryStatusCode.BeingTreated);
            }
            return false;
        }

        public List<IDataField> GetSortFields()
        {
            // Returns an empty list when sort fields are absent or inactive.
            List<IDataField> fields = new List<IDataField>();
            if (Specification.SortFieldsCollection != null && Specification.SortFieldsCollection.Active)
            {
                foreach (SortField sortField in Specification.SortFieldsCollection.Fields)
                {
                    IField field = null;
                    // Names not found in the current record, or found as a non-data field, are
                    // skipped, so the result can be shorter than the specified field list.
                    if (CaseDataProvider.CurrentRecord.TryGetField(sortField.Name, out field) && field != null && field is IDataField)
                    {
                        fields.Add(field as IDataField);
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Every case read here adds one entry to FilterResults and one case-info record, whether
        /// or not it is written to the Daybatch. Any exception rolls back the whole transaction and
        /// is passed on to the caller, so Create does not go on to write any sort records.
        /// </summary>
        private void PrepareSortRecords()
        {
            // Reset restarts reading, so every case is read from the start for each call.
            CaseDataProvider.Reset();
            DaybatchFile.StartTransaction();
            try
            {
                while (CaseDataProvider.ReadNext())
                {
                    // A new case object per record; the filters read this through CurrentCase.
                    CurrentCase = new CatiCase(Specification, CaseDataProvider.CurrentRecord, IdentityProvider);
                    SortRecord sortRecord = new SortRecord();

                    // The time-frame bounds are read before filtering so that they can go into the
                    // case-info record of excluded cases too.
                    var timeFrameStart = CurrentCase.GetStartDate();
                    var timeFrameEnd = CurrentCase.GetEndDate();

                    sortRecord.PrimaryKeyValue = CaseDataProvider.GetPrimaryKeyValue();
                    sortRecord.TimeZoneCode = CurrentCase.GetTimeZoneCode();
                    sortRecord.QuotumI = CurrentCase.GetQuotaIndex();
                    sortRecord.SubPriority = CurrentCase.GetSubPriority();
                    // The default window starts at the minimum database date; an appointment start
                    // time later in the day than that minimum replaces it, placed on the survey
                    // day and converted to the case's time zone.
                    var from = Constants.Cati.MinDbDate;
                    if (CurrentCase.CatiMana.CatiAppoint.TimeStart.TimeOfDay > Constants.Cati.MinDbDate.TimeOfDay)
                    {
                        from = TimeZoneHelper.ConvertToCatiTime(Day.Date.ActualDate.Add(CurrentCase.CatiMana.CatiAppoint.TimeStart.TimeOfDay), sortRecord.TimeZoneCode);
                    }
                    // Likewise, an end time earlier than the last tick of the day is converted;
                    // otherwise the window stays open to DateTime.MaxValue.
                    var to = DateTime.MaxValue;
                    if (CurrentCase.CatiMana.CatiAppoint.TimeEnd.TimeOfDay < DateTime.MaxValue.TimeOfDay)
                    {
                        to = TimeZoneHelper.ConvertToCatiTime(Day.Date.ActualDate.Add(CurrentCase.CatiMana.CatiAppoint.TimeEnd.TimeOfDay), sortRecord.TimeZoneCode);
                    }
                    
                    // The first pass over the six standard filters; only a case returning
                    // Inclusion gets an appointment type and times.
                    var filterResult = IncludeInDaybatch(Filters); ;
                    if (filterResult == DaybatchFilterResult.Inclusion)
                    {
                        // Interviewer and group are resolved only when a field selection uses the
                        // ToWhom function.
                        if (Specification.FieldSelection != null && Specification.FieldSelection.Any(item => item.Function == Runtime.Cati.BusinessLogic.Specification.Enums.FieldSelectionFunction.ToWhom))
                        {
                            string group, id, notFoundId;
                            // On success the ids become the record's interviewer and group; on
                            // failure, a non-empty missing id is remembered in ToWhomNotFound
                            // instead.
                            if (CurrentCase.GetToWhomIds(out id, out group, out notFoundId))
                            {
                                sortRecord.InterviewerName = id;
                                sortRecord.GroupName = group;
                            }
                            else if (!string.IsNullOrEmpty(notFoundId) && !_toWhomNotFound.Contains(notFoundId))
                            {
                                _toWhomNotFound.Add(notFoundId);
                            }
                        }

                        //determine appointment type
                        AppointmentType appointmentType = CurrentCase.GetAppointmentType();

                        //fix appointment type if it is not in the correct day pattern!
                        if (appointmentType == AppointmentType.DateAndTime && DayChoice != new JulianDate(CurrentCase.CatiMana.CatiAppoint.DateStart).JulianNumber)
                        {
                            // A date-and-time appointment set for another day is kept only when
                            // the next survey day after its date is today, lies before the
                            // time-frame end, and expired appointments are treated as medium.
                            SurveyDay nextCase = Specification.SurveyDaysCollection.NextDay(new JulianDate(CurrentCase.CatiMana.CatiAppoint.DateStart));

                            if (nextCase != null && nextCase.Date.JulianNumber < timeFrameEnd.JulianNumber && DayChoice == nextCase.Date.JulianNumber && Specification.AppointmentParameters.TreatExpiredAppAsMedium)
                            {
                                // The expired appointment becomes PeriodAndDaypart and ends at the
                                // last call time; its start time is kept only when
                                // KeepTimeOfExpiredAppointment is set, otherwise it moves to the
                                // first call time.
                                sortRecord.AppointmentType = AppointmentType.PeriodAndDaypart;
                                if (!Specification.AppointmentParameters.KeepTimeOfExpiredAppointment)
                                {
                                    from = GetFirstCallTime(sortRecord.TimeZoneCode);
                                }
                                to = GetLastCallTime(sortRecord.TimeZoneCode);
                            }
                            else
                                sortRecord.AppointmentType = AppointmentType.NoAppoint;
                        }
                        else
                        {
                            // A weekday appointment whose weekdays do not include today's weekday
                            // loses its appointment for this day.
                            if ((appointmentType == AppointmentType.OnlyWeekday || appointmentType == AppointmentType.WeekdayAndDaypart) && !CurrentCase.CatiMana.CatiAppoint.WeekDays.Contains(DayChoiceWeekday))
                                sortRecord.AppointmentType = AppointmentType.NoAppoint;
                            else
                            {
                                sortRecord.AppointmentType = appointmentType;
                            }
                        }
                        
                        //override startTime & endTime
                        switch (sortRecord.AppointmentType)
                        {
                            // A record without appointment is never flagged as its last
                            // possibility.
                            case AppointmentType.NoAppoint:
                                sortRecord.LastPossibility = false;
                                break;
                                
                            case AppointmentType.DateAndTime:
                                sortRecord.LastPossibility = false;
                                // Without a do-not-call-after limit, the end becomes 23:59 of the
                                // day. With one, the end is the later of the last call time and
                                // start plus grace; for example start 17:50, last call 17:00 and
                                // grace 30 give 18:20.
                                to = GetLastTimeForDb();
                                if (Specification.TimeZoneCollection.DoNotCallAfter > 0)
                                {
                                    to = DateTool.Max(GetLastCallTime(sortRecord.TimeZoneCode), from.AddMinutes(Specification.TimeZoneCollection.AppointmentGrace));
                                    // If the end still does not fall after the start, it becomes
                                    // start plus five minutes.
                                    if (to <= from)
                                    {
                                        to = from.AddMinutes(5);
                                    }
                                }
                                break;

                            case AppointmentType.WeekdayAndDaypart:
                            case AppointmentType.OnlyWeekday:
                                // Flagged as last possibility when exactly one preference day
                                // matching the appointment weekdays remains from today to the
                                // time-frame end.
                                sortRecord.LastPossibility = Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(DayChoice, timeFrameEnd.JulianNumber, CurrentCase.CatiMana.CatiAppoint.WeekDays) == 1;
                                break;
                            
                            case AppointmentType.PeriodAndDaypart:
                            case AppointmentType.OnlyPeriod:
                                // Holds for expired date-and-time appointments converted above,
                                // because that conversion is made only when
                                // TreatExpiredAppAsMedium is set; those are always flagged as last
                                // possibility.
                                if (appointmentType == AppointmentType.DateAndTime && Specification.AppointmentParameters.TreatExpiredAppAsMedium)
                                {
                                    sortRecord.LastPossibility = true;
                                }
                                else
                                {
                                    // The boolean becomes 1 when today is on or before the
                                    // appointment end date and 0 after it, so on the end date
                                    // itself the count is 1 and the record is a last possibility.
                                    int nrOfPreferenceDays = System.Convert.ToInt32(DayChoice <= new JulianDate(CurrentCase.CatiMana.CatiAppoint.DateEnd).JulianNumber);
                                    // Before the end date, the count is replaced by the number of
                                    // preference days left until the time-frame end, with no
                                    // weekday restriction.
                                    if (DayChoice < new JulianDate(CurrentCase.CatiMana.CatiAppoint.DateEnd).JulianNumber)
                                        nrOfPreferenceDays = Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(Day.Date.JulianNumber, timeFrameEnd.JulianNumber, null);

                                    sortRecord.LastPossibility = nrOfPreferenceDays == 1;

                                    // When the period is already past, the record loses its
                                    // appointment and is handled as NoAppoint below.
                                    if (nrOfPreferenceDays == 0)
                                        sortRecord.AppointmentType = AppointmentType.NoAppoint;
                                }
                                break;
                                
                            case AppointmentType.OnlyDaypart:
                                // Last possibility when there is no later survey day, or when the
                                // next one is not before the time-frame end.
                                var nextSurveyDay = Specification.SurveyDaysCollection.NextDay(Day.Date);
                                sortRecord.LastPossibility = nextSurveyDay == null ||
                                                                 !(nextSurveyDay.Date.JulianNumber < timeFrameEnd.JulianNumber);
                                break;
                            default:
                                break;
                        }
                        
                        // Uses the appointment type before any adjustment. A daypart window of
                        // exactly one whole minute is widened to at least fifteen minutes or the
                        // appointment interval: start 10:00, interval 20 gives an end of 10:20.
                        if ((appointmentType == AppointmentType.OnlyDaypart ||
                             appointmentType == AppointmentType.PeriodAndDaypart ||
                             appointmentType == AppointmentType.WeekdayAndDaypart) && (int)(to - from).TotalMinutes == 1)
                        {
                            to = from.AddMinutes(Math.Max(15, Specification.AppointmentParameters.AppointmentInterval));
                        }
                        //fill other fields
                        if (filterResult == DaybatchFilterResult.Inclusion)
                        {
                            // Appointment records keep their computed window; others get the full
                            // call window of their time zone and a length of zero.
                            if (sortRecord.AppointmentType != AppointmentType.NoAppoint)
                            {
                                sortRecord.SortStartTime = from;
                                sortRecord.SortEndTime = to;
                                // The length is in whole minutes and never negative, even if the
                                // end lies before the start.
                                sortRecord.AppLength = Math.Max(0, (int)(sortRecord.SortEndTime - sortRecord.SortStartTime).TotalMinutes);
                            }
                            else
                            {
                                sortRecord.SortStartTime = GetFirstCallTime(sortRecord.TimeZoneCode);
                                sortRecord.SortEndTime = GetLastCallTime(sortRecord.TimeZoneCode);
                                sortRecord.AppLength = 0;
                            }
                            sortRecord.NrOfCalls = CurrentCase.CatiMana.CallMana.NrOfCall;
                            // GetSortFields is evaluated again per record, so fields missing from
                            // a record change how that record is filled.
                            if (GetSortFields().Count == 0)
                                sortRecord.NrOfDials = CurrentCase.CatiMana.CallMana.NrOfCall;
                            else
                            {
                                sortRecord.NrOfDials = 0; //to make smart sorting (according to last result) possible even when sortfields are given
                                sortRecord.SortFieldValues = GetSortFieldValues();
                            }
                        }
                        
                        // Cases without appointment face a second filter pass, whose result
                        // replaces the first; a case that passed the standard filters can still be
                        // excluded here.
                        if (sortRecord.AppointmentType == AppointmentType.NoAppoint)
                        {
                            List<IDaybatchFilter> filters = new List<IDaybatchFilter>();
                            filters.Add(new NumberOfCallsFilter(this));
                            filters.Add(new NoAnswerFilter(this));
                            filters.Add(new TimeSliceFilter(this));
                            filterResult = IncludeInDaybatch(filters);

                            //Add timeslices
                            var timeSliceSet = Specification.TimeSliceCollection.GetTimeSliceSet(CurrentCase.GetTimeSliceSetCode());

                            if (timeSliceSet != null) //can be null if none selected in timeslice rule tree e.g. due to CasesFiltered
                            {
                                sortRecord.TimeSliceSetId = Specification.TimeSliceCollection.GetTimeSliceSetId(timeSliceSet);
                                // DetermineSliceInfo receives the current window by reference and
                                // may move it within the day; the adjusted bounds are stored back
                                // on the record.
                                DateTime newStartTime = sortRecord.SortStartTime, newEndTime = sortRecord.SortEndTime;
                                sortRecord.TimeSliceInfo = CurrentCase.DetermineSliceInfo(timeSliceSet, Day.Date.ActualDate, GetFirstTimeForDb(),
                                                                                          GetLastTimeForDb(), ref newStartTime, ref newEndTime, sortRecord.TimeZoneCode);
                                sortRecord.SortStartTime = newStartTime;
                                sortRecord.SortEndTime = newEndTime;
                            }
                        }
                        
                        // Only records whose final filter result is Inclusion reach the writer.
                        if (filterResult == DaybatchFilterResult.Inclusion)
                        {
                            DaybatchWriter.AddRecord(sortRecord);
                        }
                    }

                    // The final filter result is recorded even for excluded cases, so
                    // FilterResults and the case-info table cover every case read.
                    FilterResults.Add(filterResult);
                    // The case-info record is keyed by primary key: an existing one is updated,
                    // otherwise a new one is added.
                    if (DaybatchFile.CaseInfoExists(sortRecord.PrimaryKeyValue))
                    {
                        DaybatchFile.UpdateCaseInfoRecord(sortRecord.PrimaryKeyValue, filterResult, CurrentCase.CatiMana, CurrentCase.GetTimeZoneCode(), sortRecord.GroupName, sortRecord.InterviewerName, timeFrameStart.ActualDate, timeFrameEnd.ActualDate);
                    }
                    else
                    {
                        DaybatchFile.AddCaseInfoRecord(sortRecord.PrimaryKeyValue, filterResult, CurrentCase.CatiMana, CurrentCase.GetTimeZoneCode(), sortRecord.GroupName, sortRecord.InterviewerName, timeFrameStart.ActualDate, timeFrameEnd.ActualDate);
                    }
                }
                // The commit happens only after the last case is read; any failure rolls back
                // every case-info change of this run.
                DaybatchFile.CommitTransaction();
            }
            catch (Exception) {
                DaybatchFile.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Values follow the specified field order, each converted to its XML text form; fields
        /// missing from the record or not data fields are skipped.
        /// </summary>
        private List<string> GetSortFieldValues()
        {
            var sortFieldValues = new List<string>();
            if (Specification.SortFieldsCollection.Active)
            {
                foreach (SortField sortField in Specification.SortFieldsCollection.Fields)
                {
                    IField field = null;
                    if (CaseDataProvider.CurrentRecord.TryGetField(sortField.Name, out field))
                    {
                        IDataField dataField = field as IDataField;
                        if (dataField != null)
                        {
                            sortFieldValues.Add(PritaNor.Blaise.Data.DataValues.Convert.ToXml(((IFieldData)dataField).Value));
                        }
                    }
                }
            }
            return sortFieldValues;
        }

        /// <summary>
        /// Returns Unknown for an empty filter list; otherwise the result of the first filter that
        /// does not include the case, or Inclusion when every filter includes it.
        /// </summary>
        public DaybatchFilterResult IncludeInDaybatch(IEnumerable<IDaybatchFilter> filters)
        {
            var result = DaybatchFilterResult.Unknown;
            foreach (var filter in filters)
            {
                result = filter.ApplyFilter(CurrentCase);
                if (result != DaybatchFilterResult.Inclusion)
                {
                    return result;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Always midnight of the survey day: 1 minus 1 gives zero minutes.
        /// </summary>
        public virtual DateTime GetFirstTimeForDb()
        {
            var doNotCallBefore = 1;
            
            return Day.Date.ActualDate.Date.AddMinutes(doNotCallBefore - 1);
        }

        /// <summary>
        /// Always 23:59 of the survey day: 1440 minutes minus one.
        /// </summary>
        public virtual DateTime GetLastTimeForDb()
        {
            var doNotCallAfter = 1440;

            return Day.Date.ActualDate.Date.AddMinutes(doNotCallAfter - 1);
        }

        /// <summary>
        /// DoNotCallBefore is taken as minutes from midnight, less one, then converted for the time
        /// zone: 540 gives 08:59. Zero or less falls back to midnight without conversion.
        /// </summary>
        public virtual DateTime GetFirstCallTime(string timeZoneCode)
        {
            var dateTimeForDb = GetFirstTimeForDb();
            
            var doNotCallBefore = Specification.TimeZoneCollection.DoNotCallBefore;
            if (doNotCallBefore > 0)
            {
                return TimeZoneHelper.ConvertToCatiTime(Day.Date.ActualDate.Date.AddMinutes(doNotCallBefore - 1), timeZoneCode);
            }
            return dateTimeForDb;
        }

        /// <summary>
        /// Works the same way with DoNotCallAfter; zero or less falls back to 23:59 of the day
        /// without time-zone conversion.
        /// </summary>
        public virtual DateTime GetLastCallTime(string timeZoneCode)
        {
            var dateTimeForDb = GetLastTimeForDb();
            
            var doNotCallAfter = Specification.TimeZoneCollection.DoNotCallAfter;
            if (doNotCallAfter > 0)
            {
                return TimeZoneHelper.ConvertToCatiTime(Day.Date.ActualDate.Date.AddMinutes(doNotCallAfter - 1), timeZoneCode);
            }
            return dateTimeForDb;
        }

        /// <summary>
        /// True only for an active, non-global survey day with the same Julian number as the date.
        /// </summary>
        public bool IsValidSurveyDay(JulianDate date)
        {
            return Specification.SurveyDaysCollection.SurveyDays.Any(sd => sd.Date.JulianNumber == date.JulianNumber && sd.Active && !sd.Global);
        }
    }
}
