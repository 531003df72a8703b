/*
 * Page response in the 201603 namespace with the same members as the 201511 response. The
 * differences are that Result is an ActionResult2 and Page is an InterviewPage201603. The using
 * aliases name the two versioned types used for Result and InstrumentSettings, and the interface
 * accessors return the stored properties unchanged.
 */
using System.Runtime.Serialization;

using DataEntry_ActionResult_2 = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2;
using DataEntry_InstrumentSettings_3 = PritaNor.Blaise.Runtime.DataContract.Common.Instrument.InstrumentSettings3;

using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201603)]
	public class PageResponse201603 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasKeyValue, IHasInstrumentSettings3, IHasGetInstrumentSettings, IHasNavigationInfo
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public DataEntry_ActionResult_2 Result { get; set; }
		public IInterviewPage PageItf { get { return Page; } }

		[DataMember]
		public int PreviousPageIndex { get; set; }
		[DataMember]
		public NavigationDirection NavigationDirection { get; set; }

		[DataMember]
		public InterviewPage201603 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public DataEntry_InstrumentSettings_3 InstrumentSettings { get; set; }

		[DataMember]
		public string KeyValue { get; set; }
		public IInstrumentSettings GetInstrumentSettings()
		{
			return this.InstrumentSettings;
		}
		/// <summary>
		/// Result is an ActionResult2 but is returned as IActionResult, so ActionResult2 must
		/// implement that interface for this to compile.
		/// </summary>
		public IActionResult GetResult()
		{
			return this.Result;
		}
	}
}
