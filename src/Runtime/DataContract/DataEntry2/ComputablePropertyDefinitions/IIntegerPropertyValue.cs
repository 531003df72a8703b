/*
 * A constant property value carrying a single settable int.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	public interface IIntegerPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		int Value { get; set; }
	}
}
