/*
 * Declares a settable array of ParallelInfo2 entries from the DataEntry namespace.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasParallels2
	{
		ParallelInfo2[] Parallels { get; set; }
	}
}
