/*
 * A constant property value carrying a single settable bool.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	public interface IBooleanPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		bool Value { get; set; }
	}
}
