/*
 * Page response in the 201511 namespace that adds navigation data, meaning the previous page index
 * and the direction of travel, and a key value. These are serialized alongside the page, the
 * parallels and InstrumentSettings3. PageItf, GetInstrumentSettings and GetResult are not data
 * members and return the stored properties.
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
	[DataContract(Namespace = Constants.RuntimeNamespace201511)]
	public class PageResponse201511 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasKeyValue, IHasInstrumentSettings3, IHasGetInstrumentSettings, IHasNavigationInfo
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		public IInterviewPage PageItf { get { return Page; } }

		/// <summary>
		/// Serialized independently of Page, and nothing here checks it against the index of the
		/// page being sent.
		/// </summary>
		[DataMember]
		public int PreviousPageIndex { get; set; }
		[DataMember]
		public NavigationDirection NavigationDirection { get; set; }

		[DataMember]
		public InterviewPage201511 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings3 InstrumentSettings { get; set; }

		[DataMember]
		public string KeyValue { get; set; }
		/// <summary>
		/// InstrumentSettings3 is handed out as IInstrumentSettings, so its richer members are only
		/// visible through the property itself.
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
