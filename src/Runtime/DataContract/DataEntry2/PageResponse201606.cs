/*
 * Page response in the 201606 namespace carrying the interview state, an ActionResult2 result,
 * navigation data and an InterviewPage201606. It also carries parallels, InstrumentSettings201606,
 * a key value, an instrument URL and a web data entry client string. All of these are data
 * members, while PageItf and the two accessor methods are computed and return stored properties as
 * interfaces.
 */
using System.Runtime.Serialization;

using DataEntry_ActionResult_2 = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2;
using DataEntry_InstrumentSettings_201606 = PritaNor.Blaise.Runtime.DataContract.Common.Instrument.InstrumentSettings201606;

using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201606)]
	public class PageResponse201606 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasKeyValue, IHasInstrumentSettings201606, IHasGetInstrumentSettings, IHasNavigationInfo, IHasInstrumentURL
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

		/// <summary>
		/// Typed as InterviewPage201606, so callers holding this response can use the page's
		/// getters such as GetRules and GetShortcuts. PageItf exposes the same object as
		/// IInterviewPage.
		/// </summary>
		[DataMember]
		public InterviewPage201606 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public DataEntry_InstrumentSettings_201606 InstrumentSettings { get; set; }

		[DataMember]
		public string KeyValue { get; set; }

		/// <summary>
		/// InstrumentURL and WebDataEntryClient are serialized as given, and nothing here checks or
		/// builds them.
		/// </summary>
		[DataMember]
		public string InstrumentURL { get; set; }

			[DataMember]
			public string WebDataEntryClient { get; set; }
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
