/*
 * Page-level suppress button for the 201511 contract. All its data comes from
 * RouteItemsSuppressButton201511; only the kind is fixed.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace20151101)]
	public class PageSuppressButton201511 : RouteItemsSuppressButton201511, IPageSuppressButtonExplicit
	{
		public override ControlKind201511 Kind => ControlKind201511.PageSuppressButton;
	}
}
