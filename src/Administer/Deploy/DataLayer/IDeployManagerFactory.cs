using PritaNor.Blaise.Administer.DataContract.Deploy;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
    /// <summary>
    /// Provides factory methods for the deployment manager.
    /// </summary>
    public interface IDeployManagerFactory
    {
        /// <summary>
        /// Retrieves a component capable of managing server park definitions.
        /// PROVIDES AN ANDROID ONLY IMPLEMENTATION
        /// </summary>
        IServerParkDefinitionManager ServerParkDefinitionManager { get; }
    }
}
