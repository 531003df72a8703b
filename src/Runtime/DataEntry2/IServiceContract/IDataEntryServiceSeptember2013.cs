/*
 * Synchronous counterpart of the asynchronous IDataEntryServiceSeptember2013. It extends
 * IDataEntryServiceMarch2013 in this namespace with page, start, one-way void and version
 * operations, each returning its reply directly.
 */
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2013/09", Name = "IDataEntryService")]
    public interface IDataEntryServiceSeptember2013 : IDataEntryServiceMarch2013
    {
	[OperationContract]
	PageResponse2 GetPageResponse2(PageResponseAction2 action);

	[OperationContract]
	PageResponse2 GetStartResponse2(GoToStartPageAction action);

	/// <summary>
	/// One-way, so the call returns once the message is sent and no fault from the service reaches
	/// the caller.
	/// </summary>
	[OperationContract(IsOneWay = true)]
	void SendVoidResponse(VoidResponseAction action);

	[OperationContract]
	VersionResponse GetVersionResponse();
    }
}
