/*
 * Page-level error text for the 201603 contract. It inherits all its data from
 * RouteItemsErrorText201603 and only pins its kind to PageErrorText.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;

	[DataContract(Namespace = DataEntry.DataNamespace201603)]
	public class PageErrorText201603 : RouteItemsErrorText201603, IPageErrorTextExplicit
	{
		public override ControlKind201603 Kind => ControlKind201603.PageErrorText;
	}
}
