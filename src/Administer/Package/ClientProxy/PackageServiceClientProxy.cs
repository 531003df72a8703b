/*
 * Synchronous package proxy marked obsolete. Its only constructor throws, so subclasses chaining
 * to it cannot be created either. Only GetAllPackages has a body: it builds a BasicHttpBinding
 * client from CommunicationAddress and runs the call through ClientCommunicationAction.Using.
 */
using System;
using System.IO;
using System.ServiceModel;
using PritaNor.Blaise.Administer.Package.IServiceContract;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Administer.Package.ClientProxy
{
    [Obsolete("Use the async proxy")]
    public class PackageServiceClientProxy : IPackageService
    {
        public PackageServiceClientProxy()
        {
            throw new NotSupportedException();
        }

        public string CommunicationAddress { get; set; }

        public Stream DownloadPackage(string name)
        {
            throw new NotImplementedException();
        }

        public int UploadData(Stream stream, string name, string id)
        {
            throw new NotImplementedException();
        }

        public string[] GetAllPackages()
        {
            var client = CreateProxy();
            string[] result = null;
            // The lambda writes result, so it stays null unless the delegate runs.
            ClientCommunicationAction.Using<PackageServiceClient>(client, x => result = x.GetAllPackages());
            return result;
        }

        protected virtual PackageServiceClient CreateProxy()
        {
            var binding = new BasicHttpBinding();
            // string.Format inserts a null CommunicationAddress as an empty string.
            var address = new EndpointAddress(string.Format(Constants.ServiceNames.PackageAddress, CommunicationAddress));
            return new PackageServiceClient(binding, address);
        }
    }
}
