/*
 * Server role enum (Unknown is the default 0, then Master, Slave, Standby); it carries no
 * DataContract attribute.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public enum ServerType
	{
		Unknown,
		Master,
		Slave,
		Standby
	}
}
