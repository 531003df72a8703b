/*
 * Settable array of Rule entries plus the inherited accessor returning them as IRule.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasRules : IHasGetRules
	{
		Rule[] Rules { get; set; }
	}
}
