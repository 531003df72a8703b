namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    /// <summary>
    /// Encapsulates helper classes used by CDE
    /// Developers: This class should not be used by developers
    /// Usage for this class will be ignored and is not covered by any support
    /// </summary>
    public static class SessionStateCacheProvider
    {
        /// <summary>
        /// Do not use this property. Acts as an internal helper class.
        /// </summary>
        public static IHasSessionState SessionStateCache
        {
            // Exposes the shared DataRecordCache singleton through its session state interface.
            get { return DataRecordCache.Instance; }
        }
    }
}
