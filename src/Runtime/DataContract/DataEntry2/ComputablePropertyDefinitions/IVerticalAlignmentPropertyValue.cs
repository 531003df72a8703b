/*
 * A constant property value carrying one settable VerticalAlignment, the type table cells use for
 * text alignment.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IVerticalAlignmentPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		VerticalAlignment Value { get; set; }
	}
}
