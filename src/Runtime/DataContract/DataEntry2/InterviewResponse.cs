/*
 * Abstract base contract for interview responses that carries the interview state and an action
 * result. The KnownType list lets the DataContractSerializer accept each listed response class
 * wherever an InterviewResponse is declared.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    [DataContract(Namespace = Constants.RuntimeNamespace201303)]
    [KnownType(typeof(StartResponse))]
	[KnownType(typeof(DataResponse))]
	[KnownType(typeof(PageResponse))]
	[KnownType(typeof(BasePageResponse))]
	[KnownType(typeof(DataRowsResponse))]
	[KnownType(typeof(VoidResponse))]
    public abstract class InterviewResponse : PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse
	{
	[DataMember]
	public InterviewState InterviewState { get; set; }

	[DataMember]
	public ActionResult Result { get; set; }
	/// <summary>
	/// Exposes Result through IActionResult, and a null Result is returned as null.
	/// </summary>
	public IActionResult GetResult()
	{
		return this.Result;
	}
	}
}
