/*
 * Page-level error text for the 201606 contract. Its kind is serialized, but the empty setter
 * keeps it PageErrorText after deserialization.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;

	[DataContract(Namespace = DataEntry.DataNamespace201606)]
	public class PageErrorText201606 : RouteItemsErrorText201606, IPageErrorText
	{
		[DataMember]
		public override ControlKind201606 Kind
		{
			get { return ControlKind201606.PageErrorText; }
			set {  }
		}
	}
}
