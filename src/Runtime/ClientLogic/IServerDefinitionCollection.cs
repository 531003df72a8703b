using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines the interface of collection of server definitions
    /// </summary>
    public interface IServerDefinitionCollection : IEnumerable<IServerDefinition>
    {
        /// <summary>
        /// Gets the server identified by the specified role
        /// </summary>
        /// <param name="role">Role name (service type) provided by server</param>
        /// <returns>Server definition instance if found, otherwise null is returned</returns>
        IServerDefinition GetServer(string role);

        /// <summary>
        /// Gets the number of server instances
        /// </summary>
        int Count { get; }
    }
}
