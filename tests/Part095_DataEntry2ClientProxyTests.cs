using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry2.ClientProxy;
using PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async;
using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part095_DataEntry2ClientProxyTests
    {
        /// <summary>
        /// The synchronous contract is hosted; the asynchronous proxy reaches it through the
        /// Begin/End form of the same operation, so both forms must meet on the wire.
        /// </summary>
        [Fact]
        public void Proxies_GetTheStartPageFromTheService()
        {
            var service = ServiceStub.For<IDataEntryService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetStartResponse201606", args => new PageResponse201606 { PreviousPageIndex = ((GoToStartPageAction3)args[0]).LockID.Length } }
            });
            int port;
            using (ServiceHosting.Open<IDataEntryService>(service, ServiceNames.DataEntry2Address, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var proxy = new DataEntryServiceClientProxy("localhost", port, tokens);
                var asyncProxy = new DataEntryServiceClientProxyAsync(new BasicHttpBinding(),
                    new EndpointAddress(string.Format(ServiceNames.DataEntry2Address, "localhost", port)), tokens);
                var done = new ManualResetEvent(false);
                PageResponse201606 asyncPage = null;

                asyncProxy.GetStartResponse201606Async(new GoToStartPageAction3 { LockID = "lock1" }, null, (sender, e) => { asyncPage = e.PageResponse; done.Set(); });

                Assert.Equal(3, proxy.GetStartResponse201606(new GoToStartPageAction3 { LockID = "abc" }).PreviousPageIndex);
                Assert.True(done.WaitOne(10000));
                Assert.Equal(5, asyncPage.PreviousPageIndex);
            }
        }
    }
}
