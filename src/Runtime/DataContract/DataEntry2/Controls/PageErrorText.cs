/*
 * Page-level error text in the 201412 contract. Everything comes from RouteItemsErrorText except
 * the fixed PageErrorText kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201412)]
	public class PageErrorText : RouteItemsErrorText, IPageErrorTextExplicit
	{
		public override ControlKind5 Kind => ControlKind5.PageErrorText;
	}
}
