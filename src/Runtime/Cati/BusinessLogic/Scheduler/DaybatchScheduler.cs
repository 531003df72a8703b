/*
 * Runs one scheduling and selection cycle over a daybatch file, with the constructor fixing "now"
 * (ScheduleTime, in CATI time) and the day (CurrentDate) used by every rule below.
 * ScheduleAndSelect reschedules when the last schedule is more than five minutes old and no other
 * scheduler runs for the instrument. Then, under a write lock, it picks the best active entry
 * through Select and marks it BeingTreated. Schedule passes entries through ScheduleDaybatchEntry,
 * which dispatches to the Busy, NoAnswer and Default/NotActive handlers and then applies
 * activation and deactivation rules. It writes only entries whose fields changed, inside one
 * transaction. Time-slice rescheduling is used only when SliceChecksumOk holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using CatiConstants = PritaNor.Blaise.Constants.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler
{
    /// <summary>
    /// Holds per-cycle state: one instance is built for one schedule time and reuses it for all
    /// entries it schedules or selects.
    /// </summary>
    public class DaybatchScheduler : IDaybatchScheduler
    {
        /// <summary>
        /// Daybatch store that is read, updated and logged to through the whole cycle; entries,
        /// transactions and event records all go through it.
        /// </summary>
        private IDaybatchFile DaybatchFile { get; set; }

        private ICatiSpecification Specification { get; set; }

        /// <summary>
        /// The moment treated as "now" by every comparison in the scheduler, already converted to
        /// CATI time when the constructor received a UTC value.
        /// </summary>
        public DateTime ScheduleTime { get; set; }

        public ICaseDataProvider CaseDataProvider { get; set; }

        /// <summary>
        /// Julian form of ScheduleTime's date; it decides whether a daybatch and a survey day exist
        /// for today and which weekday's time slices apply.
        /// </summary>
        public JulianDate CurrentDate { get; set; }

        /// <summary>
        /// Stays false unless the specification has a time slice collection and a daybatch exists
        /// for today, and the checksums match; every slice-based rescheduling path requires it.
        /// </summary>
        private bool SliceChecksumOk { get; set; }

        private TimeZoneHelper TimeZoneHelper { get; set; }

        private ICatiIdentityProvider IdentityProvider { get; set; }

        /// <summary>
        /// Constructs scheduler for single scheduling selection cycle
        /// </summary>
        /// <param name="file">Daybatch file</param>
        /// <param name="specification">Cati specification</param>
        /// <param name="dataProvider">Data interface, used to check cases</param>
        /// <param name="identityProvider"></param>
        /// <param name="scheduleTime">Time of scheduling, use actual time and select based on time zone</param>
        public DaybatchScheduler(IDaybatchFile file, ICatiSpecification specification, ICaseDataProvider dataProvider, ICatiIdentityProvider identityProvider, DateTime scheduleTime)
        {
            // Assignment order matters: TimeZoneHelper needs Specification, and the UTC conversion
            // below needs TimeZoneHelper.
            DaybatchFile = file;
            Specification = specification;
            TimeZoneHelper = new TimeZoneHelper(Specification.TimeZoneCollection);
            IdentityProvider = identityProvider;
            
            // Only UTC values are converted; Local and Unspecified values are taken as already
            // being CATI time.
            if (scheduleTime.Kind == DateTimeKind.Utc)
            {
                ScheduleTime = TimeZoneHelper.ConvertUtcToCatiTime(scheduleTime);
            }
            else
            {
                ScheduleTime = scheduleTime;
            }

            // The Julian date is built from the converted time, so near midnight a UTC input can
            // land on a different CATI day than its UTC date.
            CurrentDate = new JulianDate(ScheduleTime);
            CaseDataProvider = dataProvider;

           
            // The checksum comparison is skipped when no slices are defined or no daybatch exists
            // for today, leaving SliceChecksumOk false.
            if (specification.TimeSliceCollection != null && file.DaybatchPresent(CurrentDate.JulianNumber))
            {
                SliceChecksumOk = specification.TimeSliceCollection.CalculateChecksum() == file.TimeSliceChecksum;
            }
        }

        /// <summary>
        /// Select a case
        /// </summary>
        /// <param name="interviewerName">Name of interviewer that is to be assigned the case</param>
        /// <param name="instrumentId">The id of the instrument</param>
        /// <returns>Key found, empty if not</returns>
        public SelectResult ScheduleAndSelect(string interviewerName, string instrumentId)
        {
            // Result object is shared with Schedule, which writes its ScheduleResult and reason
            // into it.
            SelectResult result = new SelectResult();
            // Guid.Parse sits outside the try block, so an instrument id that is not a GUID throws
            // a FormatException to the caller before any lock is taken.
            Guid instrumentGuid = Guid.Parse(instrumentId);

            // When another scheduler for the same instrument is running, rescheduling is skipped
            // and selection works on the entries as they are.
            if (!DaybatchLock.SchedulerBusy(instrumentGuid))
            {
                // Schedule every 5 minutes.
                bool forceSchedule = (ScheduleTime - DaybatchFile.LastScheduleTime).TotalMinutes > 5;
                // Example: LastScheduleTime 10:00 and ScheduleTime 10:05:30 give 5.5 minutes, so
                // Schedule runs; at exactly 10:05 it does not.
                if (forceSchedule)
                {
                    // A quota index of -1 never passes the quotaIndex > 0 test in Schedule, so
                    // this call never resets quota entries.
                    Schedule(-1, false, forceSchedule, result, instrumentGuid);
                }
            }

            // The background scheduler is triggered on every call, whether or not the foreground
            // Schedule ran.
            BackgroundScheduler.Schedule(instrumentGuid);

            try
            {
                // Selection runs only when the result says Ok; when Schedule was not called, this
                // depends on the ScheduleResult value a new SelectResult starts with.
                if (result.ScheduleResult == ScheduleResult.Ok)
                {
                    // Immediately select an available entry (if present)
                    DaybatchLock.StartWrite(instrumentGuid);

                    string selectionPath;
                    // Select only reads and compares entries; the write lock taken above keeps
                    // other writers off while the chosen entry is marked as issued.
                    DaybatchFileEntry selectedItem = Select(interviewerName, out selectionPath);
                    // The selection path is kept even when nothing is selected, so callers can see
                    // why no case was returned.
                    result.SelectionPath = selectionPath;

                    if (selectedItem != null)
                    {
                        // Select event was succesful, update selected case

                        UpdateDaybatchFileEntry(selectedItem, interviewerName, "Scheduler (auto)", string.Empty,
                            result.SelectionPath);

                        // The lock is released before the case-existence lookup, so the
                        // data-provider call does not hold the daybatch lock.
                        DaybatchLock.EndWrite(instrumentGuid);

                        // Make sure selected entry exists, otherwise remove it from the list
                        if (CaseDataProvider.CaseExists(selectedItem.PrimaryKey))
                        {
                            // SelectedCaseKey is set only here, after the daybatch entry has
                            // already been marked BeingTreated for this interviewer.
                            result.SelectedCaseKey = selectedItem.PrimaryKey;
                        }
                        else
                        {
                            // A daybatch entry without a matching case is dropped, and a whole new
                            // cycle, including a possible reschedule, replaces the current result.
                            DaybatchFile.RemoveDaybatchRecord(selectedItem.PrimaryKey);
                            result = ScheduleAndSelect(interviewerName, instrumentId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only traced; the caller still gets the result as filled so far,
                // possibly with no selected key.
                Trace.TraceError(ex.ToString());
            }
            finally
            {
                // Releases the write lock when an exception or a missing selection left it held
                // after StartWrite.
                if (DaybatchLock.HasWriteLock(instrumentGuid))
                {
                    DaybatchLock.EndWrite(instrumentGuid);
                }
            }

            return result;
        }

        /// <summary>
        /// Manually select a case based on primary key
        /// </summary>
        /// <param name="interviewerName">Name of interviewer that is to be assigned the case</param>
        /// <param name="desiredPrimaryKey">Desired primary key to be selected</param>
        public SelectResult ManuallySelect(string interviewerName, string desiredPrimaryKey)
        {
            // Returns early with KeyNotFound or AlreadyBeingTreated, or marks the entry issued and
            // returns Ok.
            SelectResult selectResult = new SelectResult();
            DaybatchFileEntry entryToSelect = DaybatchFile.GetEntry(desiredPrimaryKey);

            // Case data is checked first, so a key missing from the data gives KeyNotFound even if
            // the daybatch has an entry for it.
            bool caseExists = CaseDataProvider.CaseExists(desiredPrimaryKey);

            if (!caseExists)
            {
                selectResult.ScheduleResult = ScheduleResult.KeyNotFound;
                selectResult.SelectedCaseKey = string.Empty;
                selectResult.ScheduleResultReason = string.Format("Desired key {0} not found", desiredPrimaryKey);
                return selectResult;
            }

            // An entry already issued to someone cannot be taken manually; a null entry skips this
            // check and falls to KeyNotFound below.
            if (entryToSelect != null && entryToSelect.StatusCode == EntryStatusCode.BeingTreated)
            {
                selectResult.ScheduleResult = ScheduleResult.AlreadyBeingTreated;
                selectResult.SelectedCaseKey = string.Empty;
                selectResult.ScheduleResultReason =
                    string.Format("Key {0} is already being treated", desiredPrimaryKey);
                return selectResult;
            }

            if (entryToSelect != null)
            {
                // The manual path records no selection path, so the event log message is the plain
                // "Case issued".
                UpdateDaybatchFileEntry(entryToSelect, interviewerName, "Scheduler (manual)", desiredPrimaryKey);
                return new SelectResult {ScheduleResult = ScheduleResult.Ok, SelectedCaseKey = desiredPrimaryKey, ScheduleResultReason = string.Empty};
            }

            // Reached when the case exists in the data but has no daybatch entry; unlike the
            // earlier KeyNotFound, no key or reason text is filled in.
            return new SelectResult
            {
                ScheduleResult = ScheduleResult.KeyNotFound
            };
        }

        /// <summary>
        /// Marks an entry as issued to an interviewer at ScheduleTime, writes it and logs the
        /// status transition.
        /// </summary>
        private void UpdateDaybatchFileEntry(DaybatchFileEntry entry, string interviewerName, string selectAction,
            string desiredPrimaryKey = "", string selectionPath = "")
        {
            // The old status is captured before it is overwritten so the event record can show the
            // transition from it to BeingTreated.
            EntryStatusCode oldStatus = entry.StatusCode;
            entry.StatusCode = EntryStatusCode.BeingTreated;
            entry.IssuedAt = ScheduleTime;
            entry.IssuedTo = interviewerName;

            DaybatchFile.UpdateDaybatchRecord(entry, true);
            // The selection path starts with a newline from Select, so appending it to "Case
            // issued." puts the decision trace on the following lines.
            string eventLogMessage = string.IsNullOrEmpty(selectionPath) ? 
                "Case issued" :
               $"Case issued.{selectionPath}";
            DaybatchFile.AddEventsRecord(EventType.Information, entry.PrimaryKey, oldStatus, entry.StatusCode,
                interviewerName, selectAction, true, eventLogMessage);
        }

        /// <summary>
        /// Schdules the entries in a daybatch file (i.e. optimize for selection)
        /// </summary>
        /// <param name="quotaIndex"></param>
        /// <param name="resetQuotaIndex"></param>
        /// <param name="forceSchedule"></param>
        /// <param name="selectResult"></param>
        /// <param name="instrumentId"></param>
        public void Schedule(int quotaIndex, bool resetQuotaIndex, bool forceSchedule, SelectResult selectResult, Guid instrumentId)
        {
            // The scheduler lock is always released in the finally block, including on every early
            // return below.
            DaybatchLock.StartScheduler(instrumentId);

            try
            {
                // Ok is set first so each early exit below only needs to overwrite it with the
                // failure reason.
                selectResult.ScheduleResult = ScheduleResult.Ok;

                // A daybatch built for another day is not scheduled; the reason is both returned
                // and written to the event log.
                if (!DaybatchFile.DaybatchPresent(CurrentDate.JulianNumber))
                {
                    selectResult.ScheduleResult = ScheduleResult.DaybatchNotValid;
                    selectResult.ScheduleResultReason =
                        $"Daybatch not scheduled because the schedule date ({ScheduleTime.Date.ToShortDateString()}) is not equal to the date for the daybatch ({new JulianDate(DaybatchFile.DayForDaybatch).ActualDate.Date.ToShortDateString()}).";

                    DaybatchFile.AddEventsRecord(EventType.Information, string.Empty, null, null, string.Empty,
                        "DaybatchScheduler.Schedule", true, selectResult.ScheduleResultReason);
                    return;
                }

                // Today must be listed as an active, non-global survey day; unlike the daybatch
                // check, this failure is not written to the event log.
                var surveyDay = this.Specification.SurveyDaysCollection.SurveyDays.Any(sd => sd.Date.JulianNumber == CurrentDate.JulianNumber &&
                                                                                             sd.Active && !sd.Global);

                if (!surveyDay)
                {
                    selectResult.ScheduleResult = ScheduleResult.SurveyDayNotSpecified;
                    selectResult.ScheduleResultReason =
                        $"Survey day {CurrentDate.ActualDate.ToShortDateString()} not specified in CATI specification.";
                    return;
                }

                // Entries being treated are left out of every pass, so a case issued to an
                // interviewer is never changed by the scheduler.
                var daybatchEntries = DaybatchFile.GetEntries().Where(de => de.StatusCode != EntryStatusCode.BeingTreated)
                    .ToList();

                var entriesToUpdate = new List<DaybatchFileEntry>();
                bool updateRequired = false;

                // Full pass: forced by the caller or more than five minutes since the last
                // schedule; every untreated entry is rescheduled.
                if (forceSchedule || ScheduleTime > DaybatchFile.LastScheduleTime.AddMinutes(5))
                {
                    // LastScheduleTime is moved before the pass, so a following call within five
                    // minutes takes the light pass below.
                    DaybatchFile.LastScheduleTime = ScheduleTime;

                    foreach (DaybatchFileEntry entry in daybatchEntries)
                    {
                        // The clone is the snapshot that UpdateRequired compares against to decide
                        // whether the entry must be written.
                        DaybatchFileEntry original = entry.Clone();
                        ScheduleDaybatchEntry(entry);

                        if (UpdateRequired(entry, original))
                        {
                            entriesToUpdate.Add(entry);
                        }
                    }

                    updateRequired = true;
                }
                else
                {
                    // Light pass: only NotActive entries whose start time of day has been reached.
                    // Example: StartTime 14:30 and ScheduleTime 14:32 select the entry; only the
                    // time of day is compared, not the date.
                    List<DaybatchFileEntry> notActiveButShouldBeActive = daybatchEntries.Where(x => x.StatusCode == EntryStatusCode.NotActive && x.StartTime.TimeOfDay <= ScheduleTime.TimeOfDay).ToList();
                    if (notActiveButShouldBeActive.Count > 0)
                    {
                        foreach (DaybatchFileEntry entry in notActiveButShouldBeActive)
                        {
                            DaybatchFileEntry original = entry.Clone();
                            ScheduleDaybatchEntry(entry);

                            if (UpdateRequired(entry, original))
                            {
                                entriesToUpdate.Add(entry);
                            }
                        }
                        // Set whenever any entry was rescheduled, even if none changed, in which
                        // case the log reports 0 items updated.
                        updateRequired = true;
                    }
                }

                bool quotaUpdateRequired = false;
                // Quota reset needs a positive quota index and the reset flag; it works on the
                // same untreated entries as the passes above.
                if (quotaIndex > 0 & resetQuotaIndex)
                {
                    // Mark other entries for today as not needing treatment
                    var quotaEntriesCount = 0;
                    var entriesToUpdateOnQuota =
                        daybatchEntries.Where(entry => entry.QuotaIndex == quotaIndex).ToList();

                    foreach (DaybatchFileEntry entry in entriesToUpdateOnQuota)
                    {
                        // Hard and higher future appointments keep their status; this relies on
                        // the enum order placing SuperAppoint after HardAppoint.
                        if (entry.FutureStatusCode >= EntryStatusCode.HardAppoint)
                        {
                            continue;
                        }

                        // Busy, NoAnswer and every status ordered above NoAnswer become
                        // NoNeedToday; statuses ordered below NoAnswer other than Busy are left
                        // alone.
                        if (entry.StatusCode > EntryStatusCode.NoAnswer || entry.StatusCode == EntryStatusCode.Busy || entry.StatusCode == EntryStatusCode.NoAnswer)
                        {
                            entry.StatusCode = EntryStatusCode.NoNeedToday;
                            quotaEntriesCount++;

                            // The check stops an entry already changed by a scheduling pass from
                            // being written twice.
                            if (!entriesToUpdate.Contains(entry))
                            {
                                entriesToUpdate.Add(entry);
                            }
                        }
                    }

                    quotaUpdateRequired = true;
                }

                if (updateRequired || quotaUpdateRequired)
                {
                    // Write daybatch entries that were changed
                    int entriesCount = 0;

                    try
                    {
                        // All changed entries are written in one transaction, so a failure part
                        // way leaves none of them stored.
                        DaybatchFile.StartTransaction();
                        foreach (DaybatchFileEntry daybatchEntry in entriesToUpdate)
                        {
                            DaybatchFile.UpdateDaybatchRecord(daybatchEntry, false);
                            entriesCount++;
                        }

                        DaybatchFile.CommitTransaction();
                    }
                    catch (Exception ex)
                    {
                        // After rollback the error is logged with the exception message; the
                        // summary record below is still written, counting only writes made before
                        // the failure.
                        DaybatchFile.RollbackTransaction();
                        DaybatchFile.AddEventsRecord(EventType.Error, string.Empty, null, null, string.Empty,
                            "DaybatchScheduler.Schedule", false, ex.Message);
                    }


                    DaybatchFile.AddEventsRecord(EventType.Information, string.Empty, null, null, string.Empty,
                        "DaybatchScheduler.Schedule", true, $"Daybatch scheduled. {entriesCount} item(s) updated.");
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
            finally
            {
                DaybatchLock.EndScheduler(instrumentId);
            }
        }

        /// <summary>
        /// Compares every stored field except PrimaryKey and returns true at the first difference;
        /// a field added to the entry and set by scheduling must also be compared here or its
        /// change is never written.
        /// </summary>
        private bool UpdateRequired(DaybatchFileEntry entry, DaybatchFileEntry original)
        {
            // Please note, the PrimaryKey should never be modified because it's the index of the entry

            if (entry.NrOfDials != original.NrOfDials)
                return true;

            if (entry.StatusCode != original.StatusCode)
                return true;

            if (entry.DialTime != original.DialTime)
                return true;

            if (entry.StartTime != original.StartTime)
                return true;

            if (entry.EndTime != original.EndTime)
                return true;

            if (entry.FutureStatusCode != original.FutureStatusCode)
                return true;

            if (entry.GroupExpired != original.GroupExpired)
                return true;

            if (entry.InterviewerExpired != original.InterviewerExpired)
                return true;

            if (entry.NrOfBusyDials != original.NrOfBusyDials)
                return true;

            if (entry.NrOfCalls != original.NrOfCalls)
                return true;

            if (entry.QuotaIndex != original.QuotaIndex)
                return true;

            if (entry.SliceInfo != original.SliceInfo)
                return true;

            if (entry.TimeZoneCode != original.TimeZoneCode)
                return true;

            if (entry.SliceSetId != original.SliceSetId)
                return true;

            if (entry.PreviousCallInfo != original.PreviousCallInfo)
                return true;

            if (entry.InterviewerName != original.InterviewerName)
                return true;

            if (entry.GroupName != original.GroupName)
                return true;

            if (entry.SubPriority != original.SubPriority)
                return true;

            return false;
        }

        /// <summary>
        /// Schedules a daybatch entry
        /// </summary>
        public void ScheduleDaybatchEntry(DaybatchFileEntry entry)
        {
            // This algorithm obtains the next status and next interval. Several cases are possible.
            // 1. The entries status of the entry is converted into the next status.
            // 2. The entries status stays the same, due to the next start time not having been reached, in which case:
            // 2.1 The entries current status is varied within itself, due to some paramaters changed, like the busy dials and so forth.
            // 2.2 The algorithm validates some deactivation dates because the entry is of a higher entry type, like soft, medium or hard (super doesn't validate these dates).

            // This is the time that the entry needs to wait before being dialled again. Values are
            //   1. offset + wait, offset = DialTime (case specific wait period).
            //   2. offset = StartTime (scheduler specific wait period).
            DateTime newStartInterval = CatiConstants.MinDbDate;

            // The status before this call selects the handler; handlers change entry.StatusCode,
            // so the original value must be kept.
            EntryStatusCode statusPrevious = entry.StatusCode;
            // The parameter set is chosen from FutureStatusCode, the status the entry will reach
            // once active, not from its present status.
            SchedulerAppType currentAppointmentType = StatusToAppointType(entry.FutureStatusCode);

            switch (statusPrevious)
            {
                // Busy and NoAnswer handlers may set newStartInterval; the NotActive block below
                // then applies it.
                case EntryStatusCode.Busy:
                    ScheduleBusy(entry, currentAppointmentType, ref newStartInterval);
                    break;

                case EntryStatusCode.NoAnswer:
                    ScheduleNoAnswer(entry, currentAppointmentType, ref newStartInterval);
                    break;

                // Counters are cleared and the entry waits as NotActive; with newStartInterval
                // still at its sentinel, the block below keeps its own StartTime.
                case EntryStatusCode.NewAppointmentForToday:
                    entry.NrOfDials = 0;
                    entry.NrOfBusyDials = 0;
                    entry.StatusCode = EntryStatusCode.NotActive;
                    break;

                // Default and NotActive only change here when the window has passed; otherwise the
                // NotActive block below decides activation.
                case EntryStatusCode.Default:
                case EntryStatusCode.NotActive:
                    ScheduleDefaultNotActive(entry);
                    break;
                // An expired soft appointment is not released again today.
                case EntryStatusCode.SoftAppoint:
                    if (ScheduleTime >= entry.EndTime)
                    {
                        // If SoftAppoint expired, do not release
                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                    }
                    break;

                // Example: EndTime 15:00 and last call 21:00 turn an expired medium appointment
                // into a Default entry callable from ScheduleTime until 20:59; if EndTime is not
                // before the last call it becomes NoNeedToday.
                case EntryStatusCode.MediumAppoint:
                    if (ScheduleTime >= entry.EndTime)
                    {
                        // If MediumAppoint expired, Check for changed appointment or maybe it should enter default NotActive
                        if (entry.EndTime < LastCallInterval(entry.TimeZoneCode))
                        {
                            // Do something similar to an entry that was NotActive from Default
                            entry.StatusCode = EntryStatusCode.Default;
                            entry.FutureStatusCode = EntryStatusCode.Default;
                            entry.StartTime = ScheduleTime;
                            entry.EndTime = LastCallInterval(entry.TimeZoneCode).AddMinutes(-1);
                            entry.NrOfDials = 0;
                            // Only set start and end time
                        }
                        else
                        {
                            // If no new appointment made, no need today
                            entry.StatusCode = EntryStatusCode.NoNeedToday;
                        }
                    }

                    break;
            }

            // Every entry waiting as NotActive, whatever handler ran, passes this block to set its
            // start or expire it.
            if (entry.StatusCode == EntryStatusCode.NotActive)
            {
                // MinDbDate is the sentinel for "no handler chose a new start", so the entry's
                // existing StartTime is used.
                if (newStartInterval == CatiConstants.MinDbDate)
                {
                    newStartInterval = entry.StartTime;
                }

                // Waiting for newStartInterval to expire
                if (newStartInterval < entry.EndTime
                    && (ScheduleTime < entry.EndTime || entry.NrOfBusyDials != 0))
                {
                    // Only StartTime moves; the window's end stays as it was.
                    entry.StartTime = newStartInterval;
                }
                else
                {
                    // Entry has expired in some way ...
                    if (entry.FutureStatusCode == EntryStatusCode.MediumAppoint)
                    {
                        // Check for new appointment being set
                        DateTime lastCallInterval = LastCallInterval(entry.TimeZoneCode);
                        if (entry.EndTime < lastCallInterval)
                        {
                            if (entry.EndTime.Date == lastCallInterval.Date)
                            {
                                if (DateTool.Max(newStartInterval, ScheduleTime) < lastCallInterval)
                                {
                                    entry.StatusCode = EntryStatusCode.NotActive;
                                    entry.FutureStatusCode = EntryStatusCode.Default;
                                    entry.StartTime = DateTool.Max(newStartInterval, ScheduleTime);
                                    entry.EndTime = lastCallInterval.AddMinutes(-1);
                                    entry.NrOfDials = 0;
                                }
                                else
                                {
                                    entry.StatusCode = EntryStatusCode.NoNeedToday;
                                }
                            }
                            else
                            {
                                entry.StatusCode = EntryStatusCode.NoNeedToday;
                            }
                        }
                        else
                        {
                            entry.StatusCode = EntryStatusCode.NoNeedToday;
                        }
                    }
                    else
                    {
                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                    }

                }
            }

            // Activation happens once the start time is reached; the wait checks above have
            // already placed StartTime.
            if (entry.StatusCode == EntryStatusCode.NotActive && ScheduleTime >= entry.StartTime)
            {
                // Based on the determined status waiting on the newStartInterval, we see what final status is to be set.
                // Final status should never be set while waiting for another call with dialing activated.
                if (entry.NrOfBusyDials == 0)
                {
                    entry.StatusCode = entry.FutureStatusCode;
                }
                else
                {
                    // With busy dials pending, the Busy variant of the future status is used; a
                    // future status not listed here leaves the entry NotActive.
                    switch (entry.FutureStatusCode)
                    {
                        case EntryStatusCode.Default:
                            entry.StatusCode = EntryStatusCode.BusyDefault;
                            break;
                        case EntryStatusCode.SoftAppoint:
                            entry.StatusCode = EntryStatusCode.BusySoftAppoint;
                            break;
                        case EntryStatusCode.MediumAppoint:
                            entry.StatusCode = EntryStatusCode.BusyMediumAppoint;
                            break;
                        case EntryStatusCode.HardAppoint:
                            entry.StatusCode = EntryStatusCode.BusyHardAppoint;
                            break;
                        // SuperAppoint has no busy variant and is set as is.
                        case EntryStatusCode.SuperAppoint:
                            // Can never be busy
                            entry.StatusCode = EntryStatusCode.SuperAppoint;
                            break;
                    }
                }

                // Check deactivation dates
                if (entry.StatusCode == EntryStatusCode.MediumAppoint ||
                    entry.StatusCode == EntryStatusCode.BusyMediumAppoint ||
                    entry.StatusCode == EntryStatusCode.HardAppoint ||
                    entry.StatusCode == EntryStatusCode.BusyHardAppoint ||
                    entry.StatusCode == EntryStatusCode.SuperAppoint)
                {
                    // Copies are needed because properties cannot be passed by ref; CheckRouteBack
                    // only sets flags to true.
                    bool interviewerExpired = entry.InterviewerExpired;
                    bool groupExpired = entry.GroupExpired;
                    // The last argument is true unless the parameters say entries expire only on
                    // deactivation delays, in which case missing interviewers or groups do not
                    // expire them.
                    CheckRouteBack(entry.InterviewerName, entry.GroupName, ref interviewerExpired, ref groupExpired, !GetOnlyExpireOnDeac(currentAppointmentType));
                    entry.InterviewerExpired = interviewerExpired;
                    entry.GroupExpired = groupExpired;
                }
            }

            // Check the deactivation dates (regardless of the status code being set)
            // Medium and Hard appointments will "always" check the deactivation dates
            // A super appointment is always expired when also being active. This check is therefore unnecessary for supers.
            if (entry.StatusCode == EntryStatusCode.MediumAppoint || entry.StatusCode == EntryStatusCode.BusyMediumAppoint)
            {
                // This interviewer delay uses the parameter set of currentAppointmentType, while
                // the group condition below uses the Medium set.
                if (ScheduleTime >= entry.StartTime.AddMinutes(GetIntDeacDelay(currentAppointmentType)) && !string.IsNullOrEmpty(entry.InterviewerName))
                {
                    entry.InterviewerExpired = true;
                }
                if (ScheduleTime >= entry.StartTime.AddMinutes(
                        GetIntDeacDelay(SchedulerAppType.Medium) *
                        (Convert.ToInt32(!string.IsNullOrEmpty(entry.InterviewerName))) +
                        GetGrpDeacDelay(SchedulerAppType.Medium)) && !string.IsNullOrEmpty(entry.GroupName))
                {
                    entry.GroupExpired = true;
                }
            }
            // Same delay rule with the Hard parameters; it applies to HardAppoint only, not
            // BusyHardAppoint or SuperAppoint.
            if (entry.StatusCode == EntryStatusCode.HardAppoint)
            {
                if (ScheduleTime >= entry.StartTime.AddMinutes(GetIntDeacDelay(SchedulerAppType.Hard)) && !string.IsNullOrEmpty(entry.InterviewerName))
                {
                    entry.InterviewerExpired = true;
                }
                if (ScheduleTime >= entry.StartTime.AddMinutes(
                        GetIntDeacDelay(SchedulerAppType.Hard) *
                        (Convert.ToInt32(!string.IsNullOrEmpty(entry.InterviewerName))) +
                        GetGrpDeacDelay(SchedulerAppType.Hard)) && !string.IsNullOrEmpty(entry.GroupName))
                {
                    entry.GroupExpired = true;
                }
            }
            // Strictly past the end time overrides every status set above; at exactly EndTime the
            // entry keeps its status here.
            if (ScheduleTime > entry.EndTime)
            {
                // Re-scheduling beyond the end time, set NoNeedToday
                entry.StatusCode = EntryStatusCode.NoNeedToday;
            }
        }

        /// <summary>
        /// Three cases: busy redials remain, all dials are used up, or the busy redial limit is
        /// reached and the entry falls back to no-answer timing.
        /// </summary>
        private void ScheduleBusy(DaybatchFileEntry entry, SchedulerAppType currentAppointmentType, ref DateTime newStartInterval)
        {
            // Busy handling    

            if (entry.NrOfBusyDials < GetMaxNrOfBusyDials(currentAppointmentType))
            {
                // Get the min
                newStartInterval = entry.DialTime.AddMinutes(GetMinBetweenBusy(currentAppointmentType, entry.NrOfBusyDials));
                // NotActive hands the new start to the waiting block in ScheduleDaybatchEntry. The
                // busy delay is chosen by the busy dial count through GetMinBetweenBusy.
                entry.StatusCode = EntryStatusCode.NotActive;

                // If the next busy dial falls beyond the end time, or the end time has passed, ...
                if (newStartInterval >= entry.EndTime || entry.EndTime <= ScheduleTime)
                {
                    // Check for time slice usage
                    if ((entry.SliceSetId != 0) && SliceChecksumOk &&
                        (entry.FutureStatusCode == EntryStatusCode.Default) &&
                        (entry.NrOfDials < GetMaxNrOfDials(currentAppointmentType)) &&
                        (Specification.TimeSliceCollection.Sets[Math.Abs(entry.SliceSetId) - 1].ForFirstCall))
                    {
                        // Slice set ids may be stored negative; the absolute value is a 1-based
                        // index into the specification's sets.
                        int index = Math.Abs(entry.SliceSetId);
                        TimeSliceSet tss = Specification.TimeSliceCollection.Sets[index - 1];

                        // NoNeedToday is set first and CheckTimeSlices revives the entry only if a
                        // later slice today fits; passing true clears the busy count when the
                        // slice start falls later than the busy retry.
                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                        if (tss.SameDay)
                        {
                            CheckTimeSlices(tss, entry, ref newStartInterval, true);
                            return;
                        }
                    }
                }
            }
            else if (entry.NrOfDials >= GetMaxNrOfDials(currentAppointmentType))
            {
                // The total dial limit ends the entry for today regardless of remaining busy
                // redials.
                entry.StatusCode = EntryStatusCode.NoNeedToday;
            }
            else
            {
                // The max nr of busy dials has been reached ...

                // Remove the busy history, it stays in the tracking file ...
                entry.NrOfBusyDials = 0;
                // The busy count is reset here; the busy dials themselves are not counted again
                // for this entry.
                entry.StatusCode = EntryStatusCode.NotActive;

                // Hard and higher appointments, other appointments and Default each use a different calculation
                if (entry.FutureStatusCode >= EntryStatusCode.HardAppoint)
                {
                    // This is the same as NA but then with the lowest delay
                    newStartInterval =
                        entry.DialTime.AddMinutes(GetMinBetweenNa(SchedulerAppType.Hard));

                    // Retry after the Hard no-answer minimum, but only while within the
                    // appointment end plus the grace period from the time zone collection.
                    if (newStartInterval > entry.EndTime.AddMinutes(Specification.TimeZoneCollection.AppointmentGrace))
                    {
                        // If an appointment has expired, no need to release a case to be called
                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                    }
                }
                else if (entry.FutureStatusCode != EntryStatusCode.Default)
                {
                    // Remaining time is spread over the remaining dials plus one, but never below
                    // the no-answer minimum. Example: DialTime 13:00, EndTime 17:00, max 5 dials,
                    // 2 made: 240/4 = 60 minutes, so with a 30-minute minimum the retry is 14:00.
                    newStartInterval =
                        entry.DialTime.AddMinutes(
                            Math.Max(GetMinBetweenNa(currentAppointmentType),
                                Convert.ToInt32(
                                    Math.Truncate((entry.EndTime - entry.DialTime).TotalMinutes /
                                                  (GetMaxNrOfDials(currentAppointmentType) - entry.NrOfDials + 1)))));

                    // A retry later than the last call time of the entry's time zone ends the
                    // entry for today.
                    if (newStartInterval > LastCallInterval(entry.TimeZoneCode))
                    {
                        // if newStartInterval goes beyond interval for calling time zone (9 PM for example)
                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                    }
                }
                else
                {
                    // Default entries with a valid slice set reschedule into the next usable slice
                    // instead of a fixed delay.
                    if (entry.SliceSetId != 0 && SliceChecksumOk && (entry.FutureStatusCode == EntryStatusCode.Default) &&
                        (entry.NrOfDials < GetMaxNrOfDials(currentAppointmentType)) &&
                        Specification.TimeSliceCollection.Sets[Math.Abs(entry.SliceSetId) - 1].ForFirstCall)
                    {
                        // The normalized positive id is stored on the entry and, being compared in
                        // UpdateRequired, is written back.
                        entry.SliceSetId = Math.Abs(entry.SliceSetId);
                        TimeSliceSet tss = Specification.TimeSliceCollection.Sets[entry.SliceSetId - 1];

                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                        if (tss.SameDay)
                        {
                            // The earliest retry after the no-answer minimum; CheckTimeSlices then
                            // moves it into the first usable slice.
                            newStartInterval = entry.DialTime.AddMinutes(GetMinBetweenNa(currentAppointmentType));
                            CheckTimeSlices(tss, entry, ref newStartInterval);
                            return;
                        }
                    }
                    else
                    {
                        newStartInterval = entry.DialTime.AddMinutes(GetMinBetweenNa(currentAppointmentType));
                        if (newStartInterval > LastCallInterval(entry.TimeZoneCode))
                        {
                            // if newStartInterval goes beyond interval for calling time zone (9 PM for example)
                            entry.StatusCode = EntryStatusCode.NoNeedToday;
                        }
                    }
                }
            }

            // Uses >=, while ScheduleDaybatchEntry's own final check uses >; at exactly EndTime a
            // busy entry becomes NoNeedToday here.
            if (ScheduleTime >= entry.EndTime)
            {
                // No timerange expected
                // End time will be adjusted
                entry.StatusCode = EntryStatusCode.NoNeedToday;
            }
        }

        /// <summary>
        /// Picks the next start after a no answer, either from time slices or, outside slices, from
        /// the same rules as busy fallback.
        /// </summary>
        private void ScheduleNoAnswer(DaybatchFileEntry entry, SchedulerAppType currentAppointmentType, ref DateTime newStartTime)
        {
            // Minimum gap in minutes between the last dial and a candidate slice start; stays 0
            // for sets used for the first call.
            int minBetweenBusy = 0;
            // No Answer handling
            if ((entry.SliceSetId != 0) && SliceChecksumOk && (entry.FutureStatusCode == EntryStatusCode.Default) && (entry.NrOfDials < GetMaxNrOfDials(currentAppointmentType)))
            {
                // Unlike the busy path, the ForFirstCall flag is not required here; it only
                // selects the minimum gap below.
                entry.SliceSetId = Math.Abs(entry.SliceSetId);
                TimeSliceSet tss = Specification.TimeSliceCollection.Sets[entry.SliceSetId - 1];

                // The entry remains NoNeedToday unless a slice is accepted in the loop below.
                entry.StatusCode = EntryStatusCode.NoNeedToday;

                if (tss.SameDay)
                {
                    // Earliest allowed retry; a slice ending before it is skipped.
                    newStartTime = entry.DialTime.AddMinutes(GetMinBetweenNa(currentAppointmentType));

                    if (tss.ForFirstCall)
                        minBetweenBusy = 0;
                    else
                        minBetweenBusy = TimeInterval.FromMinutes(GetMinBetweenNa(currentAppointmentType)).Interval;

                    // Slices are taken for the weekday of the schedule date, and index i refers to
                    // the i-th character of SliceInfo.
                    List<TimeSlice> availableSlices = tss.AvailableSlices(CurrentDate.DayOfWeek);

                    for (int i = 0; i < availableSlices.Count; i++)
                    {
                        TimeSlice sliceInterval = availableSlices[i];
                        // Only slices whose flag is set in SliceInfo are candidates.
                        if (SliceFlagSet(entry.SliceInfo, i))
                        {
                            // The slice start, shifted into CATI time by the entry's time
                            // difference in minutes, must be at or after the dial time plus the
                            // gap, and the unshifted slice start not after the last call time.
                            if ((SliceToTime(sliceInterval.StartTime -
                                             entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) >=
                                 entry.DialTime.AddMinutes(minBetweenBusy)) &&
                                (SliceToTime(sliceInterval.StartTime) <= LastCallInterval(entry.TimeZoneCode)))
                            {
                                // Skip the slice in which the last dial took place
                                if (entry.DialTime.AddMinutes(entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) >= SliceToTime(sliceInterval.StartTime) &&
                                    entry.DialTime.AddMinutes(entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) <= SliceToTime(sliceInterval.EndTime))
                                {
                                    // The slice that contained the last dial, with the dial time
                                    // shifted into the entry's local time, is never reused.
                                    continue;
                                }

                                // Only slices that have not yet ended at ScheduleTime are used.
                                if (ScheduleTime < SliceToTime(sliceInterval.EndTime - entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                                {
                                    // A slice that ends before the earliest allowed retry cannot
                                    // hold the next call.
                                    if (newStartTime >
                                        SliceToTime(sliceInterval.EndTime -
                                                    entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                                    {
                                        continue;
                                    }

                                    if ((minBetweenBusy != 0) || ((minBetweenBusy == 0) && (newStartTime <= SliceToTime(sliceInterval.EndTime - entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))))
                                    {
                                        // Get new case to call
                                        entry.StatusCode = EntryStatusCode.NotActive;
                                        // With no gap, taking the minimum and then raising it to
                                        // the slice start leaves StartTime at the shifted slice
                                        // start, as in the other branch.
                                        if (minBetweenBusy == 0)
                                        {
                                            entry.StartTime = DateTool.Min(newStartTime,
                                                SliceToTime(sliceInterval.StartTime -
                                                            entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)));
                                            if (entry.StartTime <
                                                SliceToTime(sliceInterval.StartTime -
                                                            entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                                                entry.StartTime = SliceToTime(sliceInterval.StartTime -
                                                                              entry.GetTimeDifference(TimeZoneHelper,
                                                                                  ScheduleTime));
                                        }
                                        else
                                        {
                                            entry.StartTime = SliceToTime(sliceInterval.StartTime -
                                                                          entry.GetTimeDifference(TimeZoneHelper,
                                                                              ScheduleTime));
                                        }

                                        // The window ends with the slice, so the entry expires as
                                        // NoNeedToday after it.
                                        entry.EndTime = SliceToTime(sliceInterval.EndTime -
                                                                    entry.GetTimeDifference(TimeZoneHelper, ScheduleTime));
                                        // The sentinel tells the caller's NotActive block to keep
                                        // the StartTime set here instead of overriding it.
                                        newStartTime =
                                            CatiConstants.MinDbDate;
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // No usable slice today: the entry stays NoNeedToday.
                    return;
                }
            }
            else
            {
                // Outside slices, a used-up dial limit ends the entry for today.
                if (entry.NrOfDials >= GetMaxNrOfDials(currentAppointmentType))
                {
                    entry.StatusCode = EntryStatusCode.NoNeedToday;
                    return;
                }

                // The new start from the branches below is applied by the NotActive block in
                // ScheduleDaybatchEntry.
                entry.StatusCode = EntryStatusCode.NotActive;

                // Hard and higher appointments, other appointments and Default each use a different calculation
                if (entry.FutureStatusCode >= EntryStatusCode.HardAppoint)
                {
                    // This is the same as NA but then with the lowest delay
                    newStartTime = entry.DialTime.AddMinutes(GetMinBetweenNa(SchedulerAppType.Hard));

                    // Unlike busy handling, no last-call check is done for soft and medium here;
                    // the waiting block expires them when the start passes EndTime.
                    if (newStartTime > entry.EndTime.AddMinutes(Specification.TimeZoneCollection.AppointmentGrace))
                    {
                        // If an appointment has expired, no need to release a case to be called
                        entry.StatusCode = EntryStatusCode.NoNeedToday;
                        return;
                    }
                }
                else if (entry.FutureStatusCode != EntryStatusCode.Default)
                {
                    newStartTime =
                        entry.DialTime.AddMinutes(
                            Math.Max(GetMinBetweenNa(currentAppointmentType),
                                Convert.ToInt32(
                                    Math.Truncate((entry.EndTime - entry.DialTime).TotalMinutes /
                                                  (GetMaxNrOfDials(currentAppointmentType) - entry.NrOfDials + 1)))));
                }
                else
                {
                    // Default, NotActive
                    newStartTime = entry.DialTime.AddMinutes(GetMinBetweenNa(currentAppointmentType));
                }
            }
        }

        /// <summary>
        /// Converts time slice (at CATI)
        /// </summary>
        /// <param name="sliceInterval"></param>
        /// <returns></returns>
        private DateTime SliceToTime(int sliceInterval)
        {
            // Slice values are minutes of the day counted from 1: 541 gives 09:00 on the schedule
            // date; 0 and 1 both give midnight.
            DateTime sliceTime = ScheduleTime.Date;
            sliceTime = sliceTime.AddMinutes(Math.Max(0, sliceInterval - 1));
            return sliceTime;
        }

        private bool ScheduleDefaultNotActive(DaybatchFileEntry entry)
        {
            // Returned flag is true whenever the expired-window branch ran, even if a slice
            // revived the entry.
            bool tryScheduleForEOD = false;

            // If the end threshold is exceeded for Default NotActive (NoAnswer appointment for example)
            // If we have already scheduled a NotActive, don't bother Re-checking
            if ((ScheduleTime >= entry.EndTime) &&
                (entry.FutureStatusCode == EntryStatusCode.Default))
            {
                // An expired Default window ends the entry for today unless a later slice below
                // reopens it.
                entry.StatusCode = EntryStatusCode.NoNeedToday;

                // In case of time slices, we attempt to reschedule to the next time slice in the list (for that day of the week).
                if (entry.SliceSetId > 0)
                {
                    // Only positive slice set ids are rescheduled here; negative ids leave the
                    // entry NoNeedToday.
                    List<TimeSlice> availableSlices =
                        Specification.TimeSliceCollection.Sets[entry.SliceSetId - 1]
                            .AvailableSlices(CurrentDate.DayOfWeek);

                    for (int i = 0; i < availableSlices.Count; i++)
                    {
                        TimeSlice sliceInterval = availableSlices[i];
                        // The first flagged slice still ending after ScheduleTime is used,
                        // provided the entry's StartTime is before the last call time.
                        if (SliceFlagSet(entry.SliceInfo, i) &&
                            (SliceToTime(sliceInterval.EndTime -
                                         entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) >
                             ScheduleTime) &&
                            (entry.StartTime < LastCallInterval(entry.TimeZoneCode)))
                        {
                            entry.StatusCode = EntryStatusCode.NotActive;
                            entry.StartTime =
                                SliceToTime(sliceInterval.StartTime -
                                            entry.GetTimeDifference(TimeZoneHelper, ScheduleTime));
                            // The new window ends at the slice end or one minute before the last
                            // call time, whichever is earlier.
                            entry.EndTime = DateTool.Min(
                                SliceToTime(sliceInterval.EndTime -
                                            entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)),
                                LastCallInterval(entry.TimeZoneCode).AddMinutes(-1));
                            break;
                        }
                    }
                }

                tryScheduleForEOD = true;
            }

            return tryScheduleForEOD;
        }

        /// <summary>
        /// Moves an entry into the first flagged slice today that starts after the last dial, skips
        /// the dial's own slice, and still ends after both ScheduleTime and newStartInterval.
        /// </summary>
        private void CheckTimeSlices(TimeSliceSet tss, DaybatchFileEntry entry, ref DateTime newStartInterval,
            bool resetNrOfDials = false)
        {
            // Slices are taken for the weekday of the schedule date, and index i refers to the
            // i-th character of SliceInfo.
            List<TimeSlice> availableSlices = tss.AvailableSlices(CurrentDate.DayOfWeek);

            for (int i = 0; i < availableSlices.Count; i++)
            {
                TimeSlice sliceInterval = availableSlices[i];
                if (SliceFlagSet(entry.SliceInfo, i))
                {
                    // Unlike the no-answer loop, no minimum gap is added to the dial time here.
                    if ((SliceToTime(sliceInterval.StartTime -
                                     entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) >=
                         entry.DialTime) && (SliceToTime(sliceInterval.StartTime) <= LastCallInterval(entry.TimeZoneCode)))
                    {
                        // Skip the slice in which the last dial took place
                        if (entry.DialTime.AddMinutes(entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) >= SliceToTime(sliceInterval.StartTime) &&
                            entry.DialTime.AddMinutes(entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)) <= SliceToTime(sliceInterval.EndTime))
                        {
                            continue;
                        }

                        if (ScheduleTime < SliceToTime(sliceInterval.EndTime - entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                        {
                            if (newStartInterval >
                                SliceToTime(sliceInterval.EndTime -
                                            entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                            {
                                continue;
                            }

                            if (newStartInterval <= SliceToTime(sliceInterval.EndTime - entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                            {
                                // Get new case to call
                                entry.StatusCode = EntryStatusCode.NotActive;
                                // StartTime is the earlier of the retry and the unshifted slice
                                // end, then raised to the shifted slice start if below it.
                                entry.StartTime = DateTool.Min(newStartInterval, SliceToTime(sliceInterval.EndTime));
                                if (entry.StartTime <
                                    SliceToTime(sliceInterval.StartTime -
                                                entry.GetTimeDifference(TimeZoneHelper, ScheduleTime)))
                                    entry.StartTime = SliceToTime(sliceInterval.StartTime -
                                                                  entry.GetTimeDifference(TimeZoneHelper, ScheduleTime));
                                // When the slice pushes the start past the busy retry, the busy
                                // count is cleared so the entry is not activated as a Busy
                                // variant.
                                if (resetNrOfDials && entry.StartTime > newStartInterval)
                                {
                                    entry.NrOfBusyDials = 0;
                                }

                                entry.EndTime = SliceToTime(sliceInterval.EndTime -
                                                            entry.GetTimeDifference(TimeZoneHelper, this.ScheduleTime));
                                // The sentinel tells the caller's NotActive block to keep the
                                // StartTime set here.
                                newStartInterval =
                                    CatiConstants.MinDbDate;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SliceInfo must be exactly 16 characters, each '1' or other; any other length or null
        /// gives false. Example: "0010000000000000" with index 2 is true.
        /// </summary>
        public static bool SliceFlagSet(string sliceInfo, int sliceIndex)
        {
            bool isSet = false;
            if (!string.IsNullOrEmpty(sliceInfo) && (sliceInfo.Length == 16))
            {
                // An index of 16 or more throws from Substring when the string has 16 characters.
                isSet = sliceInfo.Substring(sliceIndex, 1) == "1";
            }

            return isSet;
        }

        private int GetMaxNrOfDials(SchedulerAppType appType) => GetSchedulerParameters(appType).MaxNumberOfDials;

        private int GetMaxNrOfBusyDials(SchedulerAppType appType) => GetSchedulerParameters(appType).MaxNumberOfBusyDials;

        /// <summary>
        /// Picks the delay for the current busy dial count from a per-dial list: 0 or 1 dials use
        /// index 0, 3 dials use index 2.
        /// </summary>
        private int GetMinBetweenBusy(SchedulerAppType appType, int nrOfBusyDials) => GetSchedulerParameters(appType).MinutesBetweenBusyDials[Math.Max(nrOfBusyDials - 1, 0)];

        private int GetMinBetweenNa(SchedulerAppType appType) => GetSchedulerParameters(appType).MinimumTimeBetweenNoAnswer;

        private int GetIntDeacDelay(SchedulerAppType appType) => GetSchedulerParameters(appType).InterviewerDeactivationDelay;

        private int GetGrpDeacDelay(SchedulerAppType appType) => GetSchedulerParameters(appType).GroupDeactivationDelay;

        private bool GetOnlyExpireOnDeac(SchedulerAppType appType) => GetSchedulerParameters(appType).OnlyExpireOnDeactivationDelays;

        /// <summary>
        /// Check for if interviewer/group exists, or references should still be maintained after deactivation date - this feature will re-use a case regardless of deactivation date in the Web Tool.
        /// </summary>
        private void CheckRouteBack(string interviewerName, string groupName, ref bool expireInterviewer,
            ref bool expireGroup, bool expireAlways)
        {
            bool groupExists = false;

            var grpName = groupName;

            if (!string.IsNullOrEmpty(interviewerName))
            {
                var identity = IdentityProvider.GetIdentity(interviewerName);
                // An unknown or absent interviewer expires the entry only when expireAlways is
                // set.
                if ((identity == null) || !identity.IsPresent)
                {
                    if (expireAlways)
                        expireInterviewer = true;
                }
            }

            if (!string.IsNullOrEmpty(groupName) && !groupExists)
            {
                // Identities and groups are reloaded on every call with a group name, so
                // scheduling many entries reloads them many times.
                IdentityProvider.LoadIdentities();
                IdentityProvider.LoadGroups();

                // Check for the same group being present ...
                if (IdentityProvider.Groups.Any(group => group.Name == grpName))
                {
                    if (IdentityProvider.Identities.Any(iv =>
                        iv.Groups.Any(ivGroup => ivGroup.Name == grpName) && iv.IsPresent))
                    {
                        groupExists = true;
                    }
                    else
                    {
                        expireGroup = true;
                    }
                }
                else
                {
                    if (expireAlways)
                        expireGroup = true;
                }
            }
        }

        /// <summary>
        /// Convert status of daybatch entry into appointment type, used to determine matching device action
        /// </summary>
        /// <param name="status">The status to convert to an appointment type</param>
        public static SchedulerAppType StatusToAppointType(EntryStatusCode status)
        {
            // Statuses not listed below, such as NotActive or NoAnswer, map to NoApp and so use
            // the no-appointment parameters.
            SchedulerAppType result = SchedulerAppType.NoApp;

            switch (status)
            {
                case EntryStatusCode.Default:
                case EntryStatusCode.BusyDefault:
                    result = SchedulerAppType.NoApp;
                    break;

                case EntryStatusCode.SoftAppoint:
                case EntryStatusCode.BusySoftAppoint:
                    result = SchedulerAppType.Soft;
                    break;

                case EntryStatusCode.MediumAppoint:
                case EntryStatusCode.BusyMediumAppoint:
                    result = SchedulerAppType.Medium;
                    break;

                case EntryStatusCode.HardAppoint:
                case EntryStatusCode.BusyHardAppoint:
                // SuperAppoint shares the Hard parameter set.
                case EntryStatusCode.SuperAppoint:
                    result = SchedulerAppType.Hard;
                    break;
            }

            return result;
        }

        private SchedulerParameters GetSchedulerParameters(SchedulerAppType appType)
        {
            // Wraps the static lookup and turns a missing parameter set into an exception, so
            // every Get helper above throws when the specification lacks it.
            SchedulerParameters spRetVal = GetSchedulerParameters(appType, this.Specification);

            if (spRetVal == null)
            {
                throw new Exception($"No scheduler parameters found for appointment type '{appType}'");
            }

            return spRetVal;
        }

        public static SchedulerParameters GetSchedulerParameters(SchedulerAppType appType, ICatiSpecification specification)
        {
            string name = "NoAppointment";

            switch (appType)
            {
                case SchedulerAppType.Soft:
                    name = "SoftAppointment";
                    break;
                case SchedulerAppType.Medium:
                    name = "MediumAppointment";
                    break;
                case SchedulerAppType.Hard:
                    name = "HardAppointment";
                    break;
            }

            // Lookup by name first; SingleOrDefault throws when two parameter sets share the same
            // name.
            var parameters = specification.SchedulerParameters.SingleOrDefault(sp => sp.Name == name);

            if (parameters != null)
                return parameters;
            
            // Without a named match, the set at the position given by the enum's integer value is
            // used, when the list is long enough.
            if ((int)appType < specification.SchedulerParameters.Count)
                return specification.SchedulerParameters[(int)appType];

            return null;
        }

        /// <summary>
        /// Select the first entry in the queue being highest in all priority comparisons, taking interviewers into account
        /// </summary>
        /// <param name="interviewerName">The name of the interviewer to select the case for</param>
        /// <param name="selectionPath">Places an overview with text about the decision making process.</param>
        public DaybatchFileEntry Select(string interviewerName, out string selectionPath)
        {
            // The path text records why each candidate won or lost, for the issue event log.
            selectionPath = string.Empty;
            // The comparer needs the interviewer's identity to decide which entries that
            // interviewer may take.
            var entryComparer =
                new DaybatchFileEntryComparer(IdentityProvider.GetIdentity(interviewerName), ScheduleTime);

            IList<DaybatchFileEntry> activeEntries = DaybatchFile.GetActiveEntries();
            DaybatchFileEntry bestCase = null;

            if (activeEntries.Count > 0)
            {
                // The leading newline lets the text be appended directly after "Case issued." in
                // the event log.
                selectionPath += $"\nSelecting best case out of {activeEntries.Count} active entries.";

                foreach (DaybatchFileEntry entry in activeEntries)
                {
                    // Entries the interviewer may not take are skipped before comparison.
                    if (!entryComparer.MayBeTaken(entry)) continue;

                    // Compare returns whichever of the entry and the current best wins, starting
                    // from null, so the first allowed entry becomes the initial best.
                    bestCase = entryComparer.Compare(entry, bestCase, ref selectionPath);
                }
            }
            else
            {
                // With no active entries, null is returned and the path explains why.
                selectionPath = "There are no active entries";
            }

            return bestCase;
        }

        public DateTime LastCallInterval(string timeZoneCode)
        {
            // DoNotCallAfter is minutes after midnight; 1260 means 21:00 on the schedule date in
            // the given zone, then converted to CATI time.
            int doNotCallAfter = Specification.TimeZoneCollection.DoNotCallAfter;
            if (Specification.TimeZoneCollection.DoNotCallAfter > 0)
            {
                return TimeZoneHelper.ConvertToCatiTime(ScheduleTime.Date.AddMinutes(doNotCallAfter), timeZoneCode);
            }

            // With no positive limit, the last call time is 23:59:59 of the schedule date, with no
            // time zone conversion.
            return ScheduleTime.Date.AddHours(24).AddSeconds(-1);
        }
    }
}
