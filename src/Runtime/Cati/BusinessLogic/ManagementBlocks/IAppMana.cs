using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	/// <summary>
	/// This is the cati data which related to an appointment
	/// </summary>
	public interface IAppMana
	{
		AppointType AppointType { get; set; }

		DateTime DateStart { get; set; }

		/// <summary>
		/// Date and time are held in separate DateTime values, so only the time part of TimeStart
		/// and TimeEnd counts.
		/// </summary>
		DateTime TimeStart { get; set; }

		DateTime DateEnd { get; set; }

		DateTime TimeEnd { get; set; }

		List<WeekDay> WeekDays { get; set; }

		string WeekDayString();
		
		string WhoMade { get; set; }
	}
}
