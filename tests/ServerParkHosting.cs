using System;
using System.Collections.Generic;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// The deploy service of this machine, as the server-park proxies (113) reach it: over
    /// net.tcp on the ManagementCommunicationPort of the tests' app.config, giving one server park
    /// whose single server holds the given roles on the given port.
    /// </summary>
    internal static class ServerParkHosting
    {
        public static ServiceHost Open(string parkName, int serverPort, params string[] roles)
        {
            return Open(null, parkName, serverPort, roles);
        }

        /// <summary>
        /// Listening on the net.tcp port of a PortSharing on the management port.
        /// </summary>
        public static ServiceHost Open(PortSharing sharing, string parkName, int serverPort, params string[] roles)
        {
            var park = new ServerParkDefinition201603
            {
                Name = parkName,
                Servers = new[] { new ServerDefinition3 { Name = "localhost", Port = serverPort, Binding = "http", Roles = roles } }
            };
            var service = ServiceStub.For<IDeployService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetVersionResponse", args => new VersionResponse { CurrentVersion = new VersionInfo { Year = 2016, Month = 3 } } },
                { "GetServerParkDefinition201603", args => ((ServerParkDefinition201603)args[0]).Name == parkName ? park : null }
            });
            var host = new ServiceHost(service);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            string address = string.Format(ServiceNames.DeployAddress, "localhost", PritaNor.Blaise.Shared.Util.ConfigurationManager.ManagementCommunicationPort).Replace("http", "net.tcp");
            host.AddServiceEndpoint(typeof(IDeployService), new NetTcpBinding(SecurityMode.None), address,
                new Uri(sharing == null ? address : string.Format(ServiceNames.DeployAddress, "localhost", sharing.NetTcpPort).Replace("http", "net.tcp")));
            host.Open();
            return host;
        }
    }
}
