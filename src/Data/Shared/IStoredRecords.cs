/*
 * An enumerable set of stored records that also reports its Count.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IStoredRecords: IEnumerable<IStoredRecord>
	{
		int Count { get; }
	}
}
