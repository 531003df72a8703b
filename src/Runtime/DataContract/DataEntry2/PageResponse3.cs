/*
 * Page response in the 201312 namespace carrying the interview state, an ActionResult, an
 * InterviewPage3, parallels and InstrumentSettings2. Unlike PageResponse2 it implements
 * IPageResponse and IInterviewResponse, and it has no navigation data or key value.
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
	[DataContract(Namespace=Constants.RuntimeNamespace201312)]
	public class PageResponse3 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasInstrumentSettings2, IHasGetInstrumentSettings
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		/// <summary>
		/// Computed from Page and not serialized, so it is null whenever Page is null.
		/// </summary>
		public IInterviewPage PageItf { get { return Page; } }

		[DataMember]
		public InterviewPage3 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings2 InstrumentSettings { get; set; }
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
