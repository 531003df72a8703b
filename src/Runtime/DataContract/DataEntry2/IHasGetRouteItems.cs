/*
 * Type-neutral accessor returning route items as an IRouteItem sequence.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasGetRouteItems
	{
		IEnumerable<IRouteItem> GetRouteItems();
	}
}
