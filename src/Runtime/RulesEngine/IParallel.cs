namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>
    /// Interface covering the read-only Parallel for RoutingEngine.
    /// This class contains basic information about a Plus parallel, for example its name.
    /// </summary>
    public interface IParallel
    {
        /// <summary>
        /// The name of the parallel.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// True if this parallel is currently handled.
        /// In the case of CAPI, at the same time only one parallel is handled,
        /// while in the case of the Web mode, completion can happen though different windows/screens and a user can switch between parallels.
        /// </summary>
        bool IsActive { get; }
    }
}
