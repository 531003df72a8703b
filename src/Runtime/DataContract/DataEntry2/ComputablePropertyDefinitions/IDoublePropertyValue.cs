/*
 * A constant property value carrying a single settable double.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	public interface IDoublePropertyValue : IConstantPropertyValue, IPropertyValue
	{
		double Value { get; set; }
	}
}
