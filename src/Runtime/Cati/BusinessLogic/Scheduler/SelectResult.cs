/*
 * Carries the outcome of one scheduling call: a result code, the selected case key, a reason text
 * and a selection path.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;


namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler
{
    public class SelectResult
    {
        /// <summary>
        /// A new result starts as Ok with an empty key and reason; SelectionPath stays null until
        /// it is set.
        /// </summary>
        public SelectResult()
        {
            SelectedCaseKey = string.Empty;
            ScheduleResultReason = string.Empty;
            ScheduleResult = Enums.ScheduleResult.Ok;
        }
        public ScheduleResult ScheduleResult { get; set; }
        public string SelectedCaseKey { get; set; }
        public string ScheduleResultReason { get; set; }
        public string SelectionPath { get; set; }
    }
}
