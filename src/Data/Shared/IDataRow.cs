using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	/// <summary>
	/// One row of a query or search result: its typed values in column order.
	/// </summary>
	public interface IDataRow : IEnumerable<IDataValue>
	{
	}
}
