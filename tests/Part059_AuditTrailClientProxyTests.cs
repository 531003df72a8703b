/*
 * Checks two audit-trail client proxies against a started server park. The asynchronous proxy
 * sends a key value over basic HTTP and raises its completed event without an error. The
 * server-park proxy reaches the audit-trail service through the park and reports the port it used.
 */
using System;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy.Async;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel with each other.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part059_AuditTrailClientProxyTests
    {
        [Fact]
        public void AsyncProxy_StoresTheKeyValueAndReportsItsCompletion()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var tokens = new BlaiseTokens(string.Empty, string.Empty);
            var asyncProxy = new AuditTrailServiceClientProxyAsync(new BasicHttpBinding(),
                new EndpointAddress(string.Format(ServiceNames.AuditTrailAddress, "localhost", park.ExternalPort)), tokens);
            var done = new ManualResetEvent(false);
            Exception error = new Exception("not completed");
            // The error starts non-null, so if the event never fires, the null check fails as well
            // as the wait.
            asyncProxy.SpecifyKeyValueCompleted += (sender, e) => { error = e.Error; done.Set(); };

            asyncProxy.SpecifyKeyValueAsync(Guid.NewGuid(), Guid.NewGuid(), "3003");

            // Waits up to ten seconds for the completed event.
            Assert.True(done.WaitOne(10000));
            Assert.Null(error);
        }

        [Fact]
        public void ServerParkProxy_FindsTheAuditTrailServerThroughTheDeployService()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            park.RunClient(() =>
            {
                var proxy = new AuditTrailServiceServerParkClientProxy(ServerParkDomain.ParkName, new BlaiseTokens(string.Empty, string.Empty));

                proxy.SpecifyKeyValue201606(Guid.NewGuid(), Guid.NewGuid(), "2002");

                // The proxy ends up on the configured external communication port.
                Assert.Equal(PritaNor.Blaise.Shared.Util.ConfigurationManager.ExternalCommunicationPort, proxy.Port);
            });
        }
    }
}
