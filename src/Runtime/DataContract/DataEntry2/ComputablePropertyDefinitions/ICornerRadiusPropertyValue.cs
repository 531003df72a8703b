/*
 * A constant property value carrying one settable CornerRadius from the layout types.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface ICornerRadiusPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		CornerRadius Value { get; set; }
	}
}
