/*
 * Contract holding a server park name, host name and port.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.Shared.View
{
    public interface ISettings
    {
        string ServerParkName { get; set; }
        string HostName { get; set; }
        int Port { get; set; }
    }
}
