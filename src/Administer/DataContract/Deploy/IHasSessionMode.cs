/*
 * Exposes a SessionMode; the ServerParkDefinition201603 copy constructor reads it through this
 * interface.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasSessionMode
	{
		SessionMode SessionMode { get; set; }
	}
}
