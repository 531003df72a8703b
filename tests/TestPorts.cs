using System.Net;
using System.Net.Sockets;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// A free TCP port on this machine for a test's own service.
    /// </summary>
    internal static class TestPorts
    {
        public static int Free()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
