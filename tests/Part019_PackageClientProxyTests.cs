/*
 * Asks the started server park's management port for its packages over a REST binding, using the
 * asynchronous proxy, and expects the list to hold only the sample package. The completion handler
 * stores the result and then signals the test thread, which waits up to ten seconds.
 */
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Administer.Package.ClientProxy.Async;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part019_PackageClientProxyTests
    {
        [Fact]
        public void AsyncProxy_ListsThePackagesOverRest()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var proxy = new PackageServiceClientProxy(new WebHttpBinding(), "http://localhost:" + park.ManagementPort);
            var done = new ManualResetEvent(false);
            string[] packages = null;
            proxy.GetAllPackagesCompleted += (sender, e) => { packages = e.Result; done.Set(); };

            proxy.GetAllPackagesAsync(null);

            Assert.True(done.WaitOne(10000));
            Assert.Equal(new[] { "Sample.bpkg" }, packages);
        }
    }
}
