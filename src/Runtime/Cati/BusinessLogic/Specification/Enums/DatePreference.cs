/*
 * How an appointment date is given: none, exact, period or weekday.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums
{
	public enum DatePreference
	{
		NoDate = 0,
		ExactDate = 1,
		Period = 2,
		Weekday = 3
	}
}
