/*
 * Call bookkeeping: a call count, a first day and a list property that cannot be replaced.
 */
using System.Collections.Generic;
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public interface ICallMana
	{
		int NrOfCall { get; set; }

		DateTime FirstDay { get; set; }

		IList<ICall> RegsCalls { get; }
	}
}
