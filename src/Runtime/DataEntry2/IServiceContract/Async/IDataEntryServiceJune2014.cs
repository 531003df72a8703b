/*
 * Extends IDataEntryServiceMarch2014 with one more asynchronous start-page and page operation
 * pair, both completing with PageResponse5.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/06", Name = "IDataEntryService")]
    public interface IDataEntryServiceJune2014 : IDataEntryServiceMarch2014
    {
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse5(GoToStartPageAction action, AsyncCallback callback, object stateArgs);
	PageResponse5 EndGetStartResponse5(IAsyncResult result);

	/// <summary>
	/// PageResponseAction4 is also the request type of BeginGetPageResponse4 in the base contract.
	/// Only the operation name and the reply type tell the two calls apart.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse5(PageResponseAction4 action, AsyncCallback callback, object stateArgs);
	PageResponse5 EndGetPageResponse5(IAsyncResult result);
    }
}
