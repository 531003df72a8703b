/*
 * Four daybatch states; BeingTreated comes first and so is the default.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum ManagementDaybatchStatus
	{
		BeingTreated,
		NoNeedToday,
		NotActive,
		Active
	}
}
