namespace PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects
{
    /// <summary>
    /// Datastore interface to make it database independend.
    /// </summary>
    public interface IManagerFactory
    {
        /// <summary>
        /// Manager for session rows in the underlying store.
        /// </summary>
        ISessionInfoManager SessionInfoManager { get; }
    }
}
