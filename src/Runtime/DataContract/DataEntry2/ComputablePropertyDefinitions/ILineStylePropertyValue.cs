/*
 * A constant property value carrying one settable LineStyle, the type IShapeElement uses for its
 * stroke style.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface ILineStylePropertyValue : IConstantPropertyValue, IPropertyValue
	{
		LineStyle Value { get; set; }
	}
}
