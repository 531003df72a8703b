/*
 * Page-level suppress button for the 201603 contract. All its data comes from
 * RouteItemsSuppressButton201603; only the kind is fixed.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201603)]
	public class PageSuppressButton201603 : RouteItemsSuppressButton201603, IPageSuppressButtonExplicit
	{
		public override ControlKind201603 Kind => ControlKind201603.PageSuppressButton;
	}
}
