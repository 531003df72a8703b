namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines a server park info
    /// </summary>
    public interface IServerParkInfo : IServerDefinitionCollection
    {
        /// <summary>
        /// Gets server park name
        /// </summary>
        string ServerPark { get; }
    }
}
