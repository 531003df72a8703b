/*
 * A constant property value carrying one settable GridType, the same type as ITable.Grid.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IGridTypePropertyValue : IConstantPropertyValue, IPropertyValue
	{
		GridType Value { get; set; }
	}
}
