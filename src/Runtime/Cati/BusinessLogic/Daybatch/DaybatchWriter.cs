/*
 * Builds a daybatch by feeding SortRecords into an external sort and writing them out in sorted
 * order. WriteRecords runs the sort inside a daybatch file transaction. Through the RecordSorted
 * event, Sorter_RecordSorted turns the first DaybatchSize records into DaybatchFileEntry rows and
 * marks the rest in the case info with DaybatchFilterResult.DayBatchSize. DetermineFutureStatus
 * and CalculateIntervals derive each entry's future status and calling window from its appointment
 * type.
 */
using System;
using System.Diagnostics;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Sorting;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Shared.Sort;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    public class DaybatchWriter
    {
        #region Fields
        private readonly IDaybatchCreator _daybatch;
        #endregion Fields

        #region Properties
        private ExternalSort<SortRecord> Sorter { get; set; }
        private SortRecordComparer Comparer { get; set; }
        /// <summary>
        /// Counts entries added to the daybatch file and caps them at DaybatchSize. It is reset to
        /// 0 only on failure, so a second WriteRecords call counts on from the first call's total.
        /// </summary>
        public int RecordsWritten { get; set; }
        #endregion Properties

        #region Constructors
        public DaybatchWriter(IDaybatchCreator daybatch, SortRecordComparer comparer)
        {
            _daybatch = daybatch;
            Comparer = comparer;
            RecordsWritten = 0;
            Sorter = new ExternalSort<SortRecord>(Comparer, string.Empty);
            // Subscribing here routes every record the sorter emits to the daybatch file handler.
            Sorter.RecordSorted += Sorter_RecordSorted;
        }
        #endregion Constructors

        #region Methods
        public void AddRecord(SortRecord record)
        {
            Sorter.AddRecord(record);
        }

        public int RecordCount
        {
            get
            {
                return Sorter.TotalRecords;
            }
        }

        public void WriteRecords()
        {
            try
            {
                // The handler's adds and case info updates fall between StartTransaction and
                // CommitTransaction, so they are committed or rolled back together.
                _daybatch.DaybatchFile.StartTransaction();
                Sorter.Sort();
                _daybatch.DaybatchFile.CommitTransaction();
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                // Any failure is traced and the transaction rolled back. RecordsWritten is then
                // zeroed to match, and the original exception is rethrown with its stack intact.
                _daybatch.DaybatchFile.RollbackTransaction();
                RecordsWritten = 0;
                throw;
            }
        }

        private void Sorter_RecordSorted(object sender, RecordSortedEventArgs<SortRecord> e)
        {
            // Records arrive in sort order, so the first DaybatchSize of them are kept. With
            // DaybatchSize 500, for example, the 501st and later are not written and are flagged
            // with DaybatchFilterResult.DayBatchSize instead.
            if (RecordsWritten < _daybatch.Specification.DaybatchParameters.DaybatchSize)
            {
                // SortIndex takes the sorter's ProgressNumber, and both dial counters start at
                // zero. DetermineFutureStatus may then replace the FutureStatusCode and times
                // copied here.
                var entry = new DaybatchFileEntry
                {
                    PrimaryKey = e.SortedRecord.PrimaryKeyValue,
                    TimeZoneCode = e.SortedRecord.TimeZoneCode,
                    StatusCode = e.SortedRecord.StatusCode,
                    StartTime = e.SortedRecord.SortStartTime,
                    EndTime = e.SortedRecord.SortEndTime,
                    FutureStatusCode = e.SortedRecord.FutureStatusCode,
                    QuotaIndex = e.SortedRecord.QuotumI,
                    SubPriority = e.SortedRecord.SubPriority,
                    SliceSetId = e.SortedRecord.TimeSliceSetId,
                    SliceInfo = e.SortedRecord.TimeSliceInfo,
                    InterviewerName = e.SortedRecord.InterviewerName,
                    GroupName = e.SortedRecord.GroupName,
                    SortIndex = e.ProgressNumber,
                    DialTime = e.SortedRecord.DialTime,
                    NrOfCalls = e.SortedRecord.NrOfCalls,
                    NrOfDials = 0,
                    NrOfBusyDials = 0
                };
                DetermineFutureStatus(e.SortedRecord, entry);
                _daybatch.DaybatchFile.AddDaybatchRecord(entry);
                RecordsWritten++;
            }
            else
            {
                _daybatch.DaybatchFile.UpdateCaseInfoRecord(e.SortedRecord.PrimaryKeyValue, DaybatchFilterResult.DayBatchSize);
            }
        }

        /// <summary>
        /// Maps the appointment type to a future status and may reshape the StartTime–EndTime
        /// window. An appointment type with no case here keeps the FutureStatusCode and times
        /// copied from the sort record.
        /// </summary>
        private void DetermineFutureStatus(SortRecord record, DaybatchFileEntry entry)
        {
            switch (record.AppointmentType)
            {
                // No appointment maps to Default, which the clipping below then fits into the
                // zone's calling hours.
                case AppointmentType.NoAppoint: // No Appointment defined
                    entry.FutureStatusCode = EntryStatusCode.Default;
                    break;
                // A fixed date and time becomes HardAppoint and keeps the sort window, since the
                // clipping below skips appointment statuses.
                case AppointmentType.DateAndTime: // Both a date and time are defined
                    entry.FutureStatusCode = EntryStatusCode.HardAppoint;
                    break;
                case AppointmentType.WeekdayAndDaypart: // Weekday and daypart are defined
                    // When record.LastPossibility is set, a daypart appointment becomes
                    // MediumAppoint with a window rebuilt by CalculateIntervals. Otherwise it is
                    // SoftAppoint and keeps the sort window.
                    if (record.LastPossibility)
                    {
                        entry.FutureStatusCode = EntryStatusCode.MediumAppoint;
                        DateTime intervalStart = entry.StartTime;
                        DateTime intervalEnd = entry.EndTime;
                        CalculateIntervals(record, ref intervalStart, ref intervalEnd);
                        entry.StartTime = intervalStart;
                        entry.EndTime = intervalEnd;
                    }
                    else
                    {
                        entry.FutureStatusCode = EntryStatusCode.SoftAppoint;
                    }
                    break;
                case AppointmentType.OnlyWeekday: // Only weekday is defined, hence all hours
                    if (record.LastPossibility)
                    {
                        entry.FutureStatusCode = EntryStatusCode.MediumAppoint;
                    }
                    else
                    {
                        entry.FutureStatusCode = EntryStatusCode.SoftAppoint;
                    }
                    // Weekday-only appointments always get the zone's full first-to-last call
                    // window, whatever their status.
                    entry.StartTime = _daybatch.GetFirstCallTime(record.TimeZoneCode);
                    entry.EndTime = _daybatch.GetLastCallTime(record.TimeZoneCode);
                    break;
                case AppointmentType.PeriodAndDaypart: // Period and daypart are defined
                    if (record.LastPossibility)
                    {
                        entry.FutureStatusCode = EntryStatusCode.MediumAppoint;
                        DateTime intervalStart = entry.StartTime;
                        DateTime intervalEnd = entry.EndTime;
                        CalculateIntervals(record, ref intervalStart, ref intervalEnd);
                        entry.StartTime = intervalStart;
                        entry.EndTime = intervalEnd;
                    }
                    else
                    {
                        entry.FutureStatusCode = EntryStatusCode.SoftAppoint;
                    }
                    break;
                // Period-only appointments are treated like weekday-only ones, including the full
                // call window.
                case AppointmentType.OnlyPeriod: // Only period is defined, hence all hours
                    if (record.LastPossibility)
                    {
                        entry.FutureStatusCode = EntryStatusCode.MediumAppoint;
                    }
                    else
                    {
                        entry.FutureStatusCode = EntryStatusCode.SoftAppoint;
                    }
                    entry.StartTime = _daybatch.GetFirstCallTime(record.TimeZoneCode);
                    entry.EndTime = _daybatch.GetLastCallTime(record.TimeZoneCode);
                    break;
                case AppointmentType.OnlyDaypart: // Only daypart is defined for any weekday and date
                    if (record.LastPossibility)
                    {
                        entry.FutureStatusCode = EntryStatusCode.MediumAppoint;
                        DateTime intervalStart = entry.StartTime;
                        DateTime intervalEnd = entry.EndTime;
                        CalculateIntervals(record, ref intervalStart, ref intervalEnd);
                        entry.StartTime = intervalStart;
                        entry.EndTime = intervalEnd;
                    }
                    else
                    {
                        entry.FutureStatusCode = EntryStatusCode.SoftAppoint;
                    }
                    break;
            }

            // Only non-appointment statuses such as Default are clipped to the zone's calling
            // hours, the end first and then the start. A window that collapses is stretched to
            // five minutes past its start. With first call 09:00 and last 21:00, 08:00–23:00
            // becomes 09:00–21:00, while 22:00–23:00 has its end cut to 21:00, no longer after the
            // start, and becomes 22:00–22:05.
            if (entry.FutureStatusCode != EntryStatusCode.HardAppoint
                && entry.FutureStatusCode != EntryStatusCode.MediumAppoint
                && entry.FutureStatusCode != EntryStatusCode.SoftAppoint)
            {
                if (entry.EndTime > _daybatch.GetLastCallTime(record.TimeZoneCode))
                {
                    entry.EndTime = _daybatch.GetLastCallTime(record.TimeZoneCode);
                    if (entry.EndTime <= entry.StartTime)
                    {
                        entry.EndTime = entry.StartTime.AddMinutes(5);
                    }
                }
            }
            if (entry.FutureStatusCode != EntryStatusCode.HardAppoint
                && entry.FutureStatusCode != EntryStatusCode.MediumAppoint
                && entry.FutureStatusCode != EntryStatusCode.SoftAppoint)
            {
                // Raising the start can also pass the end: 07:00–08:00 with first call 09:00
                // becomes 09:00–09:05.
                if (entry.StartTime < _daybatch.GetFirstCallTime(record.TimeZoneCode))
                {
                    entry.StartTime = _daybatch.GetFirstCallTime(record.TimeZoneCode);
                    if (entry.EndTime <= entry.StartTime)
                    {
                        entry.EndTime = entry.StartTime.AddMinutes(5);
                    }
                }
            }
        }

        /// <summary>
        /// The incoming ref values are discarded and rebuilt from the record's sort window,
        /// measured against the daybatch's first and last DB times rather than the zone's call
        /// times.
        /// </summary>
        private void CalculateIntervals(SortRecord record, ref DateTime startInterval, ref DateTime endInterval)
        {
            // Default values that may be adjusted further down
            startInterval = record.SortStartTime;
            endInterval = record.SortEndTime;

            // A window ending at or before the first DB time moves to a 59-minute slot from that
            // time, and one starting at or after the last DB time moves to a 60-minute slot from
            // it. With first 09:00 and last 21:00, 07:00–08:30 becomes 09:00–09:59 and 21:30–22:30
            // becomes 21:00–22:00.
            if (record.SortEndTime <= _daybatch.GetFirstTimeForDb())
            {
                startInterval =  _daybatch.GetFirstTimeForDb();
                endInterval = _daybatch.GetFirstTimeForDb().AddMinutes(59);
            }
            else
            {
                if (record.SortStartTime >= _daybatch.GetLastTimeForDb())
                {
                    startInterval = _daybatch.GetLastTimeForDb();
                    endInterval = _daybatch.GetLastTimeForDb().AddMinutes(60);
                }
                else
                {
                    // Otherwise only the start is adjusted, through DateTool.Max with the first DB
                    // time. The end stays at the sort end, even past the last DB time.
                    startInterval = DateTool.Max(record.SortStartTime, _daybatch.GetFirstTimeForDb());
                }
            }
        }
        #endregion Methods
    }
}
