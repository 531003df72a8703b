using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	/// <summary>
	/// Untyped counterpart of IDataRow: plain objects in column order.
	/// </summary>
	public interface IDataRow2 : IEnumerable<object>
	{
	}
}
