/*
 * A constant property value whose brush is read through a getter method, with no setter.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IBrushPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		IBrush GetValue();
	}
}
