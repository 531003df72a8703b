/*
 * Carries a settable FontInfo, but unlike its siblings it does not extend IPropertyValue, so it
 * reports no Kind.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Common.LayoutFormatInfo;

	public interface IFontPropertyValue
	{
		FontInfo Value { get; set; }
	}
}
