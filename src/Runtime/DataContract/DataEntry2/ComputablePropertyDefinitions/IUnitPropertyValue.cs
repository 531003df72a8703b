/*
 * A constant property value carrying a single settable Unit.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IUnitPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		Unit Value { get; set; }
	}
}
