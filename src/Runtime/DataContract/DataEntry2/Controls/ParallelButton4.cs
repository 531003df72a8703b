using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// report version 2014/03
	/// </summary>
	[DataContract(Namespace = "http://www.survey-schema.example/dataentry/2014/03")]
	public class ParallelButton4 : BindableButton4, IParallelButton4
	{
		/// <summary>
		/// Fixed per type and not a data member.
		/// </summary>
		public override ControlKind4 Kind { get { return ControlKind4.ParallelButton; } }

		/// <summary>
		/// This property defines the value as it is defined in the layout.
		/// </summary>
		/// <value>The reference.</value>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}
}
