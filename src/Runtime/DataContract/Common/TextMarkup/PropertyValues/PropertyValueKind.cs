/*
 * Names the three kinds of property value (constant, condition or expression) that
 * IPropertyValue.Kind reports; Constant, being first, is the default value 0.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues
{
	public enum PropertyValueKind
	{
		Constant,
		Condition,
		Expression
	}
}
