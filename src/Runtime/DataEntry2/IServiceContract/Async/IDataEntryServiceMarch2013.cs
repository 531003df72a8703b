/*
 * Root asynchronous data-entry contract with four request-reply operations: start page, void
 * response, page and data rows. Each derived contract in this namespace builds on it. Every
 * operation is a Begin/End pair that a client starts, completes through the callback, and finishes
 * by passing the IAsyncResult to the matching End method.
 */
using System;
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async
{
    /// <summary>
    /// Every contract here uses the same Name, "IDataEntryService", and differs only in Namespace.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2013/03", Name = "IDataEntryService")]
    public interface IDataEntryServiceMarch2013
    {
	/// <summary>
	/// With AsyncPattern the operation is named after the Begin method minus its "Begin" prefix, so
	/// the End method has to keep the same suffix. Operation names must also stay distinct across
	/// the whole inherited set, which is why derived contracts append numbers.
	/// </summary>
	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetStartResponse(GoToStartPageAction action, AsyncCallback callback, object stateArgs);
	StartResponse EndGetStartResponse(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetVoidResponse(VoidResponseAction action, AsyncCallback callback, object stateArgs);
	VoidResponse EndGetVoidResponse(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetPageResponse(PageResponseAction action, AsyncCallback callback, object stateArgs);
	PageResponse EndGetPageResponse(IAsyncResult result);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginGetDataRowsResponse(DataRowsResponseAction action, AsyncCallback callback, object stateArgs);
	DataRowsResponse EndGetDataRowsResponse(IAsyncResult result);
    }
}
