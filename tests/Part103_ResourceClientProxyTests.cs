/*
 * Hosts a ResourceService on a local port and talks to it through both the synchronous and the
 * event-based asynchronous client proxies at once. The instrument comes from the resource service
 * tests' deployment helper, placed in a fresh temp folder that is removed after the host is
 * closed. The synchronous call fetches a Dutch text while the asynchronous version request is
 * still outstanding. The request's completion handler stores the response and sets an event, which
 * the test waits on for up to ten seconds.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.ClientProxy;
using PritaNor.Blaise.Runtime.Resource.ClientProxy.Async;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part103_ResourceClientProxyTests
    {
        [Fact]
        public void Proxies_GetTheTextsAndTheVersionOfTheResourceService()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.Directory.CreateDirectory(folder);
            Guid id = Part007_ResourceServiceTests.DeployInstrument(folder);
            var service = new ResourceService();
            int port;
            using (ServiceHosting.Open<IResourceService>(service, ServiceNames.Resource2Address, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var proxy = new ResourceServiceClientProxy("localhost", port, tokens);
                // The async proxy gets an explicit basic HTTP binding and an address built from
                // the same address format and port the host used.
                var asyncProxy = new ResourceServiceClientProxyAsync(new BasicHttpBinding(),
                    new EndpointAddress(string.Format(ServiceNames.Resource2Address, "localhost", port)), tokens);
                var done = new ManualResetEvent(false);
                VersionResponse version = null;
                // The handler is attached before the call starts, so the completion cannot be
                // missed.
                asyncProxy.GetVersionResponseCompleted += (sender, e) => { version = e.VersionResponse; done.Set(); };

                asyncProxy.GetVersionResponseAsync();
                TextResponse texts = proxy.GetTexts(new TextRequest { InstrumentId = id, LanguageId = "NLD", ResourceSetName = "", TextNames = new Dictionary<string, string> { { "Next", null } } });

                // Text items are keyed by text name and language joined with a bar, "Next|NLD".
                Assert.Equal("Volgende", texts.Items["Next|NLD"].Content);
                Assert.True(done.WaitOne(10000));
                Assert.Equal(2013, version.MinimumVersion.Year);
            }
            System.IO.Directory.Delete(folder, true);
        }
    }
}
