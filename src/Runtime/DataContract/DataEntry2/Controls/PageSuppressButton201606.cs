/*
 * Page-level suppress button for the 201606 contract. Its kind is serialized, and the empty setter
 * keeps it PageSuppressButton after deserialization.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201606)]
	public class PageSuppressButton201606 : RouteItemsSuppressButton201606, IPageSuppressButton
	{
		[DataMember]
		public override ControlKind201606 Kind
		{
			get { return ControlKind201606.PageSuppressButton; }
			set {  }
		}
	}
}
