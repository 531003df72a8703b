/*
 * A constant property value carrying a single settable HorizontalAlignment from the layout types.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IHorizontalAlignmentPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		HorizontalAlignment Value { get; set; }
	}
}
