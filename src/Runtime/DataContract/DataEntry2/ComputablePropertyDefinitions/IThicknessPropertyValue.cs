/*
 * A constant property value carrying one settable Thickness, the type tables and cells use for
 * margins and border widths.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Layout.Types;

	public interface IThicknessPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		Thickness Value { get; set; }
	}
}
