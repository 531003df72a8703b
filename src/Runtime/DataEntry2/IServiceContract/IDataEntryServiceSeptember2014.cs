/*
 * Synchronous contract extending IDataEntryServiceJune2014 with two void-response calls and a
 * start/page pair returning PageResponse6.
 */
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/09", Name = "IDataEntryService")]
    public interface IDataEntryServiceSeptember2014 : IDataEntryServiceJune2014
    {
	/// <summary>
	/// Fire-and-forget send of VoidResponseAction2: there is no reply, so service-side failures are
	/// not reported back.
	/// </summary>
	[OperationContract(IsOneWay = true)]
	void SendVoidResponse2(VoidResponseAction2 action);

	/// <summary>
	/// Takes the same action as SendVoidResponse2 but waits for a VoidResponse reply.
	/// </summary>
	[OperationContract]
	VoidResponse GetVoidResponse2(VoidResponseAction2 action);

	[OperationContract]
	PageResponse6 GetStartResponse6(GoToStartPageAction2 action);

	[OperationContract]
	PageResponse6 GetPageResponse6(PageResponseAction5 action);
    }
}
