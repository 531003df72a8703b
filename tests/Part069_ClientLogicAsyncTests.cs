using System.ServiceModel;
using System.Threading;
using EndPointInfo = PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo;
using EndPointInfo2 = PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2;
using SurveyInfo = PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.ClientLogicAsync;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using Xunit;
using ClientType = PritaNor.Blaise.Runtime.ClientLogic.ClientType;
using Deploy = PritaNor.Blaise.Administer.DataContract.Deploy;

namespace PritaNor.Blaise.Tests.Runtime.ClientLogicAsync
{
    public class Part069_ClientLogicAsyncTests
    {
        /// <summary>
        /// The server park's load balancer: a December 2014 server whose resource and audit trail
        /// servers have names only the server park knows.
        /// </summary>
        private class LoadBalancerService : ILoadBalancerService
        {
            public Deploy.ClientPreferredBinding AskedBinding;

            public EndPointInfo[] GetAllEndpointInfo(string nameOfServerPark) { return new EndPointInfo[0]; }
            public SurveyInfo[] GetAllSurveyInfo(string nameOfServerPark) { return new SurveyInfo[0]; }
            public EndPointInfo2[] GetAllEndpointInfo2(string nameOfServerPark) { return new EndPointInfo2[0]; }
            public VersionResponse GetVersionResponse() { return new VersionResponse { CurrentVersion = new VersionInfo { Year = 2014, Month = 12 } }; }

            public EndPointInfo2[] GetAllEndpointInfo3(string nameOfServerPark, Deploy.ClientType clientType, Deploy.ClientLocation clientLocation, Deploy.ClientPreferredBinding clientPreferedBinding)
            {
                AskedBinding = clientPreferedBinding;
                return new[]
                {
                    new EndPointInfo2 { Name = "Resource", ServerName = "resource-server", Port = 8031, Binding = "http" },
                    new EndPointInfo2 { Name = "AuditTrail", ServerName = "audit-server", Port = 8032, Binding = "http" },
                };
            }
        }

        [Fact]
        public void ServerParkManager_FromTheLoadBalancer_ReachesEveryServerAtTheCommunicationAddress()
        {
            int port = TestPorts.Free();
            string communicationAddress = "http://localhost:" + port;
            var service = new LoadBalancerService();
            using (var host = new ServiceHost(service))
            {
                host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
                host.AddServiceEndpoint(typeof(ILoadBalancerService), new BasicHttpBinding(), string.Format(ServiceNames.LoadBalancerAddress, communicationAddress));
                host.Open();
                LoadBalancerLogic.CommunicationAddress = communicationAddress;
                var logic = new LoadBalancerLogicAsync(ClientType.Android, tokens: new BlaiseTokens("access", "refresh"));
                var done = new ManualResetEvent(false);
                GetServerParkLogicManagerCompletedEventArgs result = null;
                logic.GetServerParkLogicManagerCompleted += (sender, e) => { result = e; done.Set(); };

                logic.GetServerParkLogicManagerAsync("Park1", "mine");

                Assert.True(done.WaitOne(20000));
                Assert.Null(result.Error);
                Assert.Equal("mine", result.UserState);
                Assert.Equal(Deploy.ClientPreferredBinding.NetTcp, service.AskedBinding);
                var manager = result.ServerParkLogicManager;
                Assert.Equal("localhost", manager.ResourceEndPoint.ServerName);
                Assert.Equal(port, manager.AuditTrailEndPoint.Port);
                Assert.IsType<ResourceLogicAsync>(manager.CreateResourceLogic());
            }
        }
    }
}
