// Stand-in for a server's port sharing (the park's hosts listen for http and net.tcp on one port; Mono's listeners
// cannot share a port): one localhost port whose connections go on to the net.tcp or the http port behind it by
// their first byte (a net.tcp preamble starts with 0, an http request with a letter).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    public sealed class PortSharing : IDisposable
    {
        readonly TcpListener _listener;
        public readonly int NetTcpPort = Free(), HttpPort = Free();

        public PortSharing(int port)
        {
            _listener = new TcpListener(IPAddress.Any, port); // as the net.tcp host it stands for: clients name this machine
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await _listener.AcceptTcpClientAsync();
                    var relay = Relay(client);
                }
            });
        }

        async Task Relay(TcpClient client)
        {
            using (client)
            using (var server = new TcpClient())
            {
                var first = new byte[1];
                var stream = client.GetStream();
                if (await stream.ReadAsync(first, 0, 1) < 1) return;
                await server.ConnectAsync(IPAddress.Loopback, first[0] == 0 ? NetTcpPort : HttpPort);
                await server.GetStream().WriteAsync(first, 0, 1);
                await Task.WhenAny(stream.CopyToAsync(server.GetStream()), server.GetStream().CopyToAsync(stream));
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        static int Free()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
