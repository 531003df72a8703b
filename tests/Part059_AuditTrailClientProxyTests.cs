using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy.Async;
using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    [Collection(NetTcpLast.Name)]
    public class Part059_AuditTrailClientProxyTests
    {
        /// <summary>
        /// A minimal audit trail service that keeps the key values it is given per instrument.
        /// </summary>
        private static object AuditTrailService()
        {
            var keyValues = new List<string>();
            return ServiceStub.For<IAuditTrailService>(new Dictionary<string, Func<object[], object>>
            {
                { "SpecifyKeyValue201606", args => { keyValues.Add((string)args[2]); return null; } },
                { "SpecifyKeyValue", args => { keyValues.Add((string)args[2]); return null; } },
                { "GetKeyValues", args => keyValues.ToArray() }
            });
        }

        [Fact]
        public void Proxy_StoresAndReadsTheKeyValuesOfAnInstrument()
        {
            int port;
            using (ServiceHosting.Open<IAuditTrailService>(AuditTrailService(), ServiceNames.AuditTrailAddress, out port))
            {
                var proxy = new AuditTrailServiceClientProxy("localhost", port, new BlaiseTokens(string.Empty, string.Empty));

                proxy.SpecifyKeyValue201606(Guid.NewGuid(), Guid.NewGuid(), "1001");

                Assert.Equal(new[] { "1001" }, proxy.GetKeyValues(Guid.NewGuid()));
            }
        }

        [Fact]
        public void AsyncProxy_StoresTheKeyValueAndReportsItsCompletion()
        {
            int port;
            using (ServiceHosting.Open<IAuditTrailService>(AuditTrailService(), ServiceNames.AuditTrailAddress, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var asyncProxy = new AuditTrailServiceClientProxyAsync(new BasicHttpBinding(),
                    new EndpointAddress(string.Format(ServiceNames.AuditTrailAddress, "localhost", port)), tokens);
                var done = new ManualResetEvent(false);
                Exception error = new Exception("not completed");
                asyncProxy.SpecifyKeyValueCompleted += (sender, e) => { error = e.Error; done.Set(); };

                asyncProxy.SpecifyKeyValueAsync(Guid.NewGuid(), Guid.NewGuid(), "3003");

                Assert.True(done.WaitOne(10000));
                Assert.Null(error);
                Assert.Equal(new[] { "3003" }, new AuditTrailServiceClientProxy("localhost", port, tokens).GetKeyValues(Guid.NewGuid()));
            }
        }

        [Fact]
        public void ServerParkProxy_FindsTheAuditTrailServerThroughTheDeployService()
        {
            int port;
            using (ServiceHosting.Open<IAuditTrailService>(AuditTrailService(), ServiceNames.AuditTrailAddress, out port))
            using (ServerParkHosting.Open("Park1", port, "AUDITTRAIL"))
            {
                var proxy = new AuditTrailServiceServerParkClientProxy("Park1", new BlaiseTokens(string.Empty, string.Empty));

                proxy.SpecifyKeyValue201606(Guid.NewGuid(), Guid.NewGuid(), "2002");

                Assert.Equal(port, proxy.Port);
                Assert.Equal(new[] { "2002" }, proxy.GetKeyValues(Guid.NewGuid()));
            }
        }
    }
}
