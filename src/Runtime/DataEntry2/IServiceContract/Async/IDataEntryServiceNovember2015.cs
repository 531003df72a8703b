/*
 * Extends IDataEntryServiceJune2015 with asynchronous start, page and stream operations whose
 * replies carry the 201511 types. The start call takes GoToStartPageAction3.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2015/11", Name = "IDataEntryService")]
    public interface IDataEntryServiceNovember2015 : IDataEntryServiceJune2015
    {
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse201511(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs);
	PageResponse201511 EndGetStartResponse201511(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse201511(PageResponseAction201511 action, AsyncCallback callback, object stateArgs);
	PageResponse201511 EndGetPageResponse201511(IAsyncResult result);

	/// <summary>
	/// Operation name GetStreamResponse201511 keeps it distinct from the inherited
	/// GetStreamResponse, although both take StreamResponseAction.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStreamResponse201511(StreamResponseAction action, AsyncCallback callback, object stateArgs);
	StreamResponse201511 EndGetStreamResponse201511(IAsyncResult result);
    }
}
