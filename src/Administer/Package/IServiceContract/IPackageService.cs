using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace PritaNor.Blaise.Administer.Package.IServiceContract
{
    /// <summary>
    /// The REST package service: lists the packages it holds, hands one out as a stream and takes
    /// uploaded data.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/package/2013/03", Name = "IPackageService")]
    public interface IPackageService
    {
        [OperationContract]
        [WebGet(UriTemplate = "DownloadPackage/{name}")]
        Stream DownloadPackage(string name);

        /// <summary>
        /// The stream is the request body; gives the number of bytes received.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "UploadData/{name}/{id}")]
        int UploadData(Stream stream, string name, string id);

        [OperationContract]
        [WebGet(UriTemplate = "GetAllPackages")]
        string[] GetAllPackages();
    }
}
