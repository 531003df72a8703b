// Stand-in for the REST package service of the server park (a host this project does not hold): it hands out
// the package of a survey deployed to this park, as DeployLogic keeps it, and lists the packages it holds.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Package.IServiceContract;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class PackageService : IPackageService
    {
        /// <summary>
        /// The package's bytes; an unknown survey gets 404.
        /// </summary>
        public Stream DownloadPackage(string name)
        {
            InstrumentDownloadMessage package = new DeployLogic().GetInstrument(new InstrumentDownloadRequestMessage { Meta = new InstrumentMeta { InstrumentName = name } });
            if (package == null)
            {
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
                return null;
            }
            return package.FileByteStream;
        }

        public int UploadData(Stream stream, string name, string id)
        {
            throw new NotSupportedException();
        }

        public string[] GetAllPackages()
        {
            return new DeployLogic().GetListOfInstruments().Select(instrument => instrument.InstrumentName + ".bpkg").ToArray();
        }
    }
}
