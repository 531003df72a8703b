namespace PritaNor.Blaise.Administer.ServerPark.IServiceContract
{
    /// <summary>
    /// The server a client proxy talks to, so callers can see whether a proxy points at this
    /// machine.
    /// </summary>
    public interface IServerDefinition
    {
        string ServerName { get; }

        int Port { get; }
    }
}
