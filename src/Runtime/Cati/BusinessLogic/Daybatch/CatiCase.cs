using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using DateValue = PritaNor.Blaise.Data.DataValues.DateValue;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using CatiConstants = PritaNor.Blaise.Constants.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// Represents a case from the Cati questionnaire.
    /// </summary>
    /// <remarks>
    ///     <para><b>CatiCase.cs:</b></para>
    ///     <para>Used to communicate from the dayBatch to the Cati questionnaire. Stores all the needed data for the dayBatch.
    ///         These are the quotaindex, sub priority, primary key value, batch identity,
    ///         share flag, toWhom flag, start and end date (from survey days), where to start,
    ///         the Cati management block and the deletion flag are also stored.
    ///         The telephone number is filled from the case, while the others are deducted
    ///         from their sources.
    ///     </para>
    /// </remarks>
    public class CatiCase : ICatiCase
    {
        #region Fields

        private ICatiSpecification Specification { get; set; }
        private Timing.TimeZoneHelper TimeZoneHelper { get; set; }
        private ICatiIdentityProvider IdentityProvider { get; set; }

        #endregion //Fields     
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="spec">The specification.</param>
        /// <param name="dataRecord">The record the CatiCase is populated with</param>
        /// <param name="identityProvider">The database interface used to look up interviewers</param>
        public CatiCase(ICatiSpecification spec, IDataRecord dataRecord, ICatiIdentityProvider identityProvider)
        {
            Specification = spec;
            DataRecord = dataRecord;
            IdentityProvider = identityProvider;
            // CatiMana reads the same record, so the record must be set before this line.
            CatiMana = new ManagementBlocks.CatiMana(DataRecord);
            // Time zone conversion in DetermineSliceInfo relies on the zones from the
            // specification.
            TimeZoneHelper = new TimeZoneHelper(Specification.TimeZoneCollection);
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// The CatiMana.
        /// </summary>
        public ICatiMana CatiMana { get; set; }

        /// <summary>
        /// The data record.
        /// </summary>
        public IDataRecord DataRecord { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the telephone number.
        /// </summary>
        /// <returns>The string holding the telephone number.</returns>
        public string GetTelephoneNumber()
        {
            string sResult = string.Empty;
            if (Specification.FieldSelection != null && Specification.FieldSelection.Count > 0)
            {
                List<FieldSelectionItem> fieldsForTelephoneNumber =
                    Specification.FieldSelection.Where(
                        (field => field.Function == FieldSelectionFunction.Telephone)).ToList();

                if (fieldsForTelephoneNumber != null)
                {
                    //use the first of the fields, which contains a value
                    foreach (FieldSelectionItem fsi in fieldsForTelephoneNumber)
                    {
                        // Fields are tried in specification order and the first one holding a
                        // non-empty Ok value wins; fields with null items, no name, or a not-Ok
                        // answer are skipped.
                        if (fsi != null)
                        {
                            if (!string.IsNullOrEmpty(fsi.Name))
                            {
                                IStringValue tnumber = DataRecord.GetFieldValue<IStringValue>(fsi.Name);
                                if (tnumber != null && tnumber.AnswerStatus == AnswerStatus.Response)
                                {
                                    string tnumberval = tnumber.Value;
                                    if (!string.IsNullOrEmpty(tnumberval))
                                    {
                                        return tnumberval;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached when no telephone field yields a value; callers always get a string, never
            // null.
            return (sResult != null) ? sResult : string.Empty;
        }

        /// <summary>
        /// Gets the value of the timezone field, if the timezone has been specified.
        /// </summary>
        /// <returns>TimeZone that has been specified in the field indicated by FieldTimeZone</returns>
        public string GetTimeZoneCode()
        {
            string sResult = string.Empty;
            if (Specification.FieldSelection != null && Specification.FieldSelection.Count > 0)
            {
                FieldSelectionItem timezoneField =
                    Specification.FieldSelection.FirstOrDefault(
                        (field => field.Function == FieldSelectionFunction.TimeZone));
                // Only the first TimeZone field is used; unlike the telephone number, there is no
                // fallback to later fields.
                if (timezoneField != null && !string.IsNullOrEmpty(timezoneField.Name))
                {
                    IStringValue timeZoneValue = DataRecord.GetFieldValue<IStringValue>(timezoneField.Name);
                    if (timeZoneValue != null && timeZoneValue.AnswerStatus == AnswerStatus.Response)
                    {
                        sResult = timeZoneValue.Value;
                    }
                }
            }
            // An Ok but null value still comes back as an empty string.
            return (sResult != null) ? sResult : string.Empty;
        }

        /// <summary>
        /// Gets the value of the start date field, if there is a start date field defined
        /// </summary>
        /// <returns>Date from the case, if specified as field for start date</returns>
        public JulianDate GetStartDate()
        {
            // if field is specified for start date of the tasks from daybatch
            FieldSelectionItem fsi = Specification.FieldSelection.FirstOrDefault(
                (field => field.Function == FieldSelectionFunction.CaseStartDate));

            // GetStartDate does not check FieldSelection for null, unlike GetTelephoneNumber.
            if (fsi != null)
            {
                DateValue fieldStartDate = DataRecord.GetFieldValue<DateValue>(fsi.Name);
                if (fieldStartDate != null && fieldStartDate.AnswerStatus == AnswerStatus.Response)
                {
                    return new JulianDate(DataRecord.GetFieldValue<DateValue>(fsi.Name).Value);
                }
            }
            // if field is not specified, or the field is empty in data, return the date from survey days
            SurveyDay day = Specification.SurveyDaysCollection.FirstSurveyDay;
            if (day != null)
            {
                return new JulianDate(day.Date.JulianNumber);
            }
            return null;
        }

        /// <summary>
        /// Gets the value of the end date field, if there is an end date field defined
        /// </summary>
        /// <returns>Date from the case, if specified as field for end date</returns>
        public JulianDate GetEndDate()
        {
            // if field is specified for end date of the tasks from daybatch
            FieldSelectionItem fsi = Specification.FieldSelection.FirstOrDefault(
                (field => field.Function == FieldSelectionFunction.CaseEndDate));

            if (fsi != null)
            {
                DateValue fieldEndDate = DataRecord.GetFieldValue<DateValue>(fsi.Name);
                if (fieldEndDate != null && fieldEndDate.AnswerStatus == AnswerStatus.Response)
                {
                    return new JulianDate(fieldEndDate.Value);
                }
            }
            // if field is not specified, or the field is empty in data, return the date from survey days
            SurveyDay day = Specification.SurveyDaysCollection.LastSurveyDay;
            if (day != null)
            {
                return new JulianDate(day.Date.JulianNumber);
            }
            return null;
        }

        /// <summary>
        /// Gets the toWhom identities for this record.
        /// </summary>
        /// <param name="interviewerName">Holds the name of the interviewer </param>
        /// <param name="groupName">Holds the name of the group </param>
        /// <param name="toWhom">Holds reference to the exact toWhom value, in case the case should be assigned directly to a person and not group</param>
        /// <remarks>For future use, as toWhom group can also be derived from the toWhom.</remarks>
        /// <returns>
        /// returns a boolean indicating whether the toWhom is specified or not
        /// and also populates the toWhom ids.
        /// </returns>
        public bool GetToWhomIds(out string interviewerName, out string groupName, out string toWhom)
        {
            FieldSelectionItem toWhomField = Specification.FieldSelection.FirstOrDefault(
                (field => field.Function == FieldSelectionFunction.ToWhom));

            interviewerName = "";
            groupName = "";
            string toWhomValue = string.Empty;
            toWhom = string.Empty;
            if (toWhomField != null)
            {
                var toWhomFieldValue = DataRecord.GetFieldValue<IStringValue>(toWhomField.Name);
                if (toWhomFieldValue == null || toWhomFieldValue.AnswerStatus != AnswerStatus.Response ||
                    string.IsNullOrEmpty(toWhomFieldValue.Value))
                {
                    // A missing, not-Ok or empty value counts as no assignment.
                    return false;
                }

                toWhomValue = toWhomFieldValue.Value;
                toWhom = toWhomValue;

                var identity = IdentityProvider.GetIdentity(toWhomValue);
                if (identity != null)
                {
                    interviewerName = identity.Name;

                    if (identity.MainGroup != null)
                    {
                        groupName = identity.MainGroup.Name;
                    }
                }
                else
                {
                    // The value was not a known identity, so it is matched against group names
                    // ignoring case.
                    IdentityProvider.LoadGroups();
                    var group = IdentityProvider.Groups.FirstOrDefault(gr =>
                        gr.Name.Equals(toWhomValue, StringComparison.InvariantCultureIgnoreCase));

                    if (group != null)
                    {
                        groupName = group.Name;
                    }
                }

                //Potentially this is an interviewer with a specified group behind it
                if (string.IsNullOrEmpty(interviewerName) && string.IsNullOrEmpty(groupName) &&
                    toWhomValue.Contains(";") && toWhom.Length > 1)
                {
                    string sPersonPart = toWhom.Substring(0, toWhom.IndexOf(";", StringComparison.Ordinal));
                    string sGroupPart = toWhom.Substring(toWhom.IndexOf(";", StringComparison.Ordinal) + 1);

                    var identityOfInterviewerPartOfString = IdentityProvider.GetIdentity(sPersonPart);
                    if (identityOfInterviewerPartOfString != null)
                    {
                        interviewerName = identityOfInterviewerPartOfString.Name;
                    }

                    // Groups are loaded before they are searched, since the lookup reads
                    // IdentityProvider.Groups directly.
                    IdentityProvider.LoadGroups();
                    var groupOfGroupPartOfString = IdentityProvider.Groups.FirstOrDefault(gr =>
                        gr.Name.Equals(sGroupPart, StringComparison.InvariantCultureIgnoreCase));

                    if (groupOfGroupPartOfString != null)
                    {
                        groupName = groupOfGroupPartOfString.Name;
                    }
                }

                //Maybe toWhom value specified, but no assignables derived from it at this point. So, don't proceed.
                if (!string.IsNullOrEmpty(toWhomValue) && string.IsNullOrEmpty(interviewerName) &&
                    string.IsNullOrEmpty(groupName))
                {
                    return false;
                }
                return true;
            }
            // No ToWhom field is configured, so nothing is assigned and the out values stay empty.
            return false;
        }

        /// <summary>
        /// Determines if the case has been finished.
        /// </summary>
        /// <returns>Boolean indicating if the case has been finished.</returns>
        public bool CaseComplete()
        {
            //A case is complete if its last call result is Questionnaire, Disconnect, NonRespons, or Others.      
            if (CatiMana.CallMana.RegsCalls.Count <= 0)
            {
                return false;
            }

            var lastResult = CatiMana.CallMana.RegsCalls[0].DialResult;

            // RegsCalls[0] holds the last call. A case with no registered calls is not complete.
            return (lastResult == CallResult.Questionnaire || lastResult == CallResult.Disconnect ||
                    lastResult == CallResult.NonRespons ||
                    lastResult == CallResult.Others);
        }

        /// <summary>
        /// Determines if the case has been finished and data exists
        /// </summary>
        /// <returns>Boolean indicating if the case has been finished and there is data.</returns>
        public bool CaseCompleteQuestionnaire()
        {
            //A case is complete if its callmana has records and its last call result is Questionnaire.    
            return CatiMana.CallMana.RegsCalls.Count > 0 && (
                CatiMana.CallMana.RegsCalls[0].DialResult == CallResult.Questionnaire);
        }

        /// <summary>
        /// Checks if the result of the last call should be used for setting the time slice to start.        
        /// </summary>        
        /// <returns>
        /// bool, indication whether time slice should be used for sorting current call or not. 
        ///  true - if the result of the last call is NoAnswer, AnswerService or Busy.
        ///  false - if there were no calls before or the result of the last call is another one.
        ///</returns>
        public bool UseTimeSliceResult()
        {
            // With no registered calls there is no last result to base slice use on.
            if (CatiMana.CallMana.RegsCalls.Count <= 0)
            {
                return false;
            }

            switch (CatiMana.CallMana.RegsCalls[0].DialResult)
            {
                case CallResult.NoAnswer:
                case CallResult.AnswerService:
                case CallResult.Busy:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// If case was called before
        /// </summary>
        /// <returns>Boolean indicating if the case has been called before.</returns>
        public bool CaseCalledBefore()
        {
            //A case was called before if its callmana has records and its last call has dials.    
            return CatiMana.CallMana.RegsCalls.Count > 0 && (
                CatiMana.CallMana.RegsCalls[0].NrOfDials > 0);
        }

        /// <summary>
        /// Gets the sub priority.
        /// </summary>
        /// <returns>The sub priority as an int.</returns>
        public int GetSubPriority()
        {
            FieldSelectionItem subPrioField = Specification.FieldSelection.FirstOrDefault(
                (field => field.Function == FieldSelectionFunction.SubPriority));

            // Get the sub prio.            
            int iSubPrio = 0;
            if (subPrioField != null)
            {
                // The answer status is not checked here, so any non-null value is taken; its Value
                // is cast to int. The sub priority is 0 when no field is configured.
                if (DataRecord.GetFieldValue<IIntegerValue>(subPrioField.Name) != null)
                {
                    iSubPrio = (int) DataRecord.GetFieldValue<IIntegerValue>(subPrioField.Name).Value;
                }
            }
            return iSubPrio;
        }

        /// <summary>
        /// Gets the quota index. NOT SUPPORTED.
        /// </summary>
        /// <returns>The quota index as an int.</returns>
        public int GetQuotaIndex()
        {
            // Always 0, whatever the case data.
            return 0;
        }

        /// <summary>
        /// Gets the appointment type for this case.
        /// </summary>
        /// <returns>AppointmentType indicating the appointment type for this case</returns>
        public AppointmentType GetAppointmentType()
        {
            AppointmentType appType = AppointmentType.NoAppoint;
            switch (CatiMana.CatiAppoint.AppointType)
            {
                case AppointType.NoPreference:
                    appType = AppointmentType.NoAppoint;
                    // A NoPreference appointment with no start date only carries a part of the
                    // day.
                    if (CatiMana.CatiAppoint.DateStart == CatiConstants.MinDbDate)
                    {
                        appType = AppointmentType.OnlyDaypart;
                    }
                    break;
                case AppointType.CertainDate:
                    appType = AppointmentType.DateAndTime;
                    break;
                case AppointType.Period:
                    // A period appointment without a start time only carries the period; otherwise
                    // the date is included as well.
                    appType = CatiMana.CatiAppoint.TimeStart == CatiConstants.MinDbDate
                        ? AppointmentType.OnlyPeriod
                        : AppointmentType.PeriodAndDaypart;
                    break;
                case AppointType.DayOfWeek:
                    // A weekday appointment without a start time only carries the weekday.
                    appType = CatiMana.CatiAppoint.TimeStart == CatiConstants.MinDbDate
                        ? AppointmentType.OnlyWeekday
                        : AppointmentType.WeekdayAndDaypart;
                    break;
                // Empty keeps the NoAppoint default.
                case AppointType.Empty:
                    break;
                default:
                    // Any other appointment kind is rejected rather than mapped to a default.
                    throw new ArgumentOutOfRangeException();
            }
            return appType;
        }

        /// <summary>
        /// Get the name of the timeslice used (empty if no timeslice used, may be null).
        /// </summary>
        /// <returns>The value for the timeslice field, empty if no field used.</returns>
        public string GetTimeSliceSetCode()
        {
            if (Specification.FieldSelection != null)
            {
                FieldSelectionItem timeSliceField = Specification.FieldSelection.FirstOrDefault(
                    (field => field.Function == FieldSelectionFunction.TimeSlice));

                if (timeSliceField != null)
                {
                    IStringValue timeSliceFieldValue =
                        DataRecord.GetFieldValue<IStringValue>(timeSliceField.Name);
                    if (timeSliceFieldValue != null &&
                        timeSliceFieldValue.AnswerStatus == AnswerStatus.Response)
                    {
                        return timeSliceFieldValue.Value;
                    }
                }
            }

            // No TimeSlice field, a missing value or a not-Ok answer all give an empty code.
            return string.Empty;
        }

        /// <summary>
        /// Determines if time slice was available.
        /// </summary>
        /// <param name="day">Day for which the search is done.</param>
        /// <param name="firstTime">First point in time after which the timeslice is available.</param>
        /// <param name="lastTime">Last point in time until which the timeslice is available.</param>
        /// <remarks>
        /// Example usage: SliceAvailable(today, DateTime.Now, DateTime.Now.AddDays(2));
        /// The method checks if time slice is available in the time space from now until 
        /// two days upfront.
        /// We base it on the time slice availability regardless of time to call, meaning that
        /// if the slice is not available now, it may be available tomorrow so the case should be 
        /// included in the result.
        /// </remarks>
        /// <returns>True if the slice is available, false otherwise or if the case can not be applied to
        /// time slice checks.</returns>
        public bool SliceAvailable(JulianDate day, DateTime firstTime, DateTime lastTime)
        {
            string timeSliceRuleName = GetTimeSliceSetCode();
            var tss = Specification.TimeSliceCollection.GetTimeSliceSet(timeSliceRuleName);
            if (tss != null)
            {
                // Slices apply only when the last call ended in NoAnswer, AnswerService or Busy,
                // or when the set is marked for first calls and no call has been made yet;
                // otherwise the method falls through and reports the case as available.
                if (UseTimeSliceResult() || tss.ForFirstCall && CatiMana.CallMana.NrOfCall == 0)
                {
                    List<TimeSlice> availableSlices = GetAvailableSlices(day.ActualDate, tss);
                    foreach (TimeSlice slice in availableSlices)
                    {
                        if (slice != null)
                        {
                            //A free slice must start before the time the appointment ends minus the appointment buffer time 
                            //and end after the time the appointment starts 
                            //, i.e. the time slice must make it at all possible 
                            //to call the respondent in the specified appointment period
                            if (day.ActualDate.AddMinutes(slice.StartTime - 1) <=
                                lastTime.AddMinutes(-Specification.AppointmentParameters.AppointmentBuffer) &&
                                day.ActualDate.AddMinutes(slice.EndTime - 1) > firstTime)
                            {
                                // We found a slice
                                return true;
                            }
                        }
                    }
                    // No slices found, thus not available
                    return false;
                }
            }
            // A case with no matching time slice set, or one to which the set does not apply, is
            // never held back by slices.
            return true; // No timeslice specified or it can not be applied to this case
        }


        /// <summary>
        /// Returns the slices of the set for the weekday of the given day, with exhausted slices
        /// left as null entries at their original positions.
        /// </summary>
        private List<TimeSlice> GetAvailableSlices(DateTime day, TimeSliceSet tss)
        {
            // Get the available slices (no matter if there is a call scheduled at a certain time)
            WeekDay dayOfTheWeek = (new JulianDate(day)).DayOfWeek;

            // Get available slices for this day of the week.
            List<TimeSlice> slices = tss.AvailableSlices(dayOfTheWeek);
            // A copy is made so the loop can null out exhausted entries while still reading every
            // slice from the original list.
            List<TimeSlice> eligibleSlices = new List<TimeSlice>();
            eligibleSlices.AddRange(slices);

            // Go through the slices and compare to CatiMana, if slice is exhausted
            for (int i = 0; i < slices.Count; i++)
            {
                int nrOfCalls = 0;
                TimeSlice slice = slices[i];

                // Call CatiMana does NOT take timezone into account!!!
                for (int calls = 0; calls < CatiMana.SliceMana.NrOfDials; calls++)
                {
                    IDialData dialData = CatiMana.SliceMana.DialData[calls];
                    if (slice.WeekDays.Contains(dialData.WeekDay))
                    {
                        // Convert the start and end time to calculate if CatiCall is in same time window.
                        if (day.AddMinutes(slice.StartTime - 1).TimeOfDay <= dialData.DialTime.TimeOfDay
                            && day.AddMinutes(slice.EndTime - 1).TimeOfDay > dialData.DialTime.TimeOfDay)
                        {
                            nrOfCalls++;
                            // Once the count of dials inside the slice reaches MaxTry the slice is
                            // used up; with MaxTry 0 any single matching dial exhausts it.
                            if (nrOfCalls >= slice.MaxTry)
                            {
                                // This timeslice was called out, so it should not be used again.
                                // Don't remove it, just set it to null, so that the numbers adhere
                                // to the slice numbers.
                                eligibleSlices[i] = null;
                            }
                        }
                    }
                }
            }

            return eligibleSlices;
        }

        /// <summary>
        /// Returns an information string, depending on first start time 
        /// and which timeslices the interwiever is allowed to call within the IWS.
        /// </summary>
        ///  <param name="tss">The eligible timeslice set.</param>
        ///  <param name="day">The day for which we are doing it.</param>
        ///  <param name="dbStart">The first available time.</param>
        ///  <param name="dbEnd">The last time available.</param>
        /// <returns>String of 0 and 1 for each slice available in the TimeSliceRuleSet, + startTime and endTime results passed back by reference</returns>
        public string DetermineSliceInfo(TimeSliceSet tss, DateTime day, DateTime dbStart, DateTime dbEnd,
            ref DateTime startTime, ref DateTime endTime, string timeZoneCode)
        {
            // Initialize the return value with 0-s.
            StringBuilder sliceInfoResult = new StringBuilder("0000000000000000");

            // Get available slices (all not depending on time zone).
            List<TimeSlice> availableSlices = GetAvailableSlices(day, tss);

            // The first qualifying slice in set order is the one whose times bound startTime and
            // endTime; later qualifying slices only set their flag.
            TimeSlice eligibleSlice = null;

            // Try to find available slices that are valid for the call - no time zones taken into account
            //For first call, decide on IWS basis
            if (UseTimeSliceResult() || tss.ForFirstCall && CatiMana.CallMana.NrOfCall == 0)
            {
                // The flag string holds sixteen characters, so a set with more than sixteen slices
                // would index past its end.
                for (int i = 0; i < availableSlices.Count; i++)
                {
                    TimeSlice slice = availableSlices[i];
                    // An exhausted slice keeps its '0' so the flag string stays aligned with the
                    // slice numbers.
                    if (slice == null)
                    {
                        sliceInfoResult[i] = '0';
                    }
                    else
                    {
                        //The respondent interval is available for calling a case, if the begin time is before the end of the last call in the IWS minus appointment buffer
                        //and the endtime is after the begin time of the first call in IWS
                        if (day.AddMinutes(slice.StartTime - 1) <=
                            dbEnd.AddMinutes(-Specification.AppointmentParameters.AppointmentBuffer) &&
                            day.AddMinutes(slice.EndTime - 1) > dbStart)
                        {
                            if (eligibleSlice == null)
                            {
                                eligibleSlice = slice;
                            }

                            sliceInfoResult[i] = '1';
                        }
                    }
                }
            }

            // startTime and endTime are left as passed in when no slice qualifies, so callers see
            // their own values unchanged.
            if (eligibleSlice != null)
            {
                // Calculate the actual time constraints for this case, taking
                // the time zone into account.

                // Start time is the time that is either current time, or 
                // if the slice for today is yet to come, the first point in time
                // when it becomes available for calling by the interviewer.
                startTime = Timing.DateTool.Max(
                    TimeZoneHelper.RespondentIntervalToCatiTime(day, eligibleSlice.StartTime - 1, timeZoneCode),
                    dbStart);

                // This is either end of time, or the time when interviewer is stopping
                // to work, whatever comes first.
                endTime = Timing.DateTool.Min(
                    TimeZoneHelper.RespondentIntervalToCatiTime(day, eligibleSlice.EndTime - 1, timeZoneCode),
                    dbEnd);
            }

            return sliceInfoResult.ToString();
        }

        /// <summary>
        /// Gets the primary key value of the data record.
        /// </summary>
        /// <returns>The primary key value.</returns>
        public string GetPrimaryKeyValue()
        {
            return CaseDataProvider.GetPrimaryKeyValue(DataRecord);
        }

        #endregion //methods
    }
}
