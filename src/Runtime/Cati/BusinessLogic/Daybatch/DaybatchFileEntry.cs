/*
 * Holds one daybatch record for an instrument case and fills it from a DataRow whose column values
 * may arrive typed or as strings. A new instance starts from the constructor defaults. Init then
 * overwrites only the properties whose column names it recognises, so a partial row leaves the
 * rest as they were. Clone gives an independent copy, because every property is a value type or an
 * immutable string. GetTimeDifference uses a TimeZoneHelper to turn TimeZoneCode into a minute
 * offset from the CATI service's time zone, and CallInfoInSyncWithCallMana reports whether
 * PreviousCallInfo is still unset.
 */
using System;
using System.Data;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using CatiConstants = PritaNor.Blaise.Constants.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// Every backing field is a Guid, string, enum, DateTime, int or bool, so the whole record
    /// serializes field by field.
    /// </summary>
    [Serializable]
    public class DaybatchFileEntry
    {
        /// <summary>
        /// The properties not set here keep their type defaults. PrimaryKey, TimeZoneCode, IssuedTo
        /// and PreviousCallInfo stay null, the counters and indexes stay zero, StartTime, EndTime
        /// and Modified stay at default(DateTime), and FutureStatusCode stays at the enum's zero
        /// value.
        /// </summary>
        public DaybatchFileEntry()
        {
            SliceInfo = string.Empty;
            DialTime = CatiConstants.MinDbDate;
            IssuedAt = CatiConstants.MinDbDate;
            GroupName = string.Empty;
            InterviewerName = string.Empty;
            GroupExpired = false;
            InterviewerExpired = false;
            // A fresh entry stays NotActive until Init or a caller gives it another status.
            StatusCode = EntryStatusCode.NotActive;
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, but the fields hold only value types and
        /// immutable strings, so changing the clone never affects the original. This matters
        /// because DaybatchTableCache.GetEntries hands out the cached instances themselves.
        /// </summary>
        public DaybatchFileEntry Clone() 
        {
            return (DaybatchFileEntry)MemberwiseClone();
        }

        /// <summary>
        /// Walks the row's columns in table order and copies each recognised column into its
        /// property. Names match exactly and case-sensitively, and unrecognised columns are
        /// skipped. Most fields follow one rule: a value already of the target type is taken as is,
        /// and a string is parsed, keeping the current value if parsing fails. Anything else, such
        /// as DBNull.Value, resets the property to null, zero, false, Guid.Empty or
        /// DateTime.MinValue.
        /// </summary>
        public void Init(DataRow dataRow)
        {
            DataColumnCollection columns = dataRow.Table.Columns;
            // ItemArray is built in the same order as Table.Columns, so the running index r pairs
            // each column with its own value.
            Object[] item = dataRow.ItemArray;
            int r = 0;

            foreach (DataColumn column in columns)
            {
                // r is advanced before the switch, so a column with no matching case still
                // consumes its value and later columns stay aligned.
                Object o = item[r++];
                switch (column.ColumnName)
                {
                    // A Guid held as text is parsed with Guid.TryParse, and a malformed string
                    // leaves the existing InstrumentId untouched rather than clearing it.
                    case "InstrumentId":
                        if (o is Guid)
                        {
                            InstrumentId = (Guid)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                Guid guid;
                                if (Guid.TryParse((string)o, out guid))
                                {
                                    InstrumentId = guid;
                                }
                            }
                            else
                            {
                                // DBNull or any other value that is neither a Guid nor a string
                                // yields Guid.Empty.
                                InstrumentId = Guid.Empty;
                            }
                        }
                        break;

                    // The source column is PrimaryKeyValue while the property is PrimaryKey, and a
                    // DBNull key becomes null, which DaybatchTableCache.Upsert cannot use as a
                    // dictionary key.
                    case "PrimaryKeyValue":
                        if (o is string)
                        {
                            PrimaryKey = (string)o;
                        }
                        else
                        {
                            PrimaryKey = null;
                        }
                        break;

                    case "StatusCode":
                        // Typed status values pass through Convert.ToInt16 before the enum cast,
                        // so an int or long outside the Int16 range, for example 70000, makes Init
                        // throw OverflowException.
                        if (o is EntryStatusCode || o is int || o is Int32 || o is Int64)
                        {
                            StatusCode = (EntryStatusCode)Convert.ToInt16(o);
                        }
                        else
                        {
                            // Any other value, including DBNull and a numeric string such as "3",
                            // is not parsed and gives BeingTreated.
                            StatusCode = EntryStatusCode.BeingTreated;
                        }
                        break;

                    // DateTime.TryParse reads the text with the current culture's formats, so the
                    // same string can parse differently or fail under other culture settings. A
                    // failure keeps the previous StartTime.
                    case "StartTime":
                        if (o is DateTime)
                        {
                            StartTime = (DateTime)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                DateTime timestamp;
                                if (DateTime.TryParse((string)o, out timestamp))
                                {
                                    StartTime = timestamp;
                                }
                            }
                            else
                            {
                                // A database null sets the start to DateTime.MinValue.
                                StartTime = DateTime.MinValue;
                            }
                        }
                        break;

                    // EndTime is converted by the same rules as StartTime but independently, so
                    // the two are not compared here.
                    case "EndTime":
                        if (o is DateTime)
                        {
                            EndTime = (DateTime)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                DateTime timestamp;
                                if (DateTime.TryParse((string)o, out timestamp))
                                {
                                    EndTime = timestamp;
                                }
                            }
                            else
                            {
                                EndTime = DateTime.MinValue;
                            }
                        }
                        break;

                    // Handled like StatusCode: typed values go through Convert.ToInt16, and
                    // anything else, DBNull or strings included, gives BeingTreated.
                    case "FutureStatusCode":
                        if (o is EntryStatusCode || o is int || o is Int32 || o is Int64)
                        {
                            FutureStatusCode = (EntryStatusCode)Convert.ToInt16(o);
                        }
                        else
                        {
                            FutureStatusCode = EntryStatusCode.BeingTreated;
                        }
                        break;

                    // Only a boxed int is taken directly. A long value is not a string either, so
                    // it falls through to the else branch and resets NrOfCalls to 0, unlike the
                    // columns further down that accept Int64.
                    case "NrOfCalls":
                        if (o is int)
                        {
                            NrOfCalls = (int)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                int nrOfCalls;
                                // For example "12" gives 12, while "12.0" or "abc" fails TryParse
                                // and keeps the current count.
                                if (int.TryParse((string)o, out nrOfCalls))
                                {
                                    NrOfCalls = nrOfCalls;
                                }
                            }
                            else
                            {
                                NrOfCalls = 0;
                            }
                        }
                        break;

                    // Read with the same int-only rule as NrOfCalls.
                    case "NrOfDials":
                        if (o is int)
                        {
                            NrOfDials = (int)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                int nrOfDials;
                                if (int.TryParse((string)o, out nrOfDials))
                                {
                                    NrOfDials = nrOfDials;
                                }
                            }
                            else
                            {
                                NrOfDials = 0;
                            }
                        }
                        break;

                    // A row value, DBNull included, overrides the CatiConstants.MinDbDate default
                    // set by the constructor. DBNull becomes DateTime.MinValue.
                    case "DialTime":
                        if (o is DateTime)
                        {
                            DialTime = (DateTime)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                DateTime timestamp;
                                if (DateTime.TryParse((string)o, out timestamp))
                                {
                                    DialTime = timestamp;
                                }
                            }
                            else
                            {
                                DialTime = DateTime.MinValue;
                            }
                        }
                        break;

                    // Int32 and Int64 values go through Convert.ToInt32, which throws
                    // OverflowException for a long outside the int range, for example 3000000000.
                    case "NrOfBusyDials":
                        if (o is Int32 || o is int || o is Int64)
                        {
                            NrOfBusyDials = Convert.ToInt32(o);
                        }
                        else
                        {
                            if (o is string)
                            {
                                int nrOfBusyDials;
                                if (int.TryParse((string)o, out nrOfBusyDials))
                                {
                                    NrOfBusyDials = nrOfBusyDials;
                                }
                            }
                            else
                            {
                                NrOfBusyDials = 0;
                            }
                        }
                        break;

                    // After Init the name can be null even though a new instance starts with an
                    // empty string, so callers reading GroupName see either.
                    case "GroupName":
                        if (o is string)
                        {
                            GroupName = (string)o;
                        }
                        else
                        {
                            GroupName = null;
                        }
                        break;

                    // Boolean.TryParse accepts only "True" or "False" in any letter case, with
                    // surrounding white space. Text such as "1" or "yes" fails and leaves
                    // GroupExpired unchanged.
                    case "GroupExpired":
                        if (o is Boolean)
                        {
                            GroupExpired = (Boolean)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                bool bGroupExpired;
                                if (Boolean.TryParse((string)o, out bGroupExpired))
                                {
                                    GroupExpired = bGroupExpired;
                                }
                            }
                            else
                            {
                                GroupExpired = false;
                            }
                        }
                        break;

                    // The column is named Interviewer and fills InterviewerName. As with
                    // GroupName, a non-string value sets it to null, replacing the empty-string
                    // default.
                    case "Interviewer":
                        if (o is String)
                        {
                            InterviewerName = (String)o;
                        }
                        else
                        {
                            InterviewerName = null;
                        }
                        break;

                    // Same bool rules as GroupExpired: typed bools are taken, "true"/"false" text
                    // is parsed, and DBNull gives false.
                    case "InterviewerExpired":
                        if (o is Boolean)
                        {
                            InterviewerExpired = (Boolean)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                bool bIntExpired;
                                if (Boolean.TryParse((string)o, out bIntExpired))
                                {
                                    InterviewerExpired = bIntExpired;
                                }
                            }
                            else
                            {
                                InterviewerExpired = false;
                            }
                        }
                        break;

                    // Integer rules as for NrOfBusyDials; DBNull gives 0.
                    case "QuotaIndex":
                        if (o is Int32 || o is int || o is Int64)
                        {
                            QuotaIndex = Convert.ToInt32(o);
                        }
                        else
                        {
                            if (o is string)
                            {
                                int quotaIndex;
                                if (int.TryParse((string)o, out quotaIndex))
                                {
                                    QuotaIndex = quotaIndex;
                                }
                            }
                            else
                            {
                                QuotaIndex = 0;
                            }
                        }
                        break;

                    // The column is TimeZone and fills TimeZoneCode, the key that
                    // GetTimeDifference later passes to TimeZoneHelper.GetTimeZone.
                    case "TimeZone":
                        if (o is string)
                        {
                            TimeZoneCode = (string)o;
                        }
                        else
                        {
                            TimeZoneCode = null;
                        }
                        break;

                    // Integer rules as for NrOfBusyDials, with long values narrowed by
                    // Convert.ToInt32.
                    case "SliceSetId":
                        if (o is Int32 || o is int || o is Int64)
                        {
                            SliceSetId = Convert.ToInt32(o);
                        }
                        else
                        {
                            if (o is string)
                            {
                                int sliceSetId;
                                if (int.TryParse((string)o, out sliceSetId))
                                {
                                    SliceSetId = sliceSetId;
                                }
                            }
                            else
                            {
                                SliceSetId = 0;
                            }
                        }
                        break;

                    // DBNull gives null here, replacing the constructor's empty SliceInfo.
                    case "SliceInfo":
                        if (o is String)
                        {
                            SliceInfo = (String)o;
                        }
                        else
                        {
                            SliceInfo = null;
                        }
                        break;

                    // Integer rules as for NrOfBusyDials; DBNull gives 0.
                    case "SubPriority":
                        if (o is Int32 || o is int || o is Int64)
                        {
                            SubPriority = Convert.ToInt32(o);
                        }
                        else
                        {
                            if (o is string)
                            {
                                int subPriority;
                                if (int.TryParse((string)o, out subPriority))
                                {
                                    SubPriority = subPriority;
                                }
                            }
                            else
                            {
                                SubPriority = 0;
                            }
                        }
                        break;

                    // Integer rules as for NrOfBusyDials. The writer fills this from the sorter's
                    // ProgressNumber, so reloaded rows keep their sort position.
                    case "SortIndex":
                        if (o is Int32 || o is int || o is Int64)
                        {
                            SortIndex = Convert.ToInt32(o);
                        }
                        else
                        {
                            if (o is string)
                            {
                                int sortIndex;
                                if (int.TryParse((string)o, out sortIndex))
                                {
                                    SortIndex = sortIndex;
                                }
                            }
                            else
                            {
                                SortIndex = 0;
                            }
                        }
                        break;

                    // Parsed like the other DateTime columns, overriding the constructor's
                    // CatiConstants.MinDbDate default.
                    case "IssuedAt":
                        if (o is DateTime)
                        {
                            IssuedAt = (DateTime)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                DateTime timestamp;
                                if (DateTime.TryParse((string)o, out timestamp))
                                {
                                    IssuedAt = timestamp;
                                }
                            }
                            else
                            {
                                IssuedAt = DateTime.MinValue;
                            }
                        }
                        break;

                    // Modified is filled only by this case, since the constructor gives it no
                    // value.
                    case "Modified":
                        if (o is DateTime)
                        {
                            Modified = (DateTime)o;
                        }
                        else
                        {
                            if (o is string)
                            {
                                DateTime timestamp;
                                if (DateTime.TryParse((string)o, out timestamp))
                                {
                                    Modified = timestamp;
                                }
                            }
                            else
                            {
                                Modified = DateTime.MinValue;
                            }
                        }
                        break;

                    // This is the last case. PreviousCallInfo has no column case, so Init never
                    // changes it.
                    case "IssuedTo":
                        if (o is String)
                        {
                            IssuedTo = (String)o;
                        }
                        else
                        {
                            IssuedTo = null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// InstrumentId gets no constructor value, so it stays Guid.Empty until Init or a caller
        /// sets it.
        /// </summary>
        public Guid InstrumentId { get; set; }

        /// <summary>
        /// The keyfield(s) imput when register pertains to this record.
        /// </summary>
        public string PrimaryKey { get; set; }

        /// <summary>
        /// Indicates the status of the record. See EntryStatusCode for available values.
        /// </summary>
        public EntryStatusCode StatusCode { get; set; }

        /// <summary>
        /// Start of field period, during which this record is allowed to be called.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// End of field period, after which this record is no longer allowed to be called.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Indicates to what status this record is going to be set if it becomes available for treatment.
        /// </summary>
        public EntryStatusCode FutureStatusCode { get; set; }

        /// <summary>
        /// Number of times this record has been called.
        /// </summary>
        public int NrOfCalls { get; set; }

        /// <summary>
        /// Nr of Actual Dialing.
        /// </summary>
        public int NrOfDials { get; set; }

        /// <summary>
        /// Time last call was started.
        /// </summary>
        public DateTime DialTime { get; set; }

        /// <summary>
        ///  Nr of verified call attempts. 
        ///  Attempt are only counted when a busy tone is heard.
        /// </summary>
        public int NrOfBusyDials { get; set; }

        /// <summary>
        /// The name of the interview group that is the designated interview group for this record.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Indicates if this record is in the designated period and thus not available for treatment.
        /// </summary>
        public Boolean GroupExpired { get; set; }

        /// <summary>
        /// The name of the interviewer this record is configured for.
        /// The name of the interviewer this record was treated by, after it ended.
        /// </summary>
        public string InterviewerName { get; set; }

        /// <summary>
        /// Indicates if this record is in the designated period for the interviewer it is configured for
        /// and thus not available for treatment.
        /// </summary>
        public Boolean InterviewerExpired { get; set; }

        /// <summary>
        /// The zero based index of the quotum this record belongs to, -1 indicates this record does not belong to a quotum.
        /// </summary>
        public int QuotaIndex { get; set; }

        /// <summary>
        /// A sub priority that can be calculated by the response model, used for priority calculations.
        /// </summary>
        public int SubPriority { get; set; }

        /// <summary>
        /// The name of timezone this record pertains to.
        /// </summary>
        public string TimeZoneCode { get; set; }

        /// <summary>
        /// The id of the select time slice set that pertains to the calculated field period.
        /// </summary>
        public int SliceSetId { get; set; }

        /// <summary>
        /// A String representation of the start and end time of the time slice the field period is created from.
        /// </summary>
        public string SliceInfo { get; set; }

        /// <summary>
        /// A variable that can be used for sorting.
        /// </summary>
        public int SortIndex { get; set; }

        /// <summary>
        /// The time given by the manager to treat this case.
        /// </summary>
        public DateTime IssuedAt { get; set; }

        /// <summary>
        /// The name of the interviewer this case has been issued to.
        /// </summary>
        public string IssuedTo { get; set; }

        /// <summary>
        /// The PreviousCallInfo identifier for the last known call status, if any.
        /// Only used when the daybatch has been made outdated by a non instrument event.
        /// Should be emptied when the instrument is finished.
        /// </summary>
        public string PreviousCallInfo { get; set; }

        /// <summary>
        /// Set only by Init from the Modified column; otherwise it stays at default(DateTime).
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// Returns true when PreviousCallInfo is null or empty. A freshly constructed entry, or one
        /// filled only by Init, therefore reports true.
        /// </summary>
        public bool CallInfoInSyncWithCallMana()
        {
            return string.IsNullOrEmpty(PreviousCallInfo);
        }

        /// <summary>
        /// Returns the different in minutes of UTC time of the cati service and UTC time of the timezone the record is in
        /// </summary>
        public int GetTimeDifference(TimeZoneHelper helper, DateTime date)
        {
            TimeZoneInfo catiServiceTime = helper.GetCatiServiceTimeZone();
            TimeZoneInfo recordTime = helper.GetTimeZone(TimeZoneCode);
            // Calculate difference in timezones
            DateTimeOffset dt = new DateTimeOffset(date);
            // new DateTimeOffset(date) treats a Local or Unspecified date as local machine time
            // and a Utc date as offset zero, so the instant compared depends on date.Kind.
            TimeSpan catiServiceOffSet = catiServiceTime.GetUtcOffset(dt);
            TimeSpan recordOffSet = recordTime.GetUtcOffset(dt);
            // Both offsets are taken at the same instant, so daylight saving is applied per zone
            // for that moment. For example, a service at UTC+01:00 and a record at UTC-05:00 give
            // -300 - 60 = -360 minutes.
            return (int)(recordOffSet - catiServiceOffSet).TotalMinutes;
        }
    }
}
