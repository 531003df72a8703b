/*
 * Adds a start-page and page pair returning PageResponse4 to IDataEntryServiceDecember2013's
 * asynchronous operations.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/03", Name = "IDataEntryService")]
    public interface IDataEntryServiceMarch2014 : IDataEntryServiceDecember2013
    {
	/// <summary>
	/// Takes the same GoToStartPageAction as the root contract's start operation; only the reply
	/// type PageResponse4 differs.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse4(GoToStartPageAction action, AsyncCallback callback, object stateArgs);
	PageResponse4 EndGetStartResponse4(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse4(PageResponseAction4 action, AsyncCallback callback, object stateArgs);
	PageResponse4 EndGetPageResponse4(IAsyncResult result);
    }
}
