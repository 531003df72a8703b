/*
 * Contract for scheduling and picking daybatch entries against a current julian date and schedule
 * time. An entry can be picked automatically with ScheduleAndSelect, by a chosen primary key with
 * ManuallySelect, or with Select, which also returns the selection path as an out string.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler
{
	public interface IDaybatchScheduler
	{
		ICaseDataProvider CaseDataProvider { get; set; }

		JulianDate CurrentDate { get; set; }

		DateTime ScheduleTime { get; set; }

		DateTime LastCallInterval(string timeZoneCode);

		void Schedule(int quotaIndex, bool resetQuotaIndex, bool forceSchedule, SelectResult result, Guid instrumentId);

		SelectResult ScheduleAndSelect(string interviewerNam, string instrumentId);

		SelectResult ManuallySelect(string interviewerName, string desiredPrimaryKey);

		void ScheduleDaybatchEntry(DaybatchFileEntry entry);

		DaybatchFileEntry Select(string interviewerName, out string selectionPath);
	}
}
