/*
 * Page-level error text for the 201511 contract. It inherits all its data from
 * RouteItemsErrorText201511 and only pins its kind to PageErrorText.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;

	[DataContract(Namespace = DataEntry.DataNamespace20151101)]
	public class PageErrorText201511 : RouteItemsErrorText201511, IPageErrorTextExplicit
	{
		public override ControlKind201511 Kind => ControlKind201511.PageErrorText;
	}
}
