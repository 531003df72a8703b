/*
 * Page response in the 201403 namespace with the same members and interfaces as PageResponse3.
 * Only the page type, InterviewPage4 instead of InterviewPage3, and the contract namespace differ.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace=Constants.RuntimeNamespace201403)]
	public class PageResponse4 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasInstrumentSettings2, IHasGetInstrumentSettings
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		/// <summary>
		/// Not serialized, and returns whatever Page holds typed as IInterviewPage.
		/// </summary>
		public IInterviewPage PageItf { get { return Page; } }

		[DataMember]
		public InterviewPage4 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings2 InstrumentSettings { get; set; }
		/// <summary>
		/// Returns InstrumentSettings2 through IInstrumentSettings, and a null property gives null.
		/// </summary>
		public IInstrumentSettings GetInstrumentSettings()
		{
			return this.InstrumentSettings;
		}
		public IActionResult GetResult()
		{
			return this.Result;
		}
	}
}
