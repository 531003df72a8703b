/*
 * Page response in the 201506 namespace carrying an InterviewPage8 with the same surrounding
 * members as PageResponse7. Those members are the interview state, an ActionResult, the previous
 * page index, the navigation direction, parallels, InstrumentSettings3 and a key value. Only the
 * page type and the contract namespace differ, and the accessor members return the stored
 * properties.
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
	[DataContract(Namespace = Constants.RuntimeNamespace201506)]
	public class PageResponse8 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasKeyValue, IHasInstrumentSettings3, IHasGetInstrumentSettings, IHasNavigationInfo // 8
	{
		[DataMember]
		public InterviewState InterviewState { get; set; }

		[DataMember]
		public ActionResult Result { get; set; }
		public IInterviewPage PageItf { get { return Page; } }

		[DataMember]
		public int PreviousPageIndex { get; set; }
		[DataMember]
		public NavigationDirection NavigationDirection { get; set; }

		[DataMember]
		public InterviewPage8 Page { get; set; }

		[DataMember]
	    public ParallelInfo2[] Parallels { get; set; }

		[DataMember]
		public InstrumentSettings3 InstrumentSettings { get; set; }

		[DataMember]
		public string KeyValue { get; set; }
		/// <summary>
		/// Returns InstrumentSettings3 as IInstrumentSettings; null stays null, and no default
		/// settings are supplied.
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
