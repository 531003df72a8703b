/*
 * One registered call with its maker, day number, dial time, dial count and result. CopyTo writes
 * into an existing target rather than returning a new one.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public interface ICall
	{
		string WhoMade { get; set; }

		int DayNumber { get; set; }

		DateTime DialTime { get; set; }

		int NrOfDials { get; set; }
		
		CallResult DialResult { get; set; }

		void CopyTo(ICall target);
	}
}
