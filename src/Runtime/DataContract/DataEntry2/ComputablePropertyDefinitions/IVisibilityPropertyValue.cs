/*
 * A constant property value carrying a single settable Visibility from the layout types.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IVisibilityPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		Visibility Value { get; set; }
	}
}
