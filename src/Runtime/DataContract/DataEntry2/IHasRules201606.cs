/*
 * Typed Rule201606 array, settable, alongside the inherited IRule enumeration accessor.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRules201606 : IHasGetRules
	{
		Rule201606[] Rules { get; set; }
	}
}
