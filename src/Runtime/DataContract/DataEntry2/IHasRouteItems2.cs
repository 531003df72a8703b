/*
 * Settable RouteItem2 array plus the inherited accessor that yields route items as IRouteItem.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRouteItems2 : IHasGetRouteItems
	{
		RouteItem2[] RouteItems { get; set; }
	}
}
