/*
 * Appointment kinds with explicit values; Empty is zero and so is the default.
 */
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum AppointType
	{
		Empty = 0,
		NoPreference = 1,
		CertainDate = 2,
		Period = 3,
		DayOfWeek = 4
	}
}
