/*
 * Adds an asynchronous stream operation and another start/page pair returning PageResponse8, on
 * top of IDataEntryServiceDecember2014.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2015/06", Name = "IDataEntryService")]
    public interface IDataEntryServiceJune2015 : IDataEntryServiceDecember2014
    {
	/// <summary>
	/// StreamResponseAction is reused by the stream operations in IDataEntryServiceNovember2015 and
	/// IDataEntryServiceMarch201603, which return StreamResponse201511 and StreamResponse201603.
	/// The request type stays the same across all three and only the reply type changes, so editing
	/// StreamResponseAction affects every one of them.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStreamResponse(StreamResponseAction action, AsyncCallback callback, object stateArgs);
	StreamResponse EndGetStreamResponse(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse8(GoToStartPageAction2 action, AsyncCallback callback, object stateArgs);
	PageResponse8 EndGetStartResponse8(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse8(PageResponseAction7 action, AsyncCallback callback, object stateArgs);
	PageResponse8 EndGetPageResponse8(IAsyncResult result);
    }
}
