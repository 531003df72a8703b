/*
 * Builds call-management summaries for one questionnaire instrument from a daybatch file and the
 * CATI specification. It counts today's daybatch entries per management status and per appointment
 * priority, maps interviewers to the cases they are treating, builds per-call-result histograms of
 * call counts, and computes key performance indicators. GetSummaryInfo drives each request:
 * GetRelevantRecords reloads only the lists the named summary needs, cached dictionaries are
 * cleared on a forced refresh, FillRelevantSummaryInfo reads lazily built properties, and
 * FillRelevantHeaders adds the column captions. Each lazy property builds its dictionary on first
 * read and keeps it until a forced refresh nulls it.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BI = PritaNor.Blaise.Runtime.Cati.BusinessLogic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// Holds the loaded daybatch entries and case-info records plus the summary dictionaries
    /// derived from them; one instance serves repeated GetSummaryInfo calls against the same
    /// specification and daybatch file.
    /// </summary>
    public class ManagementInfo
    {
        /// <summary>
        /// Largest call count that gets its own histogram column; cases with more calls share the
        /// last column, so with 7 a case with 12 calls is counted in column 9.
        /// </summary>
        public const int NrOfCallsThreshold = 7;

        #region Private Variables

        /// <summary>
        /// Lazy caches behind DaybatchInfoByStatus and DaybatchInfoByPriority; null means "rebuild
        /// on next read", which is how GetSummaryInfo forces a refresh.
        /// </summary>
        private Dictionary<ManagementDaybatchStatus, int[]> _daybatchInfoByStatus;
        private Dictionary<ManagementDaybatchPriority, int[]> _daybatchInfoByPriority;
        /// <summary>
        /// Filled together by whichever of ActiveInterviewers or ActivePrimaryKeys is read first,
        /// and nulled together on a forced refresh; keys compare case-insensitively.
        /// </summary>
        private Dictionary<string, string> _activeInterviewers;
        private Dictionary<string, string> _activePrimaryKeys;
        /// <summary>
        /// Full call-count matrix keyed by call result, plus its split into completed and
        /// non-completed results; the split dictionaries hold the same int[] rows as the full one,
        /// so a count changed in one shows in the other.
        /// </summary>
        private Dictionary<CallResult, int[]> _summaryMatrixNrOfCallsPerCallResult;
        private Dictionary<CallResult, int[]> _summaryMatrixNrOfCallsPerCallResultForCompletedCases;
        private Dictionary<CallResult, int[]> _summaryMatrixNrOfCallsPerCallResultForNonCompletedCases;
        /// <summary>
        /// Instrument id of the first Questionnaire treatment in the specification, looked up once
        /// and cached in _instrumentId; it stays Guid.Empty, and is looked up again on the next
        /// read, while there is no specification or no such treatment.
        /// </summary>
        private Guid InstrumentId
        {
            get
            {
                if (_instrumentId == Guid.Empty && Specification != null)
                {
                    SurveyTreatment questionnaireTreatment = Specification.SurveyTreatments.Where(x => x.Treatment == Treatment.Questionnaire).FirstOrDefault();
                    if (questionnaireTreatment != null)
                        _instrumentId = questionnaireTreatment.InstrumentId;
                }
                return _instrumentId;
            }
        }
        private Guid _instrumentId = Guid.Empty;

        /// <summary>
        /// Working copies of what was last read from the daybatch file; each loader clears and
        /// refills its list, so these always reflect the latest successful load.
        /// </summary>
        private List<CaseInfoRecord> _caseInfoRecords = new List<CaseInfoRecord>();
        private List<DaybatchFileEntry> _daybatchEntries = new List<DaybatchFileEntry>();
        private List<EventRecord> _eventRecords = new List<EventRecord>();

        /// <summary>
        /// Supplies survey treatments, survey days and the survey description; DaybatchFile is the
        /// source of entries, case info, events and direct indicators.
        /// </summary>
        private ICatiSpecification Specification { get; set; }
        private IDaybatchFile DaybatchFile { get; set; }

        #endregion Private Variables

        #region Public Methods

        public ManagementInfo(ICatiSpecification spec, IDaybatchFile file)
        {
            // hold spec
            Specification = spec;
            // and daybatch
            DaybatchFile = file;
        }

        /// <summary>
        /// Loads only the record lists the named summary reads, so an empty or unknown name loads
        /// both case info and daybatch entries. GetCaseInfo rethrows on failure while GetDaybatch
        /// only traces, so the order decides whether the entry list was already refreshed when a
        /// case-info failure stops the call.
        /// </summary>
        private void GetRelevantRecords(string summaryName = "")
        {
            // get short view of all cases
            switch (summaryName)
            {
                case "DaybatchInfoByPriority":
                case "DaybatchInfoByStatus":
                    GetDaybatch();
                    GetCaseInfo();
                    break;
                // Computed indicators read both lists; the status and priority counts read only
                // the entries, but the case info is reloaded there as well.
                case "KeyPerformanceIndicators":
                    GetCaseInfo();
                    GetDaybatch();
                    break;
                // The call-count matrices are built from case-info records alone.
                case "SummaryMatrixNrOfCallsPerCallResultForCompletedCases":
                case "SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases":
                    GetCaseInfo();
                    break;
                // Both maps come from entries being treated, so only the daybatch is needed.
                case "ActiveInterviewers":
                case "ActivePrimaryKeys":
                    GetDaybatch();
                    break;
                // Direct indicators are read straight from the daybatch file in
                // FillRelevantSummaryInfo, so nothing is preloaded.
                case "DirectKeyPerformanceIndictarors":
                    break;
                default:
                    GetCaseInfo();
                    GetDaybatch();
                    break;
            }
        }

        /// <summary>
        /// Copies the requested summaries into summaryInfo by reading the lazy properties, which
        /// build from whatever lists GetRelevantRecords just loaded. An empty or unknown name fills
        /// every summary.
        /// </summary>
        private void FillRelevantSummaryInfo(SummaryInfo summaryInfo, string summaryName = "")
        {
            switch (summaryName)
            {
                case "DaybatchInfoByPriority":
                    summaryInfo.DaybatchInfoByPriority = DaybatchInfoByPriority;
                    break;
                case "DaybatchInfoByStatus":
                    summaryInfo.DaybatchInfoByStatus = DaybatchInfoByStatus;
                    break;
                case "KeyPerformanceIndicators":
                // Indicators are not cached: a new KeyPerformanceIndicators is made on each call,
                // tied to the first Questionnaire treatment's instrument id and the survey
                // description.
                case "DirectKeyPerformanceIndictarors":
                    // get the interviewer instrument definition from spec and create SummaryMatrix
                    var interviewerSurveyTreatment = Specification.SurveyTreatments.Where(x => x.Treatment == Treatment.Questionnaire).FirstOrDefault();

                    summaryInfo.KeyPerformanceIndicators = new KeyPerformanceIndicators(interviewerSurveyTreatment.InstrumentId.ToString(), Specification.SurveyDescription);
                    // The Direct variant asks the daybatch file for its indicators; every other
                    // path computes them from the entries and case-info records loaded into this
                    // object.
                    if (summaryName.Equals("DirectKeyPerformanceIndictarors"))
                    {
                        summaryInfo.KeyPerformanceIndicators.GetIndicators(DaybatchFile);
                    }
                    else
                    {
                        summaryInfo.KeyPerformanceIndicators.ComputeIndicators(_daybatchEntries, _caseInfoRecords);
                    }
                    break;
                case "SummaryMatrixNrOfCallsPerCallResultForCompletedCases":
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases = SummaryMatrixNrOfCallsPerCallResultForCompletedCases;
                    break;
                case "SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases":
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases = SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases;
                    break;
                case "ActiveInterviewers":
                    summaryInfo.ActiveInterviewers = ActiveInterviewers;
                    break;
                case "ActivePrimaryKeys":
                    summaryInfo.ActivePrimaryKeys = ActivePrimaryKeys;
                    break;
                // Full summary: both daybatch counts, freshly computed indicators, both call-count
                // matrices and both active-case maps.
                default:
                    summaryInfo.DaybatchInfoByPriority = DaybatchInfoByPriority;
                    summaryInfo.DaybatchInfoByStatus = DaybatchInfoByStatus;
                    var questionnaireSurveyTreatment = Specification.SurveyTreatments.Where(x => x.Treatment == Treatment.Questionnaire).FirstOrDefault();
                    summaryInfo.KeyPerformanceIndicators = new KeyPerformanceIndicators(questionnaireSurveyTreatment.InstrumentId.ToString(), Specification.SurveyDescription);
                    summaryInfo.KeyPerformanceIndicators.ComputeIndicators(_daybatchEntries, _caseInfoRecords);
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases = SummaryMatrixNrOfCallsPerCallResultForCompletedCases;
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases = SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases;
                    summaryInfo.ActiveInterviewers = ActiveInterviewers;
                    summaryInfo.ActivePrimaryKeys = ActivePrimaryKeys;
                    break;
            }
        }

        /// <summary>
        /// Sets the column captions that belong to each summary; the status, priority and indicator
        /// cases set no captions, while the default case sets every caption array.
        /// </summary>
        private void FillRelevantHeaders(SummaryInfo summaryInfo, string summaryName = "")
        {
            switch (summaryName)
            {
                case "DaybatchInfoByPriority":
                case "DaybatchInfoByStatus":
                    var sd = Specification.SurveyDaysCollection.SurveyDays.Where(x => x.Date.ActualDate.Date.Equals(DateTime.Now.Date)).FirstOrDefault();
                    break;
                case "KeyPerformanceIndicators":
                case "DirectKeyPerformanceIndictarors":
                    break;
                case "SummaryMatrixNrOfCallsPerCallResultForCompletedCases":
                case "SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases":
                    // nr Of calls
                    var nrOfCalls = 10;
                    // Ten captions, matching the ten columns of each call-count row: index 0 is
                    // the total, and indices 1 to 9 are the call-count buckets.
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders = new string[nrOfCalls];
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders[0] = "Total";
                    // Fills indices 1 to 8 with "0" to "7": bucket i holds cases with i - 1 calls,
                    // which is the NrOfCalls + 1 indexing used when the matrix is filled.
                    for (int i = 1; i < nrOfCalls - 1; i++)
                    {
                        summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders[i] = (i - 1).ToString();
                    }
                    // Last caption is for the overflow bucket at index 9, holding cases with more
                    // than NrOfCallsThreshold calls.
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders[nrOfCalls - 1] = $"{NrOfCallsThreshold}+";
                    break;
                case "ActiveInterviewers":
                    summaryInfo.ActiveInterviewerHeaders = new string[1]
                    {
                    "Treating case"
                    };
                    break;
                case "ActivePrimaryKeys":
                    summaryInfo.ActivePrimaryKeyHeaders = new string[1]
                    {
                    "Being treated by"
                    };
                    break;
                default:
                    // Get today's survey day
                    var surveyDay = Specification.SurveyDaysCollection.SurveyDays.Where(x => x.Date.ActualDate.Date.Equals(DateTime.Now.Date)).FirstOrDefault();
                    // Appointment time range
                    var firstHour = 0;
                    var lastHour = 23;
                    // One caption per hour from 0 to 23, giving 24 entries "0:00" to "23:00";
                    // index is the hour minus firstHour.
                    summaryInfo.AppointmentHeaders = new string[lastHour - firstHour + 1];
                    for (int i = firstHour; i <= lastHour; i++)
                    {
                        summaryInfo.AppointmentHeaders[i - firstHour] = $"{i}:00";
                    }
                    // The daybatch count rows have a single column, so a single empty caption is
                    // supplied.
                    summaryInfo.DaybatchInfoHeaders = new string[1];
                    for (int i = 0; i < summaryInfo.DaybatchInfoHeaders.Length; i++)
                    {
                        summaryInfo.DaybatchInfoHeaders[i] = string.Empty;
                    }
                    // nr Of calls
                    var nrOfCalls2 = 10;
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders = new string[nrOfCalls2];
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders[0] = "Total";
                    for (int i = 1; i < nrOfCalls2 - 1; i++)
                    {
                        summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders[i] = (i - 1).ToString();
                    }
                    summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders[nrOfCalls2 - 1] = $"{NrOfCallsThreshold}+";
                    summaryInfo.ActiveInterviewerHeaders = new string[1]
                    {
                    "Treating case"
                    };
                    summaryInfo.ActivePrimaryKeyHeaders = new string[1]
                    {
                    "Being treated by"
                    };
                    break;
            }
        }

        /// <summary>
        /// Entry point for summaries. Records are reloaded on every call, but cached dictionaries
        /// are only rebuilt when forceRefresh is true or they were never built; without it, a
        /// summary built earlier is returned unchanged even though fresh records were just loaded.
        /// </summary>
        public SummaryInfo GetSummaryInfo(bool forceRefresh = false, string summaryName = "")
        {
            // get relevant records
            GetRelevantRecords(summaryName);

            // Nulling the caches makes the property getters rebuild from the lists loaded above;
            // the active-interviewer and primary-key maps are reset together because they are
            // built in one pass.
            if (forceRefresh)
            {
                // Reset all
                _summaryMatrixNrOfCallsPerCallResult = null;
                _summaryMatrixNrOfCallsPerCallResultForCompletedCases = null;
                _summaryMatrixNrOfCallsPerCallResultForNonCompletedCases = null;
                _daybatchInfoByPriority = null;
                _daybatchInfoByStatus = null;
                _activeInterviewers = null;
                _activePrimaryKeys = null;
            }

            // Data is filled before headers; the two steps are independent, and both switch on the
            // same summary name.
            SummaryInfo summaryInfo = new SummaryInfo();
            FillRelevantSummaryInfo(summaryInfo, summaryName);
            FillRelevantHeaders(summaryInfo, summaryName);
            return summaryInfo;
        }

        #endregion Public Methods

        #region Get Local Information Methods

        /// <summary>
        /// Replaces the case-info list with the daybatch file's records, cast with "as", so an
        /// element of another type is stored as null. Any failure is rethrown wrapped with the
        /// original as inner exception, which aborts GetSummaryInfo.
        /// </summary>
        private void GetCaseInfo()
        {
            try
            {
                var caseInfoRecords = DaybatchFile.GetCaseInfo();
                _caseInfoRecords.Clear();
                foreach (var record in caseInfoRecords)
                {
                    _caseInfoRecords.Add(record as CaseInfoRecord);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Could not get case info", e);
            }
        }

        /// <summary>
        /// Replaces the event list with the file's events (maxResults -1 passed through as given)
        /// and returns that same list. On failure it traces the exception and returns a new empty
        /// list, leaving _eventRecords as it was.
        /// </summary>
        private List<EventRecord> GetEvents(int maxResults = -1)
        {
            try
            {
                var eventRecords = DaybatchFile.GetEvents(null, maxResults: maxResults);
                _eventRecords.Clear();
                _eventRecords.AddRange(eventRecords);
                return _eventRecords;
            }
            catch (Exception e)
            {
                Trace.Write(e);
                return new List<EventRecord>();
            }
        }

        /// <summary>
        /// Replaces the entry list with the daybatch entries of this instrument only. Failures are
        /// traced and swallowed, so after an exception the list may be empty or partly filled and
        /// the summaries are built from that.
        /// </summary>
        public void GetDaybatch()
        {
            try
            {
                var daybatchFileEntries = DaybatchFile.GetEntries();
                _daybatchEntries.Clear();
                foreach (var daybatchFileEntry in daybatchFileEntries)
                {
                    // InstrumentId is looked up from the specification on first use; entries from
                    // other instruments in the same file are skipped.
                    if (daybatchFileEntry.InstrumentId.Equals(InstrumentId))
                    {
                        _daybatchEntries.Add(daybatchFileEntry);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.Write(e);
            }
        }

        #endregion Get Local Information Methods

        #region By Items Relevant For RelevantCases

        /// <summary>
        /// Finds the first loaded entry of this instrument whose primary key matches
        /// case-insensitively, or null when none matches.
        /// </summary>
        private DaybatchFileEntry GetDaybatchFileEntryByPrimaryKey(string primaryKey)
        {
            if (_daybatchEntries != null)
            {
                return _daybatchEntries.Where(x => x.InstrumentId.Equals(InstrumentId) && x.PrimaryKey.Equals(primaryKey, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// First case-info record whose primary key matches case-insensitively, or null.
        /// </summary>
        private CaseInfoRecord GetCaseInfoRecordByPrimaryKey(string primaryKey)
        {
            if (_caseInfoRecords != null)
            {
                return _caseInfoRecords.Where(x => x.PrimaryKeyValue.Equals(primaryKey, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// All loaded events for the primary key, case-insensitive; events with a null or empty key
        /// are skipped before comparing.
        /// </summary>
        private List<EventRecord> GetHistoryRecordsForPrimaryKey(string primaryKey)
        {
            if (_eventRecords != null)
            {
                return _eventRecords.Where(x => !string.IsNullOrEmpty(x.PrimaryKeyValue) && x.PrimaryKeyValue.Equals(primaryKey, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            return null;
        }

        #endregion By Items Relevant For RelevantCases

        #region DaybatchInfoByStatus

        /// <summary>
        /// Built on first read from the current entry list and then cached until GetSummaryInfo is
        /// called with forceRefresh.
        /// </summary>
        public Dictionary<ManagementDaybatchStatus, int[]> DaybatchInfoByStatus
        {
            get
            {
                if (_daybatchInfoByStatus == null)
                {
                    _daybatchInfoByStatus = GetDaybatchInfoByStatus();
                }
                return _daybatchInfoByStatus;
            }
        }

        /// <summary>
        /// Counts entries per management status by walking every EntryStatusCode, mapping it to its
        /// status bucket and adding the entries that match a bucket-specific predicate. Several
        /// codes share a bucket, so counts accumulate with +=; for example Busy, NoAnswer,
        /// NewAppointmentForToday and NotActive all add into NotActive.
        /// </summary>
        private Dictionary<ManagementDaybatchStatus, int[]> GetDaybatchInfoByStatus()
        {
            Dictionary<ManagementDaybatchStatus, int[]> daybatchInfo = new Dictionary<ManagementDaybatchStatus, int[]>();
            var initialized = false;

            foreach (var statusCode in Enum.GetValues(typeof(EntryStatusCode)))
            {
                ManagementDaybatchStatus managementDaybatchStatus = EntryStatusCodeToManagementDaybatchStatus((EntryStatusCode)statusCode);

                const int columns = 1;
                // The window runs from 00:00:00 to 23:59:59 of today, and the predicates compare
                // only time of day, so an entry at 23:59:59 or later is left out, and the date of
                // the entry is not checked.
                DateTime today = DateTime.Now;
                DateTime startTime = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
                DateTime endTime = new DateTime(today.Year, today.Month, today.Day, 23, 59, 59);

                if (Specification != null)
                {
                    var todaySurveyDay = Specification.SurveyDaysCollection.SurveyDays.Where(x => x.Date.ActualDate.Date.Equals(today.Date)).FirstOrDefault();
                }

                // On the first code every status key is added with a zeroed row, so statuses that
                // no code maps to, or that match no entries, still appear with 0.
                if (!initialized)
                {
                    foreach (var status in Enum.GetValues(typeof(ManagementDaybatchStatus)))
                    {
                        daybatchInfo.Add((ManagementDaybatchStatus)status, new int[columns]);
                        for (int i = 0; i < columns; i++)
                            daybatchInfo[(ManagementDaybatchStatus)status][i] = 0;
                    }
                    initialized = true;
                }

                for (int i = 0; i < columns; i++)
                {
                    Predicate<DaybatchFileEntry> daybatchPredicate = new Predicate<DaybatchFileEntry>(x => true);
                    switch (managementDaybatchStatus)
                    {
                        // Counts entries being treated now, with either a real dial time (later
                        // than MinDbDate) or an issue time inside today's window.
                        case ManagementDaybatchStatus.BeingTreated:
                            daybatchPredicate = (dbe =>
                            {
                                return dbe.StatusCode == (EntryStatusCode)statusCode &&
                                    // Check DialTime
                                    (dbe.DialTime > PritaNor.Blaise.Constants.Cati.MinDbDate && dbe.DialTime.TimeOfDay >= startTime.TimeOfDay && dbe.DialTime.TimeOfDay < endTime.TimeOfDay
                                      || dbe.IssuedAt.TimeOfDay >= startTime.TimeOfDay && dbe.IssuedAt.TimeOfDay < endTime.TimeOfDay);

                            });
                            break;
                        // Same as above, but falls back to the entry's start time instead of its
                        // issue time.
                        case ManagementDaybatchStatus.NoNeedToday:
                            daybatchPredicate = (dbe =>
                            {
                                return dbe.StatusCode == (EntryStatusCode)statusCode &&
                                    // Check DialTime
                                    (dbe.DialTime > PritaNor.Blaise.Constants.Cati.MinDbDate && dbe.DialTime.TimeOfDay >= startTime.TimeOfDay && dbe.DialTime.TimeOfDay < endTime.TimeOfDay
                                    || dbe.StartTime.TimeOfDay >= startTime.TimeOfDay && dbe.StartTime.TimeOfDay < endTime.TimeOfDay);
                            });
                            break;
                        // Entries not currently being treated or set aside for today are classed
                        // by the status they will take next, with a start time inside the window.
                        case ManagementDaybatchStatus.Active:
                        case ManagementDaybatchStatus.NotActive:
                            daybatchPredicate = (dbe =>
                            {
                                return (dbe.StatusCode != EntryStatusCode.BeingTreated
                                        && dbe.StatusCode != EntryStatusCode.NoNeedToday
                                        && dbe.FutureStatusCode == (EntryStatusCode)statusCode)
                                    && (dbe.StartTime.TimeOfDay >= startTime.TimeOfDay && dbe.StartTime.TimeOfDay < endTime.TimeOfDay);
                            });
                            break;
                    }

                    var test = _daybatchEntries.Where(x => daybatchPredicate.Invoke(x)).ToList();
                    // Each status row has one column, so i is always 0 here.
                    daybatchInfo[managementDaybatchStatus][i] += _daybatchEntries.Where(x => daybatchPredicate.Invoke(x)).Count();
                }
            }

            return daybatchInfo;
        }

        /// <summary>
        /// True for the five codes that EntryStatusCodeToManagementDaybatchPriority maps to a
        /// priority: Default and the four appointment levels.
        /// </summary>
        public static bool IncludeInDaybatchPriorityOverview(EntryStatusCode statusCode)
        {
            switch (statusCode)
            {
                case EntryStatusCode.Default:
                case EntryStatusCode.SoftAppoint:
                case EntryStatusCode.MediumAppoint:
                case EntryStatusCode.HardAppoint:
                case EntryStatusCode.SuperAppoint:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Built on first read from the current entry list and cached like DaybatchInfoByStatus.
        /// </summary>
        public Dictionary<ManagementDaybatchPriority, int[]> DaybatchInfoByPriority
        {
            get
            {
                if (_daybatchInfoByPriority == null)
                {
                    _daybatchInfoByPriority = GetDaybatchInfoByPriority();
                }
                return _daybatchInfoByPriority;
            }
        }

        /// <summary>
        /// Counts entries per appointment priority by their future status code. Only codes that map
        /// to a priority are counted, and all priority keys are added with zero once the first such
        /// code is seen, so an enum with no mappable code yields an empty dictionary.
        /// </summary>
        private Dictionary<ManagementDaybatchPriority, int[]> GetDaybatchInfoByPriority()
        {
            Dictionary<ManagementDaybatchPriority, int[]> daybatchInfo = new Dictionary<ManagementDaybatchPriority, int[]>();
            var initialized = false;

            foreach (var statusCode in Enum.GetValues(typeof(EntryStatusCode)))
            {
                // Codes such as BeingTreated and NoNeedToday return false and are skipped
                // entirely.
                if (EntryStatusCodeToManagementDaybatchPriority((EntryStatusCode)statusCode, out ManagementDaybatchPriority managementDaybatchPriority))
                {
                    const int columns = 1;
                    DateTime today = DateTime.Now;
                    DateTime startTime = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
                    DateTime endTime = new DateTime(today.Year, today.Month, today.Day, 23, 59, 59);

                    if (!initialized)
                    {
                        foreach (var status in Enum.GetValues(typeof(ManagementDaybatchPriority)))
                        {
                            daybatchInfo.Add((ManagementDaybatchPriority)status, new int[columns]);
                            for (int i = 0; i < columns; i++)
                                daybatchInfo[(ManagementDaybatchPriority)status][i] = 0;
                        }
                        initialized = true;
                    }

                    for (int i = 0; i < columns; i++)
                    {
                        // statusCode is the boxed enum value from Enum.GetValues; Equals on the
                        // boxed future status matches only the same enum value. The start time
                        // must fall in today's time-of-day window.
                        Predicate<DaybatchFileEntry> daybatchPredicate = (dbe =>
                        {
                            return (dbe.FutureStatusCode.Equals(statusCode))
                                && (dbe.StartTime.TimeOfDay >= startTime.TimeOfDay && dbe.StartTime.TimeOfDay < endTime.TimeOfDay);

                        });

                        // Each priority code adds into exactly one priority bucket, so for example
                        // an entry with future status HardAppoint is counted once, under Hard.
                        daybatchInfo[managementDaybatchPriority][i] += _daybatchEntries.Where(x => daybatchPredicate.Invoke(x)).Count();
                    }
                }
            }

            return daybatchInfo;
        }

        #endregion DaybatchInfoByStatus

        #region Active Interviewers and Primary Keys

        /// <summary>
        /// Maps each interviewer holding a case in BeingTreated status to that case's primary key.
        /// Reading either this property or ActivePrimaryKeys builds both maps in one pass, and
        /// neither is rebuilt until both are nulled.
        /// </summary>
        public Dictionary<string, string> ActiveInterviewers
        {
            get
            {
                if (_activeInterviewers == null && _activePrimaryKeys == null)
                {
                    _activeInterviewers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    _activePrimaryKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                    if (_daybatchEntries != null)
                    {
                        // Only entries with a non-empty IssuedTo and a BeingTreated status count
                        // as active.
                        var activeCases = _daybatchEntries.Where(x => !string.IsNullOrEmpty(x.IssuedTo) && x.StatusCode == EntryStatusCode.BeingTreated).ToList();
                        foreach (var activeCase in activeCases)
                        {
                            // If an interviewer appears on several active entries, the first entry
                            // wins; the same first-wins rule holds for primary keys in the reverse
                            // map.
                            if (!_activeInterviewers.ContainsKey(activeCase.IssuedTo))
                                _activeInterviewers.Add(activeCase.IssuedTo, activeCase.PrimaryKey);
                            if (!_activePrimaryKeys.ContainsKey(activeCase.PrimaryKey))
                                _activePrimaryKeys.Add(activeCase.PrimaryKey, activeCase.IssuedTo);
                        }
                    }
                }
                return _activeInterviewers;
            }
        }

        /// <summary>
        /// Reverse of ActiveInterviewers: primary key of each case being treated mapped to its
        /// interviewer, built by the same shared pass.
        /// </summary>
        public Dictionary<string, string> ActivePrimaryKeys
        {
            get
            {
                if (_activeInterviewers == null && _activePrimaryKeys == null)
                {
                    _activeInterviewers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    _activePrimaryKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                    if (_daybatchEntries != null)
                    {
                        var activeCases = _daybatchEntries.Where(x => !string.IsNullOrEmpty(x.IssuedTo) && x.StatusCode == EntryStatusCode.BeingTreated).ToList();
                        foreach (var activeCase in activeCases)
                        {
                            if (!_activeInterviewers.ContainsKey(activeCase.IssuedTo))
                                _activeInterviewers.Add(activeCase.IssuedTo, activeCase.PrimaryKey);
                            if (!_activePrimaryKeys.ContainsKey(activeCase.PrimaryKey))
                                _activePrimaryKeys.Add(activeCase.PrimaryKey, activeCase.IssuedTo);
                        }
                    }
                }
                return _activePrimaryKeys;
            }
        }

        #endregion Active Interviewers and Primary Keys

        #region Summary Matrix

        /// <summary>
        /// Splits call results into finished cases (questionnaire, non-response, disconnect,
        /// others) and cases still needing calls; any result not listed counts as not done.
        /// </summary>
        public static bool CaseIsDone(CallResult callResult)
        {
            switch (callResult)
            {
                case CallResult.NoCall:
                case CallResult.NoAnswer:
                case CallResult.Busy:
                case CallResult.Appointment:
                case CallResult.AnswerService:
                    return false;
                case CallResult.Questionnaire:
                case CallResult.NonRespons:
                case CallResult.Disconnect:
                case CallResult.Others:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// False for a null record or a stored call result that is not a defined CallResult value,
        /// so unknown codes count as not done.
        /// </summary>
        public static bool CaseIsDone(CaseInfoRecord caseInfoRecord)
        {
            return caseInfoRecord != null && Enum.IsDefined(typeof(CallResult), caseInfoRecord.CallResult) && CaseIsDone((CallResult)caseInfoRecord.CallResult);
        }

        /// <summary>
        /// True when the entry's next status is one of the four appointment levels; a null entry is
        /// not an appointment.
        /// </summary>
        public static bool IsAppointment(DaybatchFileEntry daybatchFileEntry)
        {
            return daybatchFileEntry != null
                && (daybatchFileEntry.FutureStatusCode == EntryStatusCode.HardAppoint
                    || daybatchFileEntry.FutureStatusCode == EntryStatusCode.MediumAppoint
                    || daybatchFileEntry.FutureStatusCode == EntryStatusCode.SoftAppoint
                    || daybatchFileEntry.FutureStatusCode == EntryStatusCode.SuperAppoint);
        }

        /// <summary>
        /// Compares only the date part of the case's appointment start with the given date, and
        /// only for entries that are appointments.
        /// </summary>
        public static bool IsAppointmentForDate(DaybatchFileEntry daybatchFileEntry, CaseInfoRecord caseInfoRecord, DateTime date)
        {
            if (!IsAppointment(daybatchFileEntry))
            {
                return false;
            }
            return caseInfoRecord.AppointmentStartDate.Date == date.Date;
        }

        public static bool IsAppointmentForDateAndTime(DaybatchFileEntry daybatchFileEntry, CaseInfoRecord caseInfoRecord, DateTime date, DateTime time)
        {
            if (!IsAppointmentForDate(daybatchFileEntry, caseInfoRecord, date))
            {
                return false;
            }
            // Appointment on that date whose start time of day is at or after the given time; the
            // date part of time is ignored.
            return caseInfoRecord.AppointmentStartTime.TimeOfDay >= time.TimeOfDay;
        }

        /// <summary>
        /// Reading this, or either split property whose cache is null, rebuilds the full matrix
        /// from the loaded case-info records and re-splits it.
        /// </summary>
        public Dictionary<CallResult, int[]> SummaryMatrixNrOfCallsPerCallResult
        {
            get
            {
                if (_summaryMatrixNrOfCallsPerCallResult == null)
                {
                    _summaryMatrixNrOfCallsPerCallResult = GetSummaryMatrixNrOfCallsPerCallResult();
                    DivideMatrixOfNrCallsPerCallResult();
                }

                return _summaryMatrixNrOfCallsPerCallResult;
            }
        }

        /// <summary>
        /// When this cache is null, the full matrix is rebuilt and both split dictionaries are
        /// replaced, not just this one.
        /// </summary>
        public Dictionary<CallResult, int[]> SummaryMatrixNrOfCallsPerCallResultForCompletedCases
        {
            get
            {
                if (_summaryMatrixNrOfCallsPerCallResultForCompletedCases == null)
                {
                    _summaryMatrixNrOfCallsPerCallResult = GetSummaryMatrixNrOfCallsPerCallResult();
                    DivideMatrixOfNrCallsPerCallResult();
                }

                return _summaryMatrixNrOfCallsPerCallResultForCompletedCases;
            }
        }

        public Dictionary<CallResult, int[]> SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases
        {
            get
            {
                if (_summaryMatrixNrOfCallsPerCallResultForNonCompletedCases == null)
                {
                    _summaryMatrixNrOfCallsPerCallResult = GetSummaryMatrixNrOfCallsPerCallResult();
                    DivideMatrixOfNrCallsPerCallResult();
                }

                return _summaryMatrixNrOfCallsPerCallResultForNonCompletedCases;
            }
        }

        /// <summary>
        /// Puts each included call result of the full matrix into the completed or non-completed
        /// dictionary according to CaseIsDone. The rows are shared by reference with the full
        /// matrix, not copied.
        /// </summary>
        private void DivideMatrixOfNrCallsPerCallResult()
        {
            if (_summaryMatrixNrOfCallsPerCallResult != null)
            {
                _summaryMatrixNrOfCallsPerCallResultForCompletedCases = new Dictionary<CallResult, int[]>();
                _summaryMatrixNrOfCallsPerCallResultForNonCompletedCases = new Dictionary<CallResult, int[]>();

                foreach (var statusCode in _summaryMatrixNrOfCallsPerCallResult.Keys)
                {
                    if (IncludeCallResultInDictionary(statusCode))
                    {
                        if (CaseIsDone(statusCode))
                        {
                            // For example, a Questionnaire row goes to completed cases and a Busy
                            // row to non-completed cases.
                            _summaryMatrixNrOfCallsPerCallResultForCompletedCases.Add(statusCode, _summaryMatrixNrOfCallsPerCallResult[statusCode]);
                        }
                        else
                        {
                            _summaryMatrixNrOfCallsPerCallResultForNonCompletedCases.Add(statusCode, _summaryMatrixNrOfCallsPerCallResult[statusCode]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a ten-column row per included call result: column 0 is the total number of cases
        /// with that result, and columns 1 to 9 count cases by number of calls made.
        /// </summary>
        private Dictionary<CallResult, int[]> GetSummaryMatrixNrOfCallsPerCallResult()
        {
            Dictionary<CallResult, int[]> summaryMatrix = new Dictionary<CallResult, int[]>();

            // Initialize the columns
            foreach (CallResult callResult in Enum.GetValues(typeof(CallResult)))
            {
                // Every included result gets a row even with no cases, so the output always has
                // the same keys.
                if (IncludeCallResultInDictionary(callResult))
                {
                    summaryMatrix.Add(callResult, new int[10]);
                }
            }

            // Fill the columns
            foreach (var caseInfoRecord in _caseInfoRecords)
            {
                // Records whose stored call result is not a defined CallResult value are left out
                // of every count, including the total.
                if (Enum.IsDefined(typeof(CallResult), caseInfoRecord.CallResult))
                {
                    CallResult result = (CallResult)caseInfoRecord.CallResult;
                    if (IncludeCallResultInDictionary(result))
                    {
                        // More calls than the threshold go to the overflow column 9; for example
                        // 12 calls land in column 9.
                        if (caseInfoRecord.NrOfCalls > NrOfCallsThreshold)
                        {
                            summaryMatrix[result][9]++;
                        }
                        else
                        {
                            // Otherwise the column is the call count plus one: 0 calls go to
                            // column 1 and 7 calls to column 8, matching the captions "0" to "7".
                            summaryMatrix[result][caseInfoRecord.NrOfCalls + 1]++;
                        }
                        // Column 0 is incremented once per counted case, so it always equals the
                        // sum of columns 1 to 9.
                        summaryMatrix[result][0]++;
                    }
                }
            }

            return summaryMatrix;
        }

        /// <summary>
        /// Direct call results are left out of every call-count matrix.
        /// </summary>
        public static bool IncludeCallResultInDictionary(CallResult callResult)
        {
            return callResult != CallResult.Direct;
        }

        /// <summary>
        /// Leaves out the NoApp scheduler application type; every other type is included.
        /// </summary>
        public static bool IncludeSchedulerAppTypeInDictionary(SchedulerAppType schedulerAppType)
        {
            return schedulerAppType != SchedulerAppType.NoApp;
        }

            #endregion Summary Martix

            #region Conversions

        /// <summary>
        /// Maps the five priority-bearing status codes to priorities and returns true; every other
        /// code returns false.
        /// </summary>
        public static bool EntryStatusCodeToManagementDaybatchPriority(EntryStatusCode statusCode, out ManagementDaybatchPriority priority)
        {
            // Set before the switch because an out parameter must be assigned on every path,
            // including the false ones.
            priority = ManagementDaybatchPriority.Default;

            switch (statusCode)
            {
                case EntryStatusCode.Default:
                    priority = ManagementDaybatchPriority.Default;
                    return true;
                case EntryStatusCode.SoftAppoint:
                    priority = ManagementDaybatchPriority.Soft;
                    return true;
                case EntryStatusCode.MediumAppoint:
                    priority = ManagementDaybatchPriority.Medium;
                    return true;
                case EntryStatusCode.HardAppoint:
                    priority = ManagementDaybatchPriority.Hard;
                    return true;
                case EntryStatusCode.SuperAppoint:
                    priority = ManagementDaybatchPriority.Super;
                    return true;
                case EntryStatusCode.BeingTreated:
                case EntryStatusCode.NoNeedToday:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Folds entry status codes into the management statuses: BeingTreated and NoNeedToday keep
        /// their own bucket; Busy, NoAnswer, NewAppointmentForToday and NotActive become NotActive.
        /// </summary>
        public static ManagementDaybatchStatus EntryStatusCodeToManagementDaybatchStatus(EntryStatusCode statusCode)
        {
            switch (statusCode)
            {
                case EntryStatusCode.BeingTreated:
                    return ManagementDaybatchStatus.BeingTreated;
                case EntryStatusCode.NoNeedToday:
                    return ManagementDaybatchStatus.NoNeedToday;
                case EntryStatusCode.Busy:
                case EntryStatusCode.NoAnswer:
                case EntryStatusCode.NewAppointmentForToday:
                case EntryStatusCode.NotActive:
                    return ManagementDaybatchStatus.NotActive;
                // Every other code, such as the appointment levels and Default, is treated as
                // Active.
                default:
                    return ManagementDaybatchStatus.Active;


            }
        }

        #endregion Conversions
    }
}
