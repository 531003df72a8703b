/*
 * Same shape as IQueryResult, but its rows are IDataRow2; ExecuteQuery returns it.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IQueryResult2
	{
		IEnumerable<ColumnInfo> Columns { get; }
		IEnumerable<IDataRow2> DataRows { get; }
	}
}
