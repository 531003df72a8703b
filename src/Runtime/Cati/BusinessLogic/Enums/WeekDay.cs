/*
 * Days are numbered 1 to 7 from Sunday, so zero matches no member.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum WeekDay
	{
		Sunday = 1,
			
		Monday = 2,
			
		Tuesday = 3,
			
		Wednesday = 4,
			
		Thursday = 5,
			
		Friday = 6,
			
		Saturday = 7
	}
}
