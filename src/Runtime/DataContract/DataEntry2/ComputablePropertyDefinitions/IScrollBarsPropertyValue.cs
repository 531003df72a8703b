/*
 * A constant property value carrying a single settable ScrollBars value, a type distinct from
 * ScrollBarVisibility.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IScrollBarsPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		ScrollBars Value { get; set; }
	}
}
