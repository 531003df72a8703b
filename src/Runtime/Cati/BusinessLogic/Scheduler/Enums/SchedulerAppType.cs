namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums
{
	/*
	* 4. Appointment type 
	* 
	* An appointment can be of a different type.
	* It is important to know what kind of appointment we are handling 
	* so we can give it the correct priority when selecting it because
	* of it previous appointment type (if any).
	*/
	public enum SchedulerAppType
	{
		/// <summary>
		/// Values are ordered from weakest to strongest priority.
		/// </summary>
		NoApp,
		Soft,
		Medium,
		Hard
	}
}
