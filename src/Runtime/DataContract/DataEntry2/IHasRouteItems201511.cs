/*
 * Typed RouteItem201511 array, settable, alongside the inherited IRouteItem enumeration accessor.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRouteItems201511 : IHasGetRouteItems
	{
		RouteItem201511[] RouteItems { get; set; }
	}
}
