/*
 * Settable previous page index together with the NavigationDirection of the move.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasNavigationInfo
	{
		int PreviousPageIndex { get; set; }
		NavigationDirection NavigationDirection { get; set; }
	}
}
