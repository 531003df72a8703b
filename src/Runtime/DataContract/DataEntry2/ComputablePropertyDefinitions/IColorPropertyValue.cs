/*
 * A constant property value carrying a single settable Color.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IColorPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		Color Value { get; set; }
	}
}
