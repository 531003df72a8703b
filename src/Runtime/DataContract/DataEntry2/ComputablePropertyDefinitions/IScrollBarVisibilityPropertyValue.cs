/*
 * A constant property value carrying a single settable ScrollBarVisibility from the layout types.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IScrollBarVisibilityPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		ScrollBarVisibility Value { get; set; }
	}
}
