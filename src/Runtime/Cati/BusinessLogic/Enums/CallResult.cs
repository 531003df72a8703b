/*
 * Call outcomes whose values 1 to 8 match Treatment's numbering; NoCall is 0 and Direct is 9.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum CallResult
	{
		NoCall = 0,
			
		Questionnaire = 1,
			
		NoAnswer = 2,
			
		Busy = 3,
			
		Appointment = 4,
			
		NonRespons = 5,
			
		AnswerService = 6,
			
		Disconnect = 7,
			
		Others = 8,
			
		Direct = 9
	}
}
