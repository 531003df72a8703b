/*
 * Exposes an AuditTrailMode; the ServerParkDefinition201603 copy constructor reads it through this
 * interface.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasAuditTrailMode
	{
		AuditTrailMode AuditTrailMode { get; set; }
	}
}
