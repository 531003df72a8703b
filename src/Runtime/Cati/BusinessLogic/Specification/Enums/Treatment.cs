/*
 * Treatments numbered 0 to 8, with Dial as zero.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums
{
	public enum Treatment
	{
		Dial = 0,
		
		Questionnaire = 1,
		
		NoAnswer = 2,
		
		Busy = 3,
		
		Appointment = 4,
		
		NonResponse = 5,
		
		AnsweringService = 6,
		
		Disconnected = 7,
		
		Others = 8
	}
}
