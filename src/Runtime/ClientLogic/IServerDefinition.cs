namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Server description interface
    /// </summary>
    public interface IServerDefinition
    {
        /// <summary>
        /// Gets server name
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// Gets server port
        /// </summary>
        int Port { get; }

        /// <summary>
        /// Gets role name (service type) provided by server. 
        /// </summary>
        string Role { get; }

        /// <summary>
        /// Gets the bindings available for this server definition.
        /// </summary>
        string Binding { get; }
    }
}
