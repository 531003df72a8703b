/*
 * Checks, against a started server park, that the synchronous load-balancer proxy returns the
 * park's survey list and the asynchronous proxy returns the park's endpoints through a completion
 * event. The async call is started first, so both requests can be in flight at the same time. A
 * ManualResetEvent carries the async result back to the test thread.
 */
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.LoadBalancer.ClientProxy;
using PritaNor.Blaise.Security;
using Xunit;
using AsyncProxy = PritaNor.Blaise.Administer.LoadBalancer.ClientProxy.Async.LoadBalancerServiceClientProxy;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part015_LoadBalancerClientProxyTests
    {
        [Fact]
        public void Proxies_GetTheSurveysAndTheEndpointsOfAPark()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var tokens = new BlaiseTokens(string.Empty, string.Empty);
            var proxy = new LoadBalancerClientProxy(tokens) { CommunicationAddress = park.ExternalAddress };
            var asyncProxy = new AsyncProxy(new BasicHttpBinding(), park.ExternalAddress, tokens);
            var done = new ManualResetEvent(false);
            EndPointInfo2[] endpoints = null;
            // The handler stores the endpoints before it signals, so the test thread reads them
            // only after WaitOne has succeeded.
            asyncProxy.GetAllEndpointInfo3Completed += (sender, e) => { endpoints = e.AllEndpointInfo2; done.Set(); };

            asyncProxy.GetAllEndpointInfo3Async(ServerParkDomain.ParkName, ClientType.Web, ClientLocation.Internal, ClientPreferredBinding.Https, null);

            Assert.Equal("Sample", proxy.GetAllSurveyInfo(ServerParkDomain.ParkName).Single().Name);
            // Waits at most ten seconds; a timeout fails here instead of leaving endpoints null
            // for the next assertion.
            Assert.True(done.WaitOne(10000));
            Assert.Equal(park.ExternalPort, endpoints.Single(endpoint => endpoint.Name == "DATAENTRY").Port);
        }
    }
}
