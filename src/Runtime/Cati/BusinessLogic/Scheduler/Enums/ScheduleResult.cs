/*
 * Scheduling outcomes; the zero default is DaybatchNotValid, not Ok.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums
{
	public enum ScheduleResult
	{
		DaybatchNotValid,
		SurveyDayNotSpecified,
		DaybatchClosed,
		NoTelephoneNumberYet,
		Ok,	
		AlreadyBeingTreated,
		KeyNotFound,
		CaseRefusedBySelect
	}
}
