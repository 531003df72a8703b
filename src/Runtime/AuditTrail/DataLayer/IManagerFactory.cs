/*
 * Gives access to the event and session data managers of one audit-trail store.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public interface IManagerFactory
    {
        IEventInfoManager EventInfoManager { get; }
        ISessionInfoManager SessionInfoManager { get; }
    }
}
