/*
 * Appointment time is given either as an exact time, which is zero, or as a day part.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums
{
	public enum TimePreference
	{
		ExactTime = 0,

		DayPart = 1
	}
}
