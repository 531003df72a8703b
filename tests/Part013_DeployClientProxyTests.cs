using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.ClientProxy;
using PritaNor.Blaise.Administer.Deploy.ClientProxy.Async;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    [Collection(NetTcpLast.Name)]
    public class Part013_DeployClientProxyTests
    {
        /// <summary>
        /// A minimal deploy service: one instrument, and this server is the master.
        /// </summary>
        private static object DeployService()
        {
            return ServiceStub.For<IDeployService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetListOfInstruments", args => new[] { new InstrumentMeta { InstrumentName = "Survey1" } } },
                { "GetServerType", args => ServerType.Master }
            });
        }

        private static readonly BlaiseTokens NoTokens = new BlaiseTokens(string.Empty, string.Empty);

        [Fact]
        public void Proxies_ListTheInstrumentsAndReadTheServerType()
        {
            int port;
            using (ServiceHosting.Open<IDeployService>(DeployService(), ServiceNames.DeployAddress, out port))
            {
                var proxy = new DeployServiceClientProxy("localhost", port, NoTokens);
                var asyncProxy = new DeployServiceClientSuperProxy(new BasicHttpBinding(), string.Format(ServiceNames.DeployAddress, "localhost", port), NoTokens);
                var done = new ManualResetEvent(false);
                InstrumentMeta[] instruments = null;
                asyncProxy.GetListOfInstrumentsCompleted += (sender, e) => { instruments = e.Instruments; done.Set(); };

                asyncProxy.GetListOfInstrumentsAsync(null);

                Assert.Equal(ServerType.Master, proxy.GetServerType());
                Assert.Equal("Survey1", proxy.GetListOfInstruments().Single().InstrumentName);
                Assert.True(done.WaitOne(10000));
                Assert.Equal("Survey1", instruments.Single().InstrumentName);
            }
        }

        [Fact]
        public void SetupTcp_CallsTheServiceOverNetTcp()
        {
            int port = TestPorts.Free();
            using (var host = new ServiceHost(DeployService()))
            {
                host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
                host.AddServiceEndpoint(typeof(IDeployService), new NetTcpBinding(SecurityMode.None),
                                        string.Format(ServiceNames.DeployAddress, "localhost", port).Replace("http", "net.tcp"));
                host.Open();
                var proxy = new DeployServiceClientProxy("localhost", port, NoTokens);

                proxy.SetupTcp("Blaise Administer", 1200000, 1200000);

                Assert.Equal(ServerType.Master, proxy.GetServerType());
            }
        }
    }
}
