/*
 * Declares a settable array of ErrorElement2 entries attached to the implementer.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasErrors2
	{
		ErrorElement2[] Errors { get; set; }
	}
}
