/*
 * Turns a daybatch summary, made of daybatch counts by priority and status, call counts per call
 * result for completed and non-completed cases, key performance indicators, active interviewers,
 * active primary keys and field values, into three data-contract shapes, and rebuilds part of it
 * from the contract form. Convert emits integer tables without a field-values section.
 * Convert201603 and Convert201606 emit every non-null section as rows of string cells tagged with
 * a type name, and append a summed Total row to each integer table. Each top-level converter sizes
 * its output from CountRequiredArrayLength and then fills the slots in its own fixed order, so its
 * null checks and that count must name the same sections. The reverse path, Convert(Guid, ...),
 * finds sections by name and rebuilds dictionaries through Enum.Parse, ConvertToIntArray and
 * ConvertToStringArray. The methods are static and share no state; an instance only carries the
 * sections and their header arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// Holds one summary as a set of independent sections, each a dictionary keyed by an enum or a
    /// string, plus header arrays that label their columns. A section left null is skipped by every
    /// converter and is not counted by CountRequiredArrayLength, so null means absent rather than
    /// empty.
    /// </summary>
    public class SummaryInfo
    {
        #region Constants

        /// <summary>
        /// These tags are written into the Type of each row that Convert201603 and Convert201606
        /// produce. ConvertToIntArray and ConvertToStringArray compare them ignoring case, so they
        /// must stay in step with those readers.
        /// </summary>
        public const string IntegerTypeName = "Int32";
        public const string StringTypeName = "String";
        public const string DateTypeName = "DateTime";

        #endregion

        #region Properties

        // Daybatch
        public Dictionary<ManagementDaybatchPriority, int[]> DaybatchInfoByPriority { get; set; }
        /// <summary>
        /// Both daybatch dictionaries map a key to one count per entry of DaybatchInfoHeaders,
        /// which they share. Convert201603 and Convert201606 add a Total row that sums these arrays
        /// column by column, so every array should be at least as long as the first one enumerated.
        /// </summary>
        public Dictionary<ManagementDaybatchStatus, int[]> DaybatchInfoByStatus { get; set; }
        
        // Interview - spread per CallResult
        public Dictionary<CallResult, int[]> SummaryMatrixNrOfCallsPerCallResultForCompletedCases { get; set; }
        /// <summary>
        /// Both call-result matrices use SummaryMatrixNrOfCallsPerCallResultHeaders as their
        /// columns. On the reverse path each row name must parse back to a CallResult member,
        /// because ConvertSummaryMatrixNrOfCallsPerCallResult uses Enum.Parse.
        /// </summary>
        public Dictionary<CallResult, int[]> SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases { get; set; }

        // Key performance indicators
        public KeyPerformanceIndicators KeyPerformanceIndicators { get; set; }
        /// <summary>
        /// In Convert only the keys survive, as rows with a single zero slot. In Convert201603 and
        /// Convert201606 each key becomes a one-cell String row that holds its value, labelled by
        /// ActiveInterviewerHeaders.
        /// </summary>
        public Dictionary<string, string> ActiveInterviewers { get; set; }
        /// <summary>
        /// Active primary keys are handled the same way as ActiveInterviewers, but with
        /// ActivePrimaryKeyHeaders as the column labels.
        /// </summary>
        public Dictionary<string, string> ActivePrimaryKeys { get; set; }

        // Field values
        public Dictionary<string, string[]> FieldValues { get; set; }

        #region Headers

        // Interviewer
        public string[] ActiveInterviewerHeaders { get; set; }

        // Primary keys
        public string[] ActivePrimaryKeyHeaders { get; set; }

        // Appointment
        public string[] AppointmentHeaders { get; set; }

        // Daybatch
        public string[] DaybatchInfoHeaders { get; set; }

        // Matrix
        public string[] SummaryMatrixNrOfCallsPerCallResultHeaders { get; set; }

        /// <summary>
        /// These are the column labels for FieldValues. Each key there becomes a String row whose
        /// cells are its string array, and no Total row is added, because the values are not
        /// summed.
        /// </summary>
        public string[] FieldValueNames { get; set; }

        #endregion
        #endregion

        /// <summary>
        /// Counts the sections that are not null, one per section. The Convert methods size their
        /// output array from this count and fill one slot per non-null section they emit. For
        /// example, with only KeyPerformanceIndicators and ActiveInterviewers set, the count is 2.
        /// </summary>
        public static int CountRequiredArrayLength(SummaryInfo summaryInfo)
        {
            // Adding a section property means adding a term here and a matching null-checked block
            // to each top-level converter. Otherwise the output array is too short and the index
            // overflows, or it ends with null slots.
            return 0
                   + (summaryInfo.DaybatchInfoByPriority == null ? 0 : 1)
                   + (summaryInfo.DaybatchInfoByStatus == null ? 0 : 1)
                   + (summaryInfo.KeyPerformanceIndicators == null ? 0 : 1)
                   + (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases == null ? 0 : 1)
                   + (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases == null ? 0 : 1)
                   + (summaryInfo.ActiveInterviewers == null ? 0 : 1)
                   + (summaryInfo.ActivePrimaryKeys == null ? 0 : 1)
                   + (summaryInfo.FieldValues == null ? 0 : 1);
        }

        /// <summary>
        /// Gives the row label used for call-result tables. Five members get readable text; for
        /// example, NoAnswer becomes "No answer". Any other member falls through to its enum name.
        /// </summary>
        public static string GetCallResultDescription(CallResult callResult)
        {
            switch (callResult)
            {
                case CallResult.Questionnaire:
                    return "Response";
                case CallResult.NoCall:
                    return "No call";
                case CallResult.NonRespons:
                    return "Non response";
                case CallResult.NoAnswer:
                    return "No answer";
                case CallResult.AnswerService:
                    return "Answer service";
            }
            // This fallback keeps unlisted or newly added CallResult members labelled by their
            // exact enum name rather than failing.
            return callResult.ToString();
        }

        /// <summary>
        /// Maps three status members to spaced text, for example BeingTreated to "Being treated".
        /// Other members keep their enum name. The spaced labels are not valid enum names, so
        /// Enum.Parse cannot turn them back into values.
        /// </summary>
        public static string GetManagementDaybatchStatusDescription(ManagementDaybatchStatus managementDaybatchStatus)
        {
            switch (managementDaybatchStatus)
            {
                case ManagementDaybatchStatus.BeingTreated:
                    return "Being treated";
                case ManagementDaybatchStatus.NoNeedToday:
                    return "No need today";
                case ManagementDaybatchStatus.NotActive:
                    return "Not active";
            }
            return managementDaybatchStatus.ToString();
        }

        /// <summary>
        /// Returns the member name unchanged, so priority row labels stay exact enum names.
        /// ConvertDaybatchInfoByPriority can parse these names back with Enum.Parse.
        /// </summary>
        public static string GetManagementDaybatchPriorityDescription(ManagementDaybatchPriority managementDaybatchPriority)
        {
            return managementDaybatchPriority.ToString();
        }

        /// <summary>
        /// Builds the integer-only contract form. The sections go in this order: priority, status,
        /// completed-case calls, non-completed-case calls, KPIs, active interviewers, active
        /// primary keys. FieldValues is never emitted here.
        /// </summary>
        public static SummaryInfoCollectionDictionary Convert(SummaryInfo summaryInfo)
        {
            var retVal = new SummaryInfoCollectionDictionary();
            // The array length leaves out FieldValues because this format has no slot for it. For
            // example, with priority, KPIs and FieldValues set, the count is 3 and the array gets
            // 2 slots, which the priority and KPI blocks fill exactly.
            retVal.SummaryInfo = new NamedSummaryInfoCollection[
                CountRequiredArrayLength(summaryInfo) - (summaryInfo.FieldValues == null ? 0 : 1)
                ];

            // Each non-null section takes the next slot, so slot positions move depending on which
            // sections are present, and a consumer cannot rely on fixed indexes.
            var arrayPosition = 0;
            if (summaryInfo.DaybatchInfoByPriority != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Daybatch Info by Priority", summaryInfo.DaybatchInfoHeaders, summaryInfo.DaybatchInfoByPriority);
            }

            if (summaryInfo.DaybatchInfoByStatus != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Daybatch Info by Status", summaryInfo.DaybatchInfoHeaders, summaryInfo.DaybatchInfoByStatus);
            }

            if (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Number of calls per CallResult (for completed cases)", summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders, summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases);
            }

            if (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Number of calls per CallResult (for non completed cases)", summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders, summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases);
            }

            if (summaryInfo.KeyPerformanceIndicators != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Key Performance Indicators", summaryInfo.KeyPerformanceIndicators);
            }

            if (summaryInfo.ActiveInterviewers != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Active Interviewers", summaryInfo.ActiveInterviewerHeaders, summaryInfo.ActiveInterviewers);
            }

            if (summaryInfo.ActivePrimaryKeys != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert("Active Primary Keys", summaryInfo.ActivePrimaryKeyHeaders, summaryInfo.ActivePrimaryKeys);
            }

            return retVal;
        }

        #region static conversions 2017-05

        /// <summary>
        /// Builds one named table from appointment-type counts. Row names are plain enum names via
        /// ToString, because no description helper exists for SchedulerAppType.
        /// </summary>
        public static NamedSummaryInfoCollection Convert(string name, string[] headers, Dictionary<SchedulerAppType, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection();
            retVal.Name = name;
            var collection = new SummaryInfoCollection();
            collection.ColumnHeaders = headers;
            // There is one row per key, in the dictionary's enumeration order, and no Total row is
            // added in this format.
            collection.Values = new DataContract.Cati.SummaryInfo[dictionary.Count];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new DataContract.Cati.SummaryInfo();
                summaryInfo.Name = key.ToString();
                // Each count array is copied element by element into a new array, so changing the
                // source dictionary afterwards does not alter the contract object.
                summaryInfo.Values = new int[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = dictionary[key][i];
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// This has the same layout as the appointment overload, but row names come from
        /// GetManagementDaybatchPriorityDescription, which keeps them as enum names.
        /// </summary>
        public static NamedSummaryInfoCollection Convert(string name, string[] headers, Dictionary<ManagementDaybatchPriority, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection();
            retVal.Name = name;
            var collection = new SummaryInfoCollection();
            collection.ColumnHeaders = headers;
            collection.Values = new DataContract.Cati.SummaryInfo[dictionary.Count];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new DataContract.Cati.SummaryInfo();
                summaryInfo.Name = GetManagementDaybatchPriorityDescription(key);
                summaryInfo.Values = new int[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = dictionary[key][i];
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// Status rows are labelled through GetManagementDaybatchStatusDescription, so three of
        /// them carry spaced text instead of enum names.
        /// </summary>
        public static NamedSummaryInfoCollection Convert(string name, string[] headers, Dictionary<ManagementDaybatchStatus, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection();
            retVal.Name = name;
            var collection = new SummaryInfoCollection();
            collection.ColumnHeaders = headers;
            collection.Values = new DataContract.Cati.SummaryInfo[dictionary.Count];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new DataContract.Cati.SummaryInfo();
                summaryInfo.Name = GetManagementDaybatchStatusDescription(key);
                summaryInfo.Values = new int[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = dictionary[key][i];
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// Call-result rows are labelled through GetCallResultDescription; for example,
        /// Questionnaire is shown as "Response".
        /// </summary>
        public static NamedSummaryInfoCollection Convert(string name, string[] headers, Dictionary<CallResult, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection();
            retVal.Name = name;
            var collection = new SummaryInfoCollection();
            collection.ColumnHeaders = headers;
            collection.Values = new DataContract.Cati.SummaryInfo[dictionary.Count];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new DataContract.Cati.SummaryInfo();
                summaryInfo.Name = GetCallResultDescription(key);
                summaryInfo.Values = new int[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = dictionary[key][i];
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// Turns the KPIs into a one-row table whose columns are the KPI names and whose single row
        /// is named after SurveyName.
        /// </summary>
        public static NamedSummaryInfoCollection Convert(string name, KeyPerformanceIndicators keyPerformanceIndicators)
        {
            var retVal = new NamedSummaryInfoCollection();
            retVal.Name = name;
            var collection = new SummaryInfoCollection();
            // Headers and cells both come from enumerating the same Values.Keys collection with
            // nothing changing it in between, so each header lines up with its cell.
            collection.ColumnHeaders = keyPerformanceIndicators.Values.Keys.ToArray();
            collection.Values = new DataContract.Cati.SummaryInfo[1];

            var summaryInfo = new DataContract.Cati.SummaryInfo();
            summaryInfo.Name = keyPerformanceIndicators.SurveyName;
            summaryInfo.Values = new int[keyPerformanceIndicators.Values.Count];
            var valuePosition = 0;
            foreach (var key in keyPerformanceIndicators.Values.Keys)
            {
                // This format stores only ints, so a value that is not boxed as int is written as
                // -1. For example, {Calls: 12, Rate: 0.5} becomes [12, -1].
                if (keyPerformanceIndicators.Values[key] is int)
                {
                    summaryInfo.Values[valuePosition++] = (int)keyPerformanceIndicators.Values[key];
                }
                else
                {
                    summaryInfo.Values[valuePosition++] = -1;
                }
            }
            collection.Values[0] = summaryInfo;
            retVal.SummaryInfoCollection = collection;

            return retVal;
        }

        /// <summary>
        /// Builds a table whose rows are the dictionary keys. The string values are not carried:
        /// each row gets a one-slot int array left at its default of 0.
        /// </summary>
        public static NamedSummaryInfoCollection Convert(string name, string[] headers, Dictionary<string, string> dict)
        {
            var retVal = new NamedSummaryInfoCollection();
            // A null dictionary yields a named collection with neither Name nor
            // SummaryInfoCollection set. Convert never reaches this case, because it checks for
            // null first.
            if (dict != null)
            {
                retVal.Name = name;
                var collection = new SummaryInfoCollection();
                collection.ColumnHeaders = headers;
                collection.Values = new DataContract.Cati.SummaryInfo[dict.Count];

                var arrayPosition = 0;
                foreach (var key in dict.Keys)
                {
                    var summaryInfo = new DataContract.Cati.SummaryInfo();
                    summaryInfo.Name = key;
                    summaryInfo.Values = new int[1];
                    collection.Values[arrayPosition++] = summaryInfo;
                }
                retVal.SummaryInfoCollection = collection;
            }
            return retVal;
        }
        #endregion

        #region static conversions 2016-03
        /// <summary>
        /// Builds the annotated contract form with every non-null section, FieldValues included.
        /// The order is KPIs, status, priority, completed-case calls, non-completed-case calls,
        /// interviewers, primary keys, field values, which differs from Convert's order.
        /// </summary>
        public static SummaryInfoCollectionDictionary201603 Convert201603(SummaryInfo summaryInfo)
        {
            var retVal = new SummaryInfoCollectionDictionary201603();
            // The full count is used here because FieldValues has a slot in this format. Each of
            // the eight blocks below matches one term of the count, so the array fills exactly.
            retVal.SummaryInfo = new NamedSummaryInfoCollection201603[
                CountRequiredArrayLength(summaryInfo)
                ];

            var arrayPosition = 0;
            if (summaryInfo.KeyPerformanceIndicators != null)
            {
                // string.Format yields "css:kpi". The annotation is a fixed tag per section,
                // stored next to the display name.
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Key Performance Indicators", string.Format("css:{0}", "kpi"), summaryInfo.KeyPerformanceIndicators);
            }

            if (summaryInfo.DaybatchInfoByStatus != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Daybatch Info by Status", string.Format("css:{0}", "db-status"), summaryInfo.DaybatchInfoHeaders, summaryInfo.DaybatchInfoByStatus);
            }

            if (summaryInfo.DaybatchInfoByPriority != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Daybatch Info by Priority", string.Format("css:{0}", "db-priority"), summaryInfo.DaybatchInfoHeaders, summaryInfo.DaybatchInfoByPriority);
            }

            if (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Number of calls per CallResult (for completed cases)", string.Format("css:{0}", "non-compl-nr-of-calls"), summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders, summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases);
            }

            if (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Number of calls per CallResult (for non completed cases)", string.Format("css:{0}", "compl-nr-of-calls"), summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders, summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases);
            }

            if (summaryInfo.ActiveInterviewers != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Active Interviewers", string.Format("css:{0}", "act-interv"), summaryInfo.ActiveInterviewerHeaders, summaryInfo.ActiveInterviewers);
            }

            if (summaryInfo.ActivePrimaryKeys != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Active Primary Keys", string.Format("css:{0}", "act-prim-keys"), summaryInfo.ActivePrimaryKeyHeaders, summaryInfo.ActivePrimaryKeys);
            }


            // Field values go last, labelled by FieldValueNames. They are written as String rows
            // with no Total.
            if (summaryInfo.FieldValues != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201603("Field Values", string.Format("css:{0}", "fv"), summaryInfo.FieldValueNames, summaryInfo.FieldValues);
            }


            return retVal;
        }

        /// <summary>
        /// This is the appointment-type table in the annotated form. Each row is typed Int32, and
        /// its counts become string cells through CreateSummaryInfoValue.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, string[] headers, Dictionary<SchedulerAppType, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201603();
            collection.ColumnHeaders = headers;
            // One extra slot is reserved for the Total row that GetTotalRow fills after the loop.
            // For two keys the array holds three rows.
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = key.ToString();
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            // The total is computed over all value arrays, so with rows [1,2] and [3,4] it becomes
            // [4,6]. An empty dictionary still gets a Total row, with no cells.
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The priority table in the annotated form uses enum-name labels, Int32 typing and a
        /// trailing Total row.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, string[] headers, Dictionary<ManagementDaybatchPriority, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201603();
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = GetManagementDaybatchPriorityDescription(key);
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The field-values table carries string data, so rows are typed String, there is no extra
        /// slot and no Total row.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, string[] headers, Dictionary<string, string[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201603();
            collection.ColumnHeaders = headers;
            // The array is sized exactly to the key count because nothing is appended after the
            // loop.
            collection.Values = new SummaryInfo201603[dictionary.Count];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = key;
                summaryInfo.Type = StringTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// Sums each column across all rows to build the trailing "Total" row, which the 2016
        /// formats append to every integer table. The column count comes from the first row, so
        /// every row must be at least that long. If the list is empty, the total row has no values.
        /// </summary>
        public static SummaryInfo201603 GetTotalRow(List<int[]> lists)
        {
            // The row is built in the same shape as the data rows, typed Int32, so readers treat
            // it like any other integer row. Its Name and Annotation both read "Total".
            var retVal = new SummaryInfo201603();
            retVal.Name = "Total";
            retVal.Type = IntegerTypeName;
            retVal.Annotation = "Total";

            // An empty list yields a zero-length template, so the loop is skipped instead of
            // failing on a missing first row.
            var firstList = lists.FirstOrDefault() ?? new int[0];
            retVal.Values = new SummaryInfoValue[firstList.Length];
            for (var totalSummaryColumnOffset = 0; totalSummaryColumnOffset < firstList.Length; totalSummaryColumnOffset++)
            {
                var totalSummaryColumnCounter = 0;
                foreach (var list in lists)
                {
                    // Each row is read at the current column index. A row shorter than the first
                    // one throws IndexOutOfRangeException here, and extra columns beyond the first
                    // row's length are ignored.
                    totalSummaryColumnCounter += list[totalSummaryColumnOffset];
                }
                retVal.Values[totalSummaryColumnOffset] = CreateSummaryInfoValue(totalSummaryColumnCounter);
            }

            return retVal;
        }

        /// <summary>
        /// The status table in the annotated form uses spaced labels for three members, Int32
        /// typing and a trailing Total row.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, string[] headers, Dictionary<ManagementDaybatchStatus, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201603();
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = GetManagementDaybatchStatusDescription(key);
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The call-result table in the annotated form uses description labels, Int32 typing and a
        /// trailing Total row.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, string[] headers, Dictionary<CallResult, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201603();
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = GetCallResultDescription(key);
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The KPI row here is typed String, and every value, int or not, becomes its ToString
        /// text. So 0.5 is kept as text rather than replaced by -1 as in Convert.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, KeyPerformanceIndicators keyPerformanceIndicators)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201603();
            collection.ColumnHeaders = keyPerformanceIndicators.Values.Keys.ToArray();
            collection.Values = new SummaryInfo201603[1];

            var summaryInfo = new SummaryInfo201603();
            summaryInfo.Name = keyPerformanceIndicators.SurveyName;
            // Because the row is tagged String, ConvertToIntArray rejects it with
            // ArgumentException, while ConvertToStringArray reads it.
            summaryInfo.Type = StringTypeName;
            summaryInfo.Values = new SummaryInfoValue[keyPerformanceIndicators.Values.Count];
            var valuePosition = 0;
            foreach (var key in keyPerformanceIndicators.Values.Keys)
            {
                summaryInfo.Values[valuePosition++] = CreateSummaryInfoValue(keyPerformanceIndicators.Values[key]);
            }
            collection.Values[0] = summaryInfo;
            retVal.SummaryInfoCollection = collection;

            return retVal;
        }

        /// <summary>
        /// Each key becomes a String row with one cell holding its value. A null dictionary returns
        /// a collection with nothing set.
        /// </summary>
        public static NamedSummaryInfoCollection201603 Convert201603(string name, string annotation, string[] headers, Dictionary<string, string> dict)
        {
            var retVal = new NamedSummaryInfoCollection201603();
            if (dict != null)
            {
                retVal.Name = name;
                retVal.Annotation = annotation;
                var collection = new SummaryInfoCollection201603();
                collection.ColumnHeaders = headers;
                collection.Values = new SummaryInfo201603[dict.Count];

                var arrayPosition = 0;
                foreach (var key in dict.Keys)
                {
                    var summaryInfo = new SummaryInfo201603();
                    summaryInfo.Name = key;
                    summaryInfo.Type = StringTypeName;
                    summaryInfo.Values = new SummaryInfoValue[1];
                    // The dictionary value goes through CreateSummaryInfoValue, so a null value
                    // throws there.
                    summaryInfo.Values[0] = CreateSummaryInfoValue(dict[key]);
                    collection.Values[arrayPosition++] = summaryInfo;
                }
                retVal.SummaryInfoCollection = collection;
            }
            return retVal;
        }

        #endregion
        #region static conversions 2016-06
        /// <summary>
        /// This produces the same sections and order as Convert201603, with the same annotations,
        /// but wrapped in the 201606 collection types. The rows themselves remain
        /// SummaryInfo201603.
        /// </summary>
        public static SummaryInfoCollectionDictionary201606 Convert201606(SummaryInfo summaryInfo)
        {
            var retVal = new SummaryInfoCollectionDictionary201606();
            retVal.SummaryInfo = new NamedSummaryInfoCollection201606[
                CountRequiredArrayLength(summaryInfo)
                ];

            var arrayPosition = 0;
            if (summaryInfo.KeyPerformanceIndicators != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Key Performance Indicators", string.Format("css:{0}", "kpi"), summaryInfo.KeyPerformanceIndicators);
            }

            if (summaryInfo.DaybatchInfoByStatus != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Daybatch Info by Status", string.Format("css:{0}", "db-status"), summaryInfo.DaybatchInfoHeaders, summaryInfo.DaybatchInfoByStatus);
            }

            if (summaryInfo.DaybatchInfoByPriority != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Daybatch Info by Priority", string.Format("css:{0}", "db-priority"), summaryInfo.DaybatchInfoHeaders, summaryInfo.DaybatchInfoByPriority);
            }

            if (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Number of calls per CallResult (for completed cases)", string.Format("css:{0}", "non-compl-nr-of-calls"), summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders, summaryInfo.SummaryMatrixNrOfCallsPerCallResultForCompletedCases);
            }

            if (summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Number of calls per CallResult (for non completed cases)", string.Format("css:{0}", "compl-nr-of-calls"), summaryInfo.SummaryMatrixNrOfCallsPerCallResultHeaders, summaryInfo.SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases);
            }

            if (summaryInfo.ActiveInterviewers != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Active Interviewers", string.Format("css:{0}", "act-interv"), summaryInfo.ActiveInterviewerHeaders, summaryInfo.ActiveInterviewers);
            }

            if (summaryInfo.ActivePrimaryKeys != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Active Primary Keys", string.Format("css:{0}", "act-prim-keys"), summaryInfo.ActivePrimaryKeyHeaders, summaryInfo.ActivePrimaryKeys);
            }


            if (summaryInfo.FieldValues != null)
            {
                retVal.SummaryInfo[arrayPosition++] = Convert201606("Field Values", string.Format("css:{0}", "fv"), summaryInfo.FieldValueNames, summaryInfo.FieldValues);
            }
            return retVal;
        }

        /// <summary>
        /// Common Method to provied  a summary <see cref="SummaryInfoValue" /> line to be presented by the client
        /// </summary>
        public static SummaryInfoValue CreateSummaryInfoValue(object val, string annotation = "")
        {
            // val is turned into text with ToString, so it must not be null. Annotation defaults
            // to an empty string unless a caller passes one; GetTotalRow and the converters pass
            // none.
            return new SummaryInfoValue()
            {
                Value = val.ToString(),
                Annotation = annotation
            };
        }

        /// <summary>
        /// This has the same layout as the annotated appointment table in Convert201603: Int32
        /// rows, an extra slot and a trailing Total row.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, string[] headers, Dictionary<SchedulerAppType, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201606();
            collection.ColumnHeaders = headers;
            // A SummaryInfoCollection201606 still holds SummaryInfo201603 rows, so the row readers
            // below handle both collection forms.
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = key.ToString();
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The priority table for the 201606 form uses enum-name labels, Int32 typing and a Total
        /// row in the reserved last slot.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, string[] headers, Dictionary<ManagementDaybatchPriority, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201606();
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = GetManagementDaybatchPriorityDescription(key);
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The field-values table for the 201606 form uses String rows, one cell per array element,
        /// and no Total row.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, string[] headers, Dictionary<string, string[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201606(); 
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = key;
                summaryInfo.Type = StringTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The status table for the 201606 form uses spaced labels for three members, Int32 typing
        /// and a Total row in the reserved last slot.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, string[] headers, Dictionary<ManagementDaybatchStatus, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201606();
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = GetManagementDaybatchStatusDescription(key);
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The call-result table for the 201606 form uses description labels, Int32 typing and a
        /// Total row in the reserved last slot.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, string[] headers, Dictionary<CallResult, int[]> dictionary)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201606();
            collection.ColumnHeaders = headers;
            collection.Values = new SummaryInfo201603[dictionary.Count + 1];

            var arrayPosition = 0;
            foreach (var key in dictionary.Keys)
            {
                var summaryInfo = new SummaryInfo201603();
                summaryInfo.Name = GetCallResultDescription(key);
                summaryInfo.Type = IntegerTypeName;
                summaryInfo.Values = new SummaryInfoValue[dictionary[key].Length];
                for (var i = 0; i < dictionary[key].Length; i++)
                {
                    summaryInfo.Values[i] = CreateSummaryInfoValue(dictionary[key][i]);
                }
                collection.Values[arrayPosition++] = summaryInfo;
            }
            collection.Values[arrayPosition++] = GetTotalRow(dictionary.Values.ToList());
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The KPI table for the 201606 form has one String row named after SurveyName, with each
        /// KPI value turned into text in key order.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, KeyPerformanceIndicators keyPerformanceIndicators)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            retVal.Name = name;
            retVal.Annotation = annotation;
            var collection = new SummaryInfoCollection201606();
            collection.ColumnHeaders = keyPerformanceIndicators.Values.Keys.ToArray();
            collection.Values = new SummaryInfo201603[1];

            var summaryInfo = new SummaryInfo201603();
            summaryInfo.Name = keyPerformanceIndicators.SurveyName;
            summaryInfo.Type = StringTypeName;
            summaryInfo.Values = new SummaryInfoValue[keyPerformanceIndicators.Values.Count];
            var valuePosition = 0;
            foreach (var key in keyPerformanceIndicators.Values.Keys)
            {
                summaryInfo.Values[valuePosition++] = CreateSummaryInfoValue(keyPerformanceIndicators.Values[key]);
            }
            collection.Values[0] = summaryInfo;
            retVal.SummaryInfoCollection = collection;
            return retVal;
        }

        /// <summary>
        /// The key-value table for the 201606 form has one String cell per key. A null dictionary
        /// returns an empty collection.
        /// </summary>
        public static NamedSummaryInfoCollection201606 Convert201606(string name, string annotation, string[] headers, Dictionary<string, string> dict)
        {
            var retVal = new NamedSummaryInfoCollection201606();
            if (dict != null)
            {
                retVal.Name = name;
                retVal.Annotation = annotation;
                var collection = new SummaryInfoCollection201606();
                collection.ColumnHeaders = headers;
                collection.Values = new SummaryInfo201603[dict.Count];

                var arrayPosition = 0;
                foreach (var key in dict.Keys)
                {
                    var summaryInfo = new SummaryInfo201603();
                    summaryInfo.Name = key;
                    summaryInfo.Type = StringTypeName;
                    summaryInfo.Values = new SummaryInfoValue[1];
                    summaryInfo.Values[0] = CreateSummaryInfoValue(dict[key]);
                    collection.Values[arrayPosition++] = summaryInfo;
                }
                retVal.SummaryInfoCollection = collection;
            }
            return retVal;
        }

        #endregion
        #region Conversion to Client Objects

        /// <summary>
        /// Reads a row back as ints. Rows of the SummaryInfo201603 type are checked first and
        /// parsed from their string cells; rows of the int-based SummaryInfo type are copied. Any
        /// other ISummaryInfo yields an empty array.
        /// </summary>
        public static int[] ConvertToIntArray(ISummaryInfo summaryInfo)
        {
            if (summaryInfo is DataContract.Cati.SummaryInfo201603)
            {
                var summaryInfo201603 = summaryInfo as DataContract.Cati.SummaryInfo201603;
                var retVal = new int[summaryInfo201603.Values.Length];

                // Int32 is matched ignoring case, so "int32" is accepted too.
                if (summaryInfo201603.Type.Equals(IntegerTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    for (var i = 0; i < summaryInfo201603.Values.Length; i++)
                    {
                        // System.Convert.ToInt32 turns a null cell into 0 and throws
                        // FormatException for text that is not an integer.
                        retVal[i] = System.Convert.ToInt32(summaryInfo201603.Values[i].Value);
                    }
                }
                else if (summaryInfo201603.Type.Equals(StringTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    // String-typed rows are refused outright. KPI rows from Convert201603 and
                    // Convert201606 therefore have to be read with ConvertToStringArray.
                    throw new ArgumentException("SummaryInfo doesn't contain integer values as expected");
                }

                // A row whose Type is neither Int32 nor String comes back as an array of zeros of
                // the row's length, not as an error.
                return retVal;
            }

            // For int-based rows the values are copied into a fresh array, so the caller cannot
            // change the contract object through the result.
            if (summaryInfo is DataContract.Cati.SummaryInfo)
            {
                var summaryInfo201505 = summaryInfo as DataContract.Cati.SummaryInfo;

                var retVal = new int[summaryInfo201505.Values.Length];
                for (var i = 0; i < summaryInfo201505.Values.Length; i++)
                {
                    retVal[i] = summaryInfo201505.Values[i];
                }

                return retVal;

            }
            // An unrecognised ISummaryInfo gives an empty array, so a dictionary built from it
            // maps the key to no counts.
            return new int[0];
        }

        public static string[] ConvertToStringArray(ISummaryInfo summaryInfo)
        {
            // For SummaryInfo201603 rows the Value strings are returned exactly as stored,
            // whatever the Type tag says.
            if (summaryInfo is DataContract.Cati.SummaryInfo201603)
            {
                var summaryInfo201603 = summaryInfo as DataContract.Cati.SummaryInfo201603;
                var retVal = new string[summaryInfo201603.Values.Length];

                if (summaryInfo201603.Type.Equals(StringTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    for (var i = 0; i < summaryInfo201603.Values.Length; i++)
                    {
                        retVal[i] = summaryInfo201603.Values[i].Value;
                    }
                }
                else
                {
                    for (var i = 0; i < summaryInfo201603.Values.Length; i++)
                    {
                        retVal[i] = summaryInfo201603.Values[i].Value;
                    }
                }

                return retVal;
            }

            if (summaryInfo is DataContract.Cati.SummaryInfo)
            {
                var summaryInfo201505 = summaryInfo as DataContract.Cati.SummaryInfo;

                var retVal = new string[summaryInfo201505.Values.Length];
                for (var i = 0; i < summaryInfo201505.Values.Length; i++)
                {
                    // Int-based rows are turned into text with int.ToString, which follows the
                    // current culture's number format.
                    retVal[i] = summaryInfo201505.Values[i].ToString();
                }

                return retVal;

            }
            // The fallback holds one empty string rather than nothing, so
            // ConvertKeyPerformanceIndicators can read temp[0] without an index error.
            return new[] { "" };
        }

        public static SummaryInfo Convert(Guid surveyId, ISummaryInfoCollectionDictionary summaryInfoCollection)
        {
            // Rebuilds a SummaryInfo from the contract form. The header arrays are taken from
            // fixed positions 1 and 3 of GetSummaryInfo(), so that sequence needs at least four
            // entries. The sections themselves are looked up by exact Name, and a name that isn't
            // found gives null, which each converter returns as a null section. Interviewers,
            // primary keys and field values are not restored.
            return new SummaryInfo()
            {
                DaybatchInfoHeaders = summaryInfoCollection.GetSummaryInfo()[1].GetSummaryInfoCollection().ColumnHeaders,
                DaybatchInfoByPriority =
                    ConvertDaybatchInfoByPriority(
                        summaryInfoCollection.GetSummaryInfo().FirstOrDefault(x => x.Name.Equals("DaybatchInfoByPriority"))),
                DaybatchInfoByStatus =
                    ConvertDaybatchInfoByStatus(
                        summaryInfoCollection.GetSummaryInfo().FirstOrDefault(x => x.Name.Equals("DaybatchInfoByStatus"))),

                SummaryMatrixNrOfCallsPerCallResultHeaders = summaryInfoCollection.GetSummaryInfo()[3].GetSummaryInfoCollection().ColumnHeaders,
                SummaryMatrixNrOfCallsPerCallResultForCompletedCases = ConvertSummaryMatrixNrOfCallsPerCallResult(summaryInfoCollection.GetSummaryInfo().FirstOrDefault(x => x.Name.Equals("SummaryMatrixNrOfCallsPerCallResultForCompletedCases"))),
                SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases = ConvertSummaryMatrixNrOfCallsPerCallResult(summaryInfoCollection.GetSummaryInfo().FirstOrDefault(x => x.Name.Equals("SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases"))),

                KeyPerformanceIndicators = ConvertKeyPerformanceIndicators(surveyId, summaryInfoCollection.GetSummaryInfo().FirstOrDefault(x => x.Name.Equals("KeyPerformanceIndicators"))),
            };
        }

        #region Conversions 2016-06
        /// <summary>
        /// Rebuilds appointment counts keyed by SchedulerAppType. A null collection gives null, so
        /// a missing section stays absent.
        /// </summary>
        public static Dictionary<SchedulerAppType, int[]> ConvertAppointmentsOverview(INamedSummaryInfoCollection namedSummaryInfoCollection)
        {
            if (namedSummaryInfoCollection == null)
            {
                return null;
            }

            var retVal = new Dictionary<SchedulerAppType, int[]>();
            foreach (var summaryInfo in namedSummaryInfoCollection.GetSummaryInfoCollection().GetValues())
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not a member.
                // Dictionary.Add throws when two rows parse to the same member.
                retVal.Add((SchedulerAppType)Enum.Parse(typeof(SchedulerAppType), summaryInfo.Name), ConvertToIntArray(summaryInfo));
            }
            return retVal;
        }


        public static Dictionary<DateTime, Dictionary<SchedulerAppType, int[]>> ConvertAppointmentsOverviewPerSurveyDay(
            INamedSummaryInfoCollection namedSummaryInfoCollection)
        {
            if (namedSummaryInfoCollection == null)
            {
                return null;
            }
            return new Dictionary<DateTime, Dictionary<SchedulerAppType, int[]>>();
        }

        /// <summary>
        /// Rebuilds priority counts. Each row name must be an exact ManagementDaybatchPriority
        /// name, as produced by GetManagementDaybatchPriorityDescription.
        /// </summary>
        public static Dictionary<ManagementDaybatchPriority, int[]> ConvertDaybatchInfoByPriority(INamedSummaryInfoCollection namedSummaryInfoCollection)
        {
            if (namedSummaryInfoCollection == null)
            {
                return null;
            }

            var retVal = new Dictionary<ManagementDaybatchPriority, int[]>();
            foreach (var summaryInfo in namedSummaryInfoCollection.GetSummaryInfoCollection().GetValues())
            {
                // A row that is typed String, or whose name does not parse, makes the whole
                // conversion throw, and no partial dictionary is returned.
                retVal.Add((ManagementDaybatchPriority)Enum.Parse(typeof(ManagementDaybatchPriority), summaryInfo.Name), ConvertToIntArray(summaryInfo));
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds status counts. Each row name must parse as a ManagementDaybatchStatus member,
        /// so spaced labels such as "Being treated" cannot be read back by this method.
        /// </summary>
        public static Dictionary<ManagementDaybatchStatus, int[]> ConvertDaybatchInfoByStatus(INamedSummaryInfoCollection namedSummaryInfoCollection)
        {
            if (namedSummaryInfoCollection == null)
            {
                return null;
            }

            var retVal = new Dictionary<ManagementDaybatchStatus, int[]>();
            foreach (var summaryInfo in namedSummaryInfoCollection.GetSummaryInfoCollection().GetValues())
            {
                retVal.Add((ManagementDaybatchStatus)Enum.Parse(typeof(ManagementDaybatchStatus), summaryInfo.Name), ConvertToIntArray(summaryInfo));
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds a call-result matrix. Each row name must parse as a CallResult member, and
        /// duplicate members make Dictionary.Add throw.
        /// </summary>
        public static Dictionary<CallResult, int[]> ConvertSummaryMatrixNrOfCallsPerCallResult(INamedSummaryInfoCollection namedSummaryInfoCollection)
        {
            if (namedSummaryInfoCollection == null)
            {
                return null;
            }

            var retVal = new Dictionary<CallResult, int[]>();
            foreach (var summaryInfo in namedSummaryInfoCollection.GetSummaryInfoCollection().GetValues())
            {
                retVal.Add((CallResult)Enum.Parse(typeof(CallResult), summaryInfo.Name), ConvertToIntArray(summaryInfo));
            }

            return retVal;
        }

        /// <summary>
        /// Rebuilds KPIs for the given survey. Each row becomes one entry, keyed by the row name,
        /// holding the row's first cell as text.
        /// </summary>
        public static KeyPerformanceIndicators ConvertKeyPerformanceIndicators(Guid surveyId, INamedSummaryInfoCollection namedSummaryInfoCollection)
        {
            if (namedSummaryInfoCollection == null)
            {
                return null;
            }

            // The survey id's string form is passed as the first constructor argument, and the
            // other two arguments are fixed.
            var retVal = new KeyPerformanceIndicators(surveyId.ToString(), "", false);
            foreach (var summaryInfo in namedSummaryInfoCollection.GetSummaryInfoCollection().GetValues())
            {
                var temp = ConvertToStringArray(summaryInfo);
                // Only the first cell of each row is kept, so a row with several cells contributes
                // a single value. A duplicate row name makes Add throw if Values is a standard
                // dictionary.
                retVal.Values.Add(summaryInfo.Name, temp[0]);
            }

            return retVal;
        }
        #endregion
        #endregion
    }
}
