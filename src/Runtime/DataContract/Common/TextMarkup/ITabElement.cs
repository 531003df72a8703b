/*
 * Holds a single settable integer count, the only member of this contract.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	public interface ITabElement
	{
		int Count { get; set; }
	}
}
