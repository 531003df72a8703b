/*
 * Read-only access to the appointment, call and slice management blocks.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks
{
	public interface ICatiMana
	{
		IAppMana CatiAppoint { get; }

		ICallMana CallMana { get; }

		ISliceMana SliceMana { get; }
	}
}
