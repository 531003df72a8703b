/*
 * Returns the implementer's rules as an IRule sequence, independent of the concrete rule type.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasGetRules
	{
		IEnumerable<IRule> GetRules();
	}
}
