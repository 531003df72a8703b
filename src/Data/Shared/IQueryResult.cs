/*
 * Query output as column descriptions plus rows of IDataRow.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IQueryResult
	{
		IEnumerable<ColumnInfo> Columns { get; }
		IEnumerable<IDataRow> DataRows { get; }
	}
}
