/*
 * Settable RouteItem201606 array together with the inherited accessor returning IRouteItem values.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRouteItems201606 : IHasGetRouteItems
	{
		RouteItem201606[] RouteItems { get; set; }
	}
}
