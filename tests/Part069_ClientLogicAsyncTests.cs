/*
 * Runs the asynchronous client logic against the started server park. The load balancer logic,
 * pointed at the park's external address, hands back a server park logic manager in a completed
 * event. From that manager the tests create resource and data entry logic. Each asynchronous step
 * signals an event that the test thread waits on, with a time limit, before it checks the result.
 */
using System;
using System.Threading;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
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
            ServerParkDomain park = ServerParkDomain.Started;
            // The communication address is static, so it is set before the logic is created.
            LoadBalancerLogic.CommunicationAddress = park.ExternalAddress;
            var logic = new LoadBalancerLogicAsync(ClientType.Android, tokens: new BlaiseTokens("access", "refresh"));
            var done = new ManualResetEvent(false);
            GetServerParkLogicManagerCompletedEventArgs result = null;
            logic.GetServerParkLogicManagerCompleted += (sender, e) => { result = e; done.Set(); };

            // The user state "mine" has to come back unchanged in the completed arguments.
            logic.GetServerParkLogicManagerAsync(ServerParkDomain.ParkName, "mine");

            Assert.True(done.WaitOne(20000));
            Assert.Null(result.Error);
            Assert.Equal("mine", result.UserState);
            var manager = result.ServerParkLogicManager;
            // (the park lists its ADMIN server on the management port)
            Assert.All(manager.EndPoints, endPoint => Assert.Equal(park.ExternalPort, endPoint.Port));
            Assert.IsType<ResourceLogicAsync>(manager.CreateResourceLogic());
        }

        // An interview on the sample survey runs against the park's data entry service (097 in the server park
        // stand-in): the start page, then the next one after an answer.
        [Fact]
        public void AnInterviewRunsAgainstTheDataEntryServiceOfThePark()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            LoadBalancerLogic.CommunicationAddress = park.ExternalAddress;
            var loadBalancer = new LoadBalancerLogicAsync(ClientType.Android, tokens: new BlaiseTokens("access", "refresh"));
            // An AutoResetEvent resets after releasing each wait, so the same event serves the
            // park lookup, the start page and the next page in turn.
            var done = new AutoResetEvent(false);
            GetServerParkLogicManagerCompletedEventArgs parkManager = null;
            loadBalancer.GetServerParkLogicManagerCompleted += (sender, e) => { parkManager = e; done.Set(); };
            loadBalancer.GetServerParkLogicManagerAsync(ServerParkDomain.ParkName, null);
            Assert.True(done.WaitOne(20000));
            DataEntryLogic logic = parkManager.ServerParkLogicManager.CreateDataEntryLogic();
            GetDataEntryResponseCompletedEventArgs response = null;
            // Start and page completions write to the same variable, which holds whichever step
            // finished last.
            logic.StartPageCompleted += (sender, e) => { response = e; done.Set(); };
            logic.PageCompleted += (sender, e) => { response = e; done.Set(); };

            logic.GetStartResponseAsync(Guid.Parse(ServerParkDomain.SurveyId), null, null, null, null, '=', "Sample", null);

            Assert.True(done.WaitOne(30000));
            Assert.Null(response.Error);
            Assert.Equal("Name", response.NewState.LayoutModelState.ActiveFieldName);
            RenderState state = response.NewState;
            // Answers Name and asks for the next page with only that field listed; the route moves
            // on to Age.
            state.Fields.GetField("Name").DataValue.Assign("Anna");
            logic.GetPageResponseAsync(state, new NextPageAction(), new[] { "Name" });
            Assert.True(done.WaitOne(30000));
            Assert.Null(response.Error);
            Assert.Equal("Age", response.NewState.LayoutModelState.ActiveFieldName);
        }
    }
}
