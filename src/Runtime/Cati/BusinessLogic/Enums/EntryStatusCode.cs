/*
 * Entry states numbered 0 to 14; Default, Soft, Medium and Hard appointments each have a Busy
 * variant, while SuperAppoint has none.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum EntryStatusCode
	{
		BeingTreated = 0,
		Busy = 1,
		NoAnswer = 2,
		NewAppointmentForToday = 3,
		NoNeedToday = 4,
		NotActive = 5,
		Default = 6,
		SoftAppoint = 7,
		MediumAppoint = 8,
		BusyDefault = 9,
		BusySoftAppoint = 10,
		BusyMediumAppoint = 11,
		HardAppoint = 12,
		BusyHardAppoint = 13, 
		SuperAppoint = 14
	}
}
