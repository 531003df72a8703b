using System.Linq;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.LoadBalancer.ClientProxy;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using Xunit;
using AsyncProxy = PritaNor.Blaise.Administer.LoadBalancer.ClientProxy.Async.LoadBalancerServiceClientProxy;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part015_LoadBalancerClientProxyTests
    {
        /// <summary>
        /// A minimal load balancer: one data entry server per park, reached with the binding the
        /// client prefers.
        /// </summary>
        private class LoadBalancerService : ILoadBalancerService
        {
            public EndPointInfo[] GetAllEndpointInfo(string nameOfServerPark) { return new EndPointInfo[0]; }
            public SurveyInfo[] GetAllSurveyInfo(string nameOfServerPark) { return new[] { new SurveyInfo { Name = nameOfServerPark + "/Survey1" } }; }
            public EndPointInfo2[] GetAllEndpointInfo2(string nameOfServerPark) { return new EndPointInfo2[0]; }
            public VersionResponse GetVersionResponse() { return new VersionResponse(); }

            public EndPointInfo2[] GetAllEndpointInfo3(string nameOfServerPark, ClientType clientType, ClientLocation clientLocation, ClientPreferredBinding clientPreferedBinding)
            {
                return new[] { new EndPointInfo2 { ServerName = "server1", Port = 8033, Binding = clientPreferedBinding.ToString() } };
            }
        }

        [Fact]
        public void Proxies_GetTheSurveysAndTheEndpointsOfAPark()
        {
            string communicationAddress = "http://localhost:" + TestPorts.Free();
            using (var host = new ServiceHost(new LoadBalancerService()))
            {
                host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
                host.AddServiceEndpoint(typeof(ILoadBalancerService), new BasicHttpBinding(), string.Format(ServiceNames.LoadBalancerAddress, communicationAddress));
                host.Open();
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var proxy = new LoadBalancerClientProxy(tokens) { CommunicationAddress = communicationAddress };
                var asyncProxy = new AsyncProxy(new BasicHttpBinding(), communicationAddress, tokens);
                var done = new ManualResetEvent(false);
                EndPointInfo2[] endpoints = null;
                asyncProxy.GetAllEndpointInfo3Completed += (sender, e) => { endpoints = e.AllEndpointInfo2; done.Set(); };

                asyncProxy.GetAllEndpointInfo3Async("Park1", ClientType.Web, ClientLocation.Internal, ClientPreferredBinding.Https, null);

                Assert.Equal("Park1/Survey1", proxy.GetAllSurveyInfo("Park1").Single().Name);
                Assert.True(done.WaitOne(10000));
                Assert.Equal("Https", endpoints.Single().Binding);
            }
        }
    }
}
