/*
 * A dial count plus a list of per-dial weekday and time records.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public interface ISliceMana
	{
		int NrOfDials { get; set; }

		List<IDialData> DialData { get; }
	}
}
