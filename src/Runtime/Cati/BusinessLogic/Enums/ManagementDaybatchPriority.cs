/*
 * Five priority levels from Default to Super; Default is zero.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums
{
	public enum ManagementDaybatchPriority
	{
		Default,
		Soft,
		Medium,
		Hard,
		Super
	}
}
