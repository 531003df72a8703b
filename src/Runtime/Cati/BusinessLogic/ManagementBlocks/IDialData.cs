/*
 * One dial record pairing a WeekDay with a DialTime.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public interface IDialData
	{
		WeekDay WeekDay { get; set; }

		DateTime DialTime { get; set; }
	}
}
