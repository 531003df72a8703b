using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace PritaNor.Blaise.Administer.Package.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of the package service's list operation, on the same name, namespace
    /// and address as the synchronous form.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/package/2013/03", Name = "IPackageService")]
    public interface IPackageService
    {
        [OperationContract(AsyncPattern = true)]
        [WebGet(UriTemplate = "GetAllPackages")]
        IAsyncResult BeginGetAllPackages(AsyncCallback callback, object asyncState);

        string[] EndGetAllPackages(IAsyncResult result);
    }
}
