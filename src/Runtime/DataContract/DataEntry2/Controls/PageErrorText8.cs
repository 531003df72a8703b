/*
 * Page-level error text in the 201506 contract. It is RouteItemsErrorText8 with its kind fixed to
 * PageErrorText.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201506)]
	public class PageErrorText8 : RouteItemsErrorText8, IPageErrorTextExplicit
	{
		public override ControlKind8 Kind => ControlKind8.PageErrorText;
	}
}
