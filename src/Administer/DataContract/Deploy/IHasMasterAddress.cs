/*
 * Exposes a master address string; the ServerParkDefinition201603 copy constructor reads it
 * through this interface.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasMasterAddress
	{
		string MasterAddress { get; set; }
	}
}
