/*
 * Appointment forms combining date, period, weekday and daypart; NoAppoint is zero.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum AppointmentType
	{
		NoAppoint = 0,
		DateAndTime = 1,
		PeriodAndDaypart = 2,
		WeekdayAndDaypart = 3,
		OnlyPeriod = 4,
		OnlyWeekday = 5,
		OnlyDaypart = 6
	}
}
