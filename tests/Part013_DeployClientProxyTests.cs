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
    public class Part013_DeployClientProxyTests
    {
        /// <summary>
        /// A minimal deploy service: the proxy's own class implements every deploy contract, and
        /// the two operations the tests call answer here instead of calling out.
        /// </summary>
        private class DeployService : DeployServiceClientProxy
        {
            public DeployService() : base("unused", 0, new BlaiseTokens(string.Empty, string.Empty)) { }

            public override InstrumentMeta[] GetListOfInstruments()
            {
                return new[] { new InstrumentMeta { InstrumentName = "Survey1" } };
            }

            public override ServerType GetServerType()
            {
                return ServerType.Master;
            }
        }

        private static readonly BlaiseTokens NoTokens = new BlaiseTokens(string.Empty, string.Empty);

        [Fact]
        public void Proxies_ListTheInstrumentsAndReadTheServerType()
        {
            int port;
            using (ServiceHosting.Open<IDeployService>(new DeployService(), ServiceNames.DeployAddress, out port))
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
            using (var host = new ServiceHost(new DeployService()))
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
