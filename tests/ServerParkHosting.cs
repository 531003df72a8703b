using System;
using System.IO;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Stubs.ServerPark;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// The server park stand-in's deploy service on this machine, as the server-park proxies (113) reach it:
    /// over net.tcp on the ManagementCommunicationPort of the tests' configuration, with one server park,
    /// defined through 012 in a database of its own, whose single server holds the given roles on the given
    /// port (services the test hosts itself).
    /// </summary>
    internal sealed class ServerParkHosting : IDisposable
    {
        readonly string _databaseFile = ServerParkDefinitionLogic.DatabaseFile;
        ServiceHost _host;

        public static ServerParkHosting Open(string parkName, int serverPort, params string[] roles)
        {
            return Open(null, parkName, serverPort, roles);
        }

        /// <summary>
        /// Listening on the net.tcp port of a PortSharing on the management port.
        /// </summary>
        public static ServerParkHosting Open(PortSharing sharing, string parkName, int serverPort, params string[] roles)
        {
            var hosting = new ServerParkHosting();
            ServerParkDefinitionLogic.DatabaseFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "ServerManager.db");
            new ServerParkDefinitionLogic().CreateServerParkDefinition(new ServerParkDefinition201603
            {
                Name = parkName,
                Location = Path.GetTempPath(),
                MasterAddress = string.Empty,
                Servers = new[] { new ServerDefinition3 { Name = "localhost", IPAddressV4 = string.Empty, IPAddressV6 = string.Empty, Port = serverPort, Binding = "http", Roles = roles } }
            });
            hosting._host = new ServiceHost(new DeployService());
            hosting._host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            string address = string.Format(ServiceNames.DeployAddress, "localhost", PritaNor.Blaise.Shared.Util.ConfigurationManager.ManagementCommunicationPort).Replace("http", "net.tcp");
            hosting._host.AddServiceEndpoint(typeof(IDeployService), new NetTcpBinding(SecurityMode.None), address,
                new Uri(sharing == null ? address : string.Format(ServiceNames.DeployAddress, "localhost", sharing.NetTcpPort).Replace("http", "net.tcp")));
            hosting._host.Open();
            return hosting;
        }

        public void Dispose()
        {
            _host.Close();
            ServerParkDefinitionLogic.DatabaseFile = _databaseFile;
        }
    }
}
