/*
 * Pairs a role name with a port number.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IRoleInfo
	{
		string Name { get; set; }
		int Port { get; set; }
	}
}
