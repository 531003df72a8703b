/*
 * Outcome of creating a daybatch; Success comes first and so is the default.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum CreateDaybatchResult
	{
		Success,
			
		CouldNotCreateFile,
			
		EmptyDaybatchTable,
			
		CasesStillBeingTreated,
			
		WrongDay
	}
}
