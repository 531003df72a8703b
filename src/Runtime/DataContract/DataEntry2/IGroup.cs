/*
 * Route item with a settable Name that can enumerate its own nested route items.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IGroup : IRouteItem
	{
		string Name { get; set; }

		IEnumerable<IRouteItem> GetRouteItems();
	}
}
