using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Administer.Package.IServiceContract;

namespace PritaNor.Blaise.Administer.Package.ClientProxy
{
    /// <summary>
    /// WCF client of the package service for the synchronous proxy.
    /// </summary>
    public class PackageServiceClient : ClientBase<IPackageService>
    {
        public PackageServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public string[] GetAllPackages()
        {
            return Channel.GetAllPackages();
        }
    }
}
