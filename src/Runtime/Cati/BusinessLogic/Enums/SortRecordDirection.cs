/*
 * Two directions for ordering records by significance.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum SortRecordDirection
	{
		LeastToMostSignificant,

		MostToLeastSignificant
	}
}
