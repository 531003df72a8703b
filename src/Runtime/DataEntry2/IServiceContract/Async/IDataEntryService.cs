/*
 * Declares the most derived asynchronous data-entry contract, adding start-page, page and
 * void-response operations to everything inherited through IDataEntryServiceMarch201603. Each
 * operation is a Begin/End pair: Begin starts the call and hands back an IAsyncResult, the
 * callback fires on completion, and End must then be given that same IAsyncResult to obtain the
 * reply or rethrow a fault.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
	[ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2016/06", Name = "IDataEntryService")]
	public interface IDataEntryService : IDataEntryServiceMarch201603
	{
		/// <summary>
		/// IsOneWay = false makes this a request-reply call, so faults from the service surface in
		/// EndSendVoidResponse201606. The SendVoidResponse operations declared one-way in the base
		/// contracts give the caller no such fault.
		/// </summary>
		[OperationContract(AsyncPattern = true, IsOneWay = false)]
		IAsyncResult BeginSendVoidResponse201606(VoidResponseAction201606 action, AsyncCallback callback, object stateArgs);
		void EndSendVoidResponse201606(IAsyncResult result);

		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginGetStartResponse201606(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs);
		PageResponse201606 EndGetStartResponse201606(IAsyncResult result);

		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginGetPageResponse201606(PageResponseAction201606 action, AsyncCallback callback, object stateArgs);
		PageResponse201606 EndGetPageResponse201606(IAsyncResult result);
	}
}
