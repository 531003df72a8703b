/*
 * Page-level suppress button in the 201412 contract. It is RouteItemsSuppressButton with its kind
 * fixed to PageSuppressButton.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201412)]
	public class PageSuppressButton : RouteItemsSuppressButton, IPageSuppressButtonExplicit
	{
		public override ControlKind5 Kind => ControlKind5.PageSuppressButton;
	}
}
