/*
 * Result of QueryDataStreams: a count, the data streams and their form IDs.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IQueryStreamResult
	{
		int ResultCount { get;  }
		IEnumerable<IDataStream> Streams { get; }
		IEnumerable<int> FormIDs { get; }
	}
}
