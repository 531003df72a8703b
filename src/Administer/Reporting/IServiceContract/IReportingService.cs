using System;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Administer.Reporting.IServiceContract
{
    /// <summary>
    /// The reporting service of a server park, current version: the June 2015 operations.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/reporting/2016/06", Name = "IReportingService")]
    public interface IReportingService : IReportingServiceJune2015
    {
    }

    /// <summary>
    /// Reporting information of one instrument in a server park, and the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/reporting/2015/06", Name = "IReportingService")]
    public interface IReportingServiceJune2015
    {
        [OperationContract]
        ReportingInfo GetReportingInfoForSurvey(Guid instrumentId, string serverpark);

        [OperationContract]
        VersionResponse GetVersionResponse();
    }
}
