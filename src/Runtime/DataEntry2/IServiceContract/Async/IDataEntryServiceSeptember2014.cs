/*
 * Extends IDataEntryServiceJune2014 asynchronously with two void-response sends and a start/page
 * pair returning PageResponse6. The two sends take the same VoidResponseAction2 but differ in
 * whether a reply comes back.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/09", Name = "IDataEntryService")]
    public interface IDataEntryServiceSeptember2014 : IDataEntryServiceJune2014
    {
	/// <summary>
	/// One-way: the End method returns as soon as the message is sent, without waiting for the
	/// service or hearing of its faults.
	/// </summary>
	[OperationContract(AsyncPattern = true, IsOneWay = true)]
	IAsyncResult BeginSendVoidResponse2(VoidResponseAction2 action, AsyncCallback callback, object stateArgs);
	void EndSendVoidResponse2(IAsyncResult result);

	/// <summary>
	/// Request-reply with the same action type. End blocks until the service answers, so processing
	/// errors are seen, even though no value is returned.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetVoidResponse2(VoidResponseAction2 action, AsyncCallback callback, object stateArgs);
	void EndGetVoidResponse2(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse6(GoToStartPageAction2 action, AsyncCallback callback, object stateArgs);
	PageResponse6 EndGetStartResponse6(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse6(PageResponseAction5 action, AsyncCallback callback, object stateArgs);
	PageResponse6 EndGetPageResponse6(IAsyncResult result);
    }
}
