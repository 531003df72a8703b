using System.Threading;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.ClientLogicAsync;
using PritaNor.Blaise.Security;
using Xunit;
using ClientType = PritaNor.Blaise.Runtime.ClientLogic.ClientType;

namespace PritaNor.Blaise.Tests.Runtime.ClientLogicAsync
{
    public class Part069_ClientLogicAsyncTests
    {
        [Fact]
        public void ServerParkManager_FromTheLoadBalancer_ReachesEveryServerAtTheCommunicationAddress()
        {
            using (var park = new ServerParkDomain())
            {
                LoadBalancerLogic.CommunicationAddress = park.ExternalAddress;
                var logic = new LoadBalancerLogicAsync(ClientType.Android, tokens: new BlaiseTokens("access", "refresh"));
                var done = new ManualResetEvent(false);
                GetServerParkLogicManagerCompletedEventArgs result = null;
                logic.GetServerParkLogicManagerCompleted += (sender, e) => { result = e; done.Set(); };

                logic.GetServerParkLogicManagerAsync(ServerParkDomain.ParkName, "mine");

                Assert.True(done.WaitOne(20000));
                Assert.Null(result.Error);
                Assert.Equal("mine", result.UserState);
                var manager = result.ServerParkLogicManager;
                // (the park lists its ADMIN server on the management port)
                Assert.All(manager.EndPoints, endPoint => Assert.Equal(park.ExternalPort, endPoint.Port));
                Assert.IsType<ResourceLogicAsync>(manager.CreateResourceLogic());
            }
        }
    }
}
