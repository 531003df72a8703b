/*
 * Page response contract in the 201309 namespace that serializes the interview state, the action
 * result, the page, the parallels and the instrument settings. It implements IPageResponse2 rather
 * than the IPageResponse and IInterviewResponse pair used by the other versioned responses. Its
 * interface accessors return the serialized properties.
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
	[DataContract(Namespace=Constants.RuntimeNamespace201309)]
	public class PageResponse2 : IPageResponse2, IHasParallels2, IHasGetInstrumentSettings
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		/// <summary>
		/// This property has no DataMember, so it is not serialized. It returns the current Page
		/// value typed as IInterviewPage.
		/// </summary>
		public IInterviewPage PageItf { get { return Page; } }

		[DataMember]
		public InterviewPage2 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings InstrumentSettings { get; set; }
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
