/*
 * Search output: field names, rows, a result count and a nullable start index.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface ISearchResult
	{
		IEnumerable<String> FieldNames { get; }
		IEnumerable<IDataRow>DataRows { get; }
		int ResultCount { get; }
		int? StartIndex { get; }
	}
}
