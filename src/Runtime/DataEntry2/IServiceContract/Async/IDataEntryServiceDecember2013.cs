/*
 * Adds a start-page and a page operation to the combined asynchronous contracts below it, each as
 * a Begin/End pair whose End returns PageResponse3.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    /// <summary>
    /// IDataEntryServiceSeptember2013 already inherits IDataEntryServiceMarch2013. Naming it here
    /// again still yields one copy of its members.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2013/12", Name = "IDataEntryService")]
    public interface IDataEntryServiceDecember2013 : IDataEntryServiceSeptember2013, IDataEntryServiceMarch2013
    {
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse3(GoToStartPageAction action, AsyncCallback callback, object stateArgs);
	PageResponse3 EndGetStartResponse3(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse3(PageResponseAction3 action, AsyncCallback callback, object stateArgs);
	PageResponse3 EndGetPageResponse3(IAsyncResult result);
    }
}
