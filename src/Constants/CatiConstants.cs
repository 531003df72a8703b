using System;
using System.Linq;

namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the names of tables and columns in the Blaise CATI database
    /// </summary>
    public static class CatiColumnNames
    {
        #region Tables

        /// <summary>
        /// Table names in the CATI database. Queries build on these exact strings, so changing one
        /// breaks access to existing databases.
        /// </summary>
        public const string TableDaybatch = "Daybatch";
        public const string TableDaybatchCaseInfo = "DaybatchCaseInfo";
        public const string TableEntryStatusCode = "EntryStatusCode";
        public const string TableMetaData = "DaybatchMeta";
        public const string TableFilterResult = "FilterResult";

        public const string TableEvents = "Events";
        public const string TableDialHistory = "DialHistory";

        #endregion
        #region Properties

        public const string ColumnPrimaryKey = "PrimaryKeyValue";
        public const string ColumnInstrumentId = "InstrumentId";
        /// <summary>
        /// This is the largest number of characters a PrimaryKeyValue column value may hold.
        /// </summary>
        public const int ColumnPrimaryKeyMaxLength = 255;

        public const string ColumnStatusCode = "StatusCode";
        public const string ColumnStartTime = "StartTime";
        public const string ColumnEndTime = "EndTime";
        public const string ColumnFutureStatusCode = "FutureStatusCode";
        public const string ColumnNrOfCalls = "NrOfCalls";
        public const string ColumnNrOfDials = "NrOfDials";
        public const string ColumnDialTime = "DialTime";
        public const string ColumnNrOfBusyDials = "NrOfBusyDials";
        public const string ColumnGroupName = "GroupName";
        public const string ColumnGroupExpired = "GroupExpired";
        public const string ColumnInterviewerName = "Interviewer";
        /// <summary>
        /// ColumnInterviewerName, ColumnInterviewer and ColumnCaseInterviewer all hold
        /// "Interviewer". Changing one of them does not change the others.
        /// </summary>
        public const string ColumnInterviewerExpired = "InterviewerExpired";
        public const string ColumnQuotaIndex = "QuotaIndex";
        public const string ColumnTimeZone = "TimeZone";
        public const string ColumnSliceSetId = "SliceSetId";
        public const string ColumnSliceInfo = "SliceInfo";
        public const string ColumnSubPriority = "SubPriority";
        public const string ColumnIssuedAt = "IssuedAt";
        public const string ColumnIssuedTo = "IssuedTo";
        public const string ColumnSortIndex = "SortIndex";
        public const string ColumnPreviousCallInfo = "PreviousCallInfo";

        /// <summary>
        /// The ColumnCase names below reuse several strings from the Daybatch columns, such as
        /// "NrOfCalls", "TimeZone" and "GroupName". They differ only in which table they are used
        /// with.
        /// </summary>
        public const string ColumnInterviewer = "Interviewer";
        /// <summary>
        /// This has the same value as TableFilterResult, so the same string names both a table and
        /// a column.
        /// </summary>
        public const string ColumnCaseFilterResult = "FilterResult";
        public const string ColumnCaseCallResult = "CallResult";
        public const string ColumnCaseNrOfCalls = "NrOfCalls";
        public const string ColumnCaseAppointmentType = "AppointmentType";
        public const string ColumnCaseAppointmentStartDate = "AppointmentStartDate";
        public const string ColumnCaseAppointmentEndDate = "AppointmentEndDate";
        public const string ColumnCaseAppointmentStartTime = "AppointmentStartTime";
        public const string ColumnCaseAppointmentEndTime = "AppointmentEndTime";
        public const string ColumnCaseAppointmentWeekDays = "AppointmentWeekDays";
        public const string ColumnCaseTimezone = "TimeZone";
        public const string ColumnCaseGroupName = "GroupName";
        public const string ColumnCaseInterviewer = "Interviewer";
        public const string ColumnCaseStartDate = "StartDate";
        public const string ColumnCaseEndDate = "EndDate";

        public const string ColumnCreated = "Created";
        public const string ColumnModified = "Modified";

        public const string ColumnId = "Id";
        public const string ColumnName = "Name";
        public const string ColumnKey = "Key";
		public const string ColumnMetaValue = "MetaValue";

        #endregion
        #region MetaData keys

        /// <summary>
        /// These are keys stored in the MetaValue rows of DaybatchMeta, not column names.
        /// </summary>
        public const string MetaLastScheduleTime = "LastScheduleTime";
        public const string MetaDayForDaybatch = "DayForDaybatch";
        public const string MetaTimeSliceChecksum = "TimeSliceChecksum";
        public const string MetaFileVersionNumber = "FileVersion";
        public const string MetaFileValidFrom = "ValidFrom";
        /// <summary>
        /// "ValidUntill" is the older spelling of the key. It sits beside MetaFileValidUntil so
        /// that metadata written under either key can still be read.
        /// </summary>
        public const string MetaFileValidUntilOld = "ValidUntill";
        public const string MetaFileValidUntil = "ValidUntil";
        public const string MetaFileDaybatchCreationTime = "DaybatchCreationTime";

        #endregion

        #region ScheduleRun columns

        public const string EventSequenceName = "EventSequence";

        /// <summary>
        /// Both ColumnEventId and ColumnId hold "Id".
        /// </summary>
        public const string ColumnEventId = "Id";
        public const string ColumnEventsLogDate = "LogDate";
        public const string ColumnEventsEventType = "EventType";
        public const string ColumnEventsAction = "Action";
        public const string ColumnEventsSucceeded = "ActionSucceeded";
        public const string ColumnEventsMessage = "Message";
        public const string ColumnEventsPreviousStatus = "PreviousStatus";
        /// <summary>
        /// In the Events table the status column is named "Status", not "StatusCode" as it is in
        /// Daybatch.
        /// </summary>
        public const string ColumnEventsStatusCode = "Status";

        #endregion
        #region DialHistory columns

        public const string DialHistorySequenceName = "DialHistorySequence";

        public const string ColumnDialHistoryDaybatchCreationTime = "DaybatchCreationTime";
        public const string ColumnDialHistoryCallNumber = "CallNumber";
        public const string ColumnDialHistoryDialNumber = "DialNumber";
        public const string ColumnDialHistoryBusyDials = "BusyDials";
        public const string ColumnDialHistoryStartTime = "StartTime";
        public const string ColumnDialHistoryMainInstrumentStartTime = "MainInstrumentStartTime";
        public const string ColumnDialHistoryEndTime = "EndTime";
        public const string ColumnDialHistoryStatus = "Status";
        public const string ColumnDialHistoryTimeZone = "TimeZone";
        public const string ColumnDialHistoryLastDialTime = "LastDialTime";
        public const string ColumnDialHistoryDialedNumber = "DialedNumber";
        public const string ColumnDialHistoryDialedNumberAttempts = "DialedNumberAttempts";
        public const string ColumnDialHistoryDialResult = "DialResult";
        public const string ColumnDialHistoryUpdateInfo = "UpdateInfo";
        public const string ColumnDialHistoryAppointmentInfo = "AppointmentInfo";
        public const string ColumnDialHistoryAdditionalData = "AdditionalData";

        /// <summary>
        /// These are human-readable status texts stored in the DialHistory Status column. Stored
        /// rows are compared against them verbatim, including the spaces and parentheses.
        /// </summary>
        public const string DialHistoryStatusFinishedNoContact = "Finished (No contact)";
        /// <summary>
        /// A finished questionnaire is stored as "Completed", not as a "Finished (...)" text like
        /// the other finished statuses.
        /// </summary>
        public const string DialHistoryStatusFinishedQuestionnaire = "Completed";
        public const string DialHistoryStatusFinishedAppointment = "Finished (Appointment made)";
        public const string DialHistoryStatusFinishedNonResponse = "Finished (Non response)";
        public const string DialHistoryStatusAbortedDial = "Aborted dial survey";
        public const string DialHistoryStatusAbortedQuestionnaire = "Aborted questionnaire";
        public const string DialHistoryStatusAbortedAppointment = "Aborted appointment";
        public const string DialHistoryStatusExpiredDial = "Timed out during dial survey";
        public const string DialHistoryStatusExpiredQuestionnaire = "Timed out during questionnaire";
        public const string DialHistoryStatusExpiredAppointment = "Timed out during appointment";
        #endregion
    }

    /// <summary>
    /// Defines the names of CATI Server Variables
    /// </summary>
    public static class CatiServerVariableNames
    {
        /// <summary>
        /// Prefix for the CATI Server Variables
        /// </summary>
        public const string CatiPrefix = "Cati.";

        /// <summary>
        /// Id of the instrument on which the interview is run (used in .Dial, .Questionnaire, etc)
        /// </summary>
        public const string MainInstrumentId = "Cati.MainInstrumentId";

        /// <summary>
        /// Name of the instrument on which the interview is run (used in .Dial, .Questionnaire, etc)
        /// </summary>
        public const string MainInstrumentName = "Cati.MainInstrumentName";

        /// <summary>
        /// The primary key value of the case on which the interview is run
        /// </summary>
        public const string PrimaryKeyValue = "Cati.PrimaryKeyValue";

        // Stage/RF variable names used during dialer (.Dial) and during questionnaire runs (.Questionnaire)

        /// <summary>
        /// The time zone of the respondent
        /// </summary>
        public const string RespondentTimeZone = "Cati.RespondentTimeZone";

        /// <summary>
        /// The time zone offset of the time zone of the respondent
        /// </summary>
        public const string RespondentTimeZoneOffset = "Cati.RespondentTimeZoneOffset";

        /// <summary>
        /// The current time at the respondent
        /// </summary>
        public const string RespondentTime = "Cati.RespondentTime";

        /// <summary>
        /// The current date at the respondent
        /// </summary>
        public const string RespondentDate = "Cati.RespondentDate";

        /// <summary>
        /// The name of the interviewer or group to which the case is issued
        /// </summary>
        public const string InterviewerName = "Cati.InterviewerName";

        /// <summary>
        /// The time/date before which the respondent may not be called
        /// </summary>
        public const string DoNotCallBefore = "Cati.DoNotCallBefore";

        /// <summary>
        /// The time/date after which the respondent may not be called
        /// </summary>
        public const string DoNotCallAfter = "Cati.DoNotCallAfter";

        /// <summary>
        /// A value from the DialResult enumeration stating how the Dial treatment should be ended
        /// </summary>
        public const string OverrideDialResult = "Cati.OverrideDialResult";

        // Stage/RF variable names used during End.Questionnaire

        /// <summary>
        /// The id of the instrument on which the interview was run (the instrument that the interviewer configured with .Questionnaire), used during End.Questionnaire.
        /// </summary>
        public const string PreviousInstrumentId = "Cati.PreviousInstrumentId";

        /// <summary>
        /// The current treatment (Dial, Appointment, Nonresponse, or Questionnaire), used during End.Questionnaire
        /// </summary>
        public const string CurrentTreatment = "Cati.CurrentTreatment";

        /// <summary>
        /// The previous treatment (Dial, Appointment, Nonresponse, Questionnaire, AnsweringService, Busy, Disconnected, or NoAnswer; used during End.Dial and End.Questionnaire
        /// </summary>
        public const string PreviousTreatment = "Cati.PreviousTreatment";

        /// <summary>
        /// Runtime parameter prefix
        /// </summary>
        public const string RuntimeParameterPrefix = "CatiRP.";

        /// <summary>
        /// The current call number
        /// </summary>
        public const string CallNumber = "Cati.CallNr";

        /// <summary>
        /// The current dial number
        /// </summary>
        public const string DialNumber = "Cati.DialNr";

        /// <summary>
        /// The current number of busy dials
        /// </summary>
        public const string BusyDials = "Cati.BusyDials";

        /// <summary>
        /// The number being dialed
        /// </summary>
        public const string DialedNumber = "Cati.DialedNumber";

		/// <summary>
		/// Like the other server variables, these names start with CatiPrefix ("Cati."), unlike
		/// RuntimeParameterPrefix "CatiRP.".
		/// </summary>
		public const string SurveyDays = "Cati.SurveyDays";
		public const string DisabledDays = "Cati.DisabledDays";
		public const string DayFilter = "Cati.DayFilter";
		public const string FirstSurveyDay = "Cati.FirstSurveyDay";
		public const string LastSurveyDay = "Cati.LastSurveyDay";
        }
}
