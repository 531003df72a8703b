/*
 * Adds asynchronous page and start operations returning PageResponse2, a one-way void send, and a
 * parameterless version query to the root contract. The operation names match those of the
 * synchronous IDataEntryServiceSeptember2013, and both share the same contract namespace.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2013/09", Name = "IDataEntryService")]
    public interface IDataEntryServiceSeptember2013 : IDataEntryServiceMarch2013
    {
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse2(GoToStartPageAction action, AsyncCallback callback, object stateArgs);
	PageResponse2 EndGetStartResponse2(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse2(PageResponseAction2 action, AsyncCallback callback, object stateArgs);
	PageResponse2 EndGetPageResponse2(IAsyncResult result);

	/// <summary>
	/// IsOneWay means no reply message is sent, so EndSendVoidResponse must return void. It
	/// completes once the message is sent, and service faults never reach the caller.
	/// </summary>
	[OperationContract(AsyncPattern = true, IsOneWay = true)]
	IAsyncResult BeginSendVoidResponse(VoidResponseAction action, AsyncCallback callback, object stateArgs);
	void EndSendVoidResponse(IAsyncResult result);

	/// <summary>
	/// Takes no action argument: a Begin call here carries only the callback and state, and End
	/// yields the VersionResponse.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object stateArgs);
	VersionResponse EndGetVersionResponse(IAsyncResult result);
    }
}
