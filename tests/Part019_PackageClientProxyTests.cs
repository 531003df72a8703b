using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;
using PritaNor.Blaise.Administer.Package.ClientProxy.Async;
using PritaNor.Blaise.Administer.Package.IServiceContract;
using PritaNor.Blaise.Constants;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part019_PackageClientProxyTests
    {
        /// <summary>
        /// A minimal REST package service holding two packages.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class PackageService : IPackageService
        {
            public Stream DownloadPackage(string name) { return new MemoryStream(); }
            public int UploadData(Stream stream, string name, string id) { return 0; }
            public string[] GetAllPackages() { return new[] { "Survey1.bpkg", "Survey2.bpkg" }; }
        }

        [Fact]
        public void AsyncProxy_ListsThePackagesOverRest()
        {
            string communicationAddress = "http://localhost:" + TestPorts.Free();
            using (var host = new WebServiceHost(new PackageService()))
            {
                host.AddServiceEndpoint(typeof(IPackageService), new WebHttpBinding(), string.Format(ServiceNames.PackageAddress, communicationAddress));
                host.Open();
                var proxy = new PackageServiceClientProxy(new WebHttpBinding(), communicationAddress);
                var done = new ManualResetEvent(false);
                string[] packages = null;
                proxy.GetAllPackagesCompleted += (sender, e) => { packages = e.Result; done.Set(); };

                proxy.GetAllPackagesAsync(null);

                Assert.True(done.WaitOne(10000));
                Assert.Equal(new[] { "Survey1.bpkg", "Survey2.bpkg" }, packages);
            }
        }
    }
}
