/*
 * Page-level suppress button in the 201506 contract. It is RouteItemsSuppressButton8 with its kind
 * fixed to PageSuppressButton.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201506)]
	public class PageSuppressButton8 : RouteItemsSuppressButton8, IPageSuppressButtonExplicit
	{
		public override ControlKind8 Kind => ControlKind8.PageSuppressButton;
	}
}
