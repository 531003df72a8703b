/*
 * Direction for IQuerySettings.NavigationDirection; Forward is the default value.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum NavigationDirection
	{
		Forward,
		Backward
	}
}
