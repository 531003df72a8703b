namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines the various types of servers that client supports
    /// </summary>
    public enum ClientPreferredBinding
    {
        /// <summary>
        /// Clients supports no bindings
        /// </summary>
        None,
        /// <summary>
        /// Client supports http servers
        /// </summary>
        Http,
        /// <summary>
        /// Client supports https servers
        /// </summary>
        Https,
        /// <summary>
        /// Client supports net.tcp servers
        /// </summary>
        NetTcp
    }
}
