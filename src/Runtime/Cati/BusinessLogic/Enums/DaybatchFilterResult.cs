/*
 * Result of daybatch filtering: Inclusion is the zero default, and the other members name specific
 * checks such as day part or quota.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum DaybatchFilterResult
	{
		Inclusion,
		CaseCompleted,
		NoPhoneNumber,
		WrongDay,
		WrongDayPart,
		WrongWeekDay,
		WrongWeekDayOrDayPart,
		WrongPeriod,
		WrongPeriodOrDayPart,
		TimeSlices,
		DaysBetweenNoAnswer,
		DaysBetweenAnswerService,
		NumberOfCalls,
		QuotumFull,
		SelectFields,
		DayBatchSize,
		CaseDate,
		Unknown
	}
}
