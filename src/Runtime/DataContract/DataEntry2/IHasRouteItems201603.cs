/*
 * Declares a settable RouteItem201603 array and inherits the type-neutral GetRouteItems accessor.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRouteItems201603 : IHasGetRouteItems
	{
		RouteItem201603[] RouteItems { get; set; }
	}
}
