/*
 * Adds start-page and page operations returning PageResponse7 to the asynchronous contract chain,
 * as Begin/End pairs.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    /// <summary>
    /// IDataEntryServiceSeptember2014 already derives from IDataEntryServiceJune2014. Listing both
    /// merges them, so the June2014 operations appear only once.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/12", Name = "IDataEntryService")]
    public interface IDataEntryServiceDecember2014 : IDataEntryServiceSeptember2014, IDataEntryServiceJune2014
    {
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse7(GoToStartPageAction2 action, AsyncCallback callback, object stateArgs);
	PageResponse7 EndGetStartResponse7(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse7(PageResponseAction6 action, AsyncCallback callback, object stateArgs);
	PageResponse7 EndGetPageResponse7(IAsyncResult result);
    }
}
