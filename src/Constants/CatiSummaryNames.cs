/*
 * Names the summaries a CATI overview can show, and ends with the keys of the key performance
 * indicators and a list that orders them. Most summaries have three names: a lookup name used in
 * code, a friendly name shown to people and a CSS class for styling. Only the KPI list is mutable
 * state. Everything else is const, so its value is compiled into each assembly that uses it.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Constants
{
    public static class CatiSummaryNames
    {
        /// <summary>
        /// Each summary follows the same three parts, Name, FriendlyName and CssClassName, so a new
        /// summary is added as one more block of three.
        /// </summary>
        public const string AppointmentsOverviewPerSurveyDayName = "AppointmentsOverviewPerSurveyDay";
        public const string AppointmentsOverviewPerSurveyDayFriendlyName = "Appointments per survey day per hour";
        public const string AppointmentsOverviewPerSurveyDayCssClassName = "app-ov-sd";

        public const string DaybatchInfoByPriorityName = "DaybatchInfoByPriority";
        public const string DaybatchInfoByPriorityFriendlyName = "Daybatch Info by Priority";
        public const string DaybatchInfoByPriorityCssClassName = "db-priority";

        public const string DaybatchInfoByStatusName = "DaybatchInfoByStatus";
        public const string DaybatchInfoByStatusFriendlyName = "Daybatch Info by Status";
        public const string DaybatchInfoByStatusCssClassName = "db-status";

        public const string SummaryMatrixNrOfCallsPerCallResultForCompletedCasesName = "SummaryMatrixNrOfCallsPerCallResultForCompletedCases";
        public const string SummaryMatrixNrOfCallsPerCallResultForCompletedCasesFriendlyName = "Number of calls per CallResult (for completed cases)";
        public const string SummaryMatrixNrOfCallsPerCallResultForCompletedCasesCssClassName = "non-compl-nr-of-calls";

        public const string SummaryMatrixNrOfCallsPerCallResultForNonCompletedCasesName = "SummaryMatrixNrOfCallsPerCallResultForNonCompletedCases";
        public const string SummaryMatrixNrOfCallsPerCallResultForNonCompletedCasesFriendlyName = "Number of calls per CallResult (for non completed cases)";
        public const string SummaryMatrixNrOfCallsPerCallResultForNonCompletedCasesCssClassName = "compl-nr-of-calls";

        /// <summary>
        /// Unlike the others, this name has no friendly or CSS partner here. Its text differs from
        /// KeyPerformanceIndicatorsName, so the two are separate keys.
        /// </summary>
        public const string DirectKeyPerformanceIndicatorName = "DirectKeyPerformanceIndictarors";

        public const string KeyPerformanceIndicatorsName = "KeyPerformanceIndicators";
        public const string KeyPerformanceIndicatorsFriendlyName = "Key Performance Indicators";
        public const string KeyPerformanceIndicatorsCssClassName = "kpi";

        public const string ActiveInterviewersOverviewName = "ActiveInterviewers";
        public const string ActiveInterviewersOverviewFriendlyName = "Active Interviewers";
        public const string ActiveInterviewersOverviewCssClassName = "act-interv";

        public const string ActivePrimaryKeysOverviewName = "ActivePrimaryKeys";
        public const string ActivePrimaryKeysOverviewFriendlyName = "Active Primary Keys";
        public const string ActivePrimaryKeysOverviewCssClassName = "act-prim-keys";

        public const string DataRecordFieldValuesOverviewName = "DataRecordFieldValues";
        public const string DataRecordFieldValuesOverviewFriendlyName = "Field Values";
        public const string DataRecordFieldValuesOverviewCssClassName = "fv";

        /// <summary>
        /// The total row's name and header share the text "Total" but are separate constants, so
        /// either can change alone.
        /// </summary>
        public const string TotalRowName = "Total";
        public const string TotalRowHeader = "Total";
        public const string TotalRowCssClassName = "total";

        /// <summary>
        /// The KPI keys ActiveInterviewers and ActivePrimaryKeys carry the same text as
        /// ActiveInterviewersOverviewName and ActivePrimaryKeysOverviewName. A plain string compare
        /// therefore cannot tell one of these KPI keys from the summary of the same name.
        /// </summary>
        public const string KPI_TotalCases = "TotalCases";
        public const string KPI_CompletedCases = "CompletedCases";
        public const string KPI_NonResponseCases = "NonResponseCases";
        public const string KPI_InDaybatch = "InDaybatch";
        public const string KPI_BeingTreatedCases = "BeingTreatedCases";
        public const string KPI_AppointmentsToday = "AppointmentsToday";
        public const string KPI_AppointmentsTotal = "AppointmentsTotal";
        public const string KPI_ActiveInterviewers = "ActiveInterviewers";
        public const string KPI_ActivePrimaryKeys = "ActivePrimaryKeys";

        /// <summary>
        /// Holds all nine KPI keys, each once, in the order written here, and any loop over the
        /// list sees that order. As a public static field it is one list shared by every reader and
        /// can be changed at run time.
        /// </summary>
        public static List<string> KPI_Indicators = new List<string>()
            {
                KPI_TotalCases,
                KPI_CompletedCases,
                KPI_NonResponseCases,
                KPI_InDaybatch,
                KPI_BeingTreatedCases,
                KPI_AppointmentsToday,
                KPI_AppointmentsTotal,
                KPI_ActiveInterviewers,
                KPI_ActivePrimaryKeys
            };
    }
}
