/*
 * Exposes the SyncDataWhenConnected flag, which ServerParkDefinition201603 implements and sets to
 * false in its parameterless constructor.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasSyncDataWhenConnected
	{
		bool SyncDataWhenConnected { get; set; }
	}
}
