using System;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Administer.Reporting.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of the reporting contract: the same names and namespaces as the
    /// synchronous form, so both meet on the wire.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/reporting/2016/06", Name = "IReportingService")]
    public interface IReportingService : IReportingServiceJune2015
    {
    }

    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/reporting/2015/06", Name = "IReportingService")]
    public interface IReportingServiceJune2015
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetReportingInfoForSurvey(Guid instrumentId, string serverpark, AsyncCallback callback, object asyncState);

        ReportingInfo EndGetReportingInfoForSurvey(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object asyncState);

        VersionResponse EndGetVersionResponse(IAsyncResult result);
    }
}
