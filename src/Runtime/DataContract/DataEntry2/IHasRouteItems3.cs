/*
 * Holds RouteItem3 entries as a settable array and inherits the common GetRouteItems accessor.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRouteItems3 : IHasGetRouteItems
	{
		RouteItem3[] RouteItems { get; set; }
	}
}
