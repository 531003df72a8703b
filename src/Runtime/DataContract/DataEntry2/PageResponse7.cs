/*
 * Page response in the 201409 namespace with the same members and interfaces as PageResponse6,
 * except that Page is an InterviewPage7. It serializes the interview state, an ActionResult, the
 * previous page index, the navigation direction, parallels, InstrumentSettings3 and a key value.
 * PageItf and the accessors only return stored properties.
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
	[DataContract(Namespace = Constants.RuntimeNamespace201409)]
	public class PageResponse7 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasKeyValue, IHasInstrumentSettings3, IHasGetInstrumentSettings, IHasNavigationInfo // 7
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		/// <summary>
		/// Computed from Page on each read and not serialized, so changing Page changes what
		/// PageItf returns.
		/// </summary>
		public IInterviewPage PageItf { get { return Page; } }

		[DataMember]
		public int PreviousPageIndex { get; set; }
		[DataMember]
		public NavigationDirection NavigationDirection { get; set; }

		[DataMember]
		public InterviewPage7 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings3 InstrumentSettings { get; set; }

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
