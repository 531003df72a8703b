/*
 * Page response in the 201406 namespace that extends the PageResponse4 members with navigation
 * data and a key value. It carries an InterviewPage5 and InstrumentSettings2. The previous page
 * index, navigation direction and key value are serialized alongside the page, while PageItf and
 * the accessor methods are computed and not serialized.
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
	[DataContract(Namespace=Constants.RuntimeNamespace201406)]
	public class PageResponse5 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasInstrumentSettings2, IHasGetInstrumentSettings, IHasKeyValue, IHasNavigationInfo
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		public IInterviewPage PageItf { get { return Page; } }
		/// <summary>
		/// A plain int with no range check, serialized separately from any index held by Page.
		/// </summary>
		[DataMember]
		public int PreviousPageIndex { get; set; }
		[DataMember]
		public NavigationDirection NavigationDirection { get; set; }

		[DataMember]
		public InterviewPage5 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings2 InstrumentSettings { get; set; }

		/// <summary>
		/// Serialized as given and may be null, since nothing here validates it.
		/// </summary>
		[DataMember]
		public string KeyValue { get; set; }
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
