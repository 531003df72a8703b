/*
 * A constant property value whose rich text is read through a getter method, with no setter.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Common.TextMarkup;

	public interface IRichTextPropertyValue : IConstantPropertyValue, IPropertyValue
	{
		IRichText GetValue();
	}
}
