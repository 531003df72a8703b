/*
 * Joins the IDataEntryServiceNovember2015 and IDataEntryServiceJune2015 asynchronous contracts and
 * adds a start, a page and a stream operation. Each returns a 201603-suffixed reply type. Its
 * start operation takes GoToStartPageAction3, the request type also used by the 201511 and 201606
 * start operations.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    /// <summary>
    /// IDataEntryServiceNovember2015 already inherits IDataEntryServiceJune2015, so naming both
    /// merges to a single set of inherited operations.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2016/03", Name = "IDataEntryService")]
    public interface IDataEntryServiceMarch201603 : IDataEntryServiceNovember2015, IDataEntryServiceJune2015
    {
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse201603(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs);
	PageResponse201603 EndGetStartResponse201603(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse201603(PageResponseAction201603 action, AsyncCallback callback, object stateArgs);
	PageResponse201603 EndGetPageResponse201603(IAsyncResult result);

	/// <summary>
	/// Same StreamResponseAction request as the other stream operations, completing with
	/// StreamResponse201603.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStreamResponse201603(StreamResponseAction action, AsyncCallback callback, object stateArgs);
	StreamResponse201603 EndGetStreamResponse201603(IAsyncResult result);
    }
}
