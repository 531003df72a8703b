/*
 * A property value chosen by a condition expression, with separate then and else values. Both
 * branches are themselves IPropertyValue, so either one may be another conditional and conditions
 * can nest.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Common.Expressions;

	public interface IConditionalPropertyValue : IPropertyValue
	{
		IExpression GetCondition();
		IPropertyValue GetThenValue();
		IPropertyValue GetElseValue();
	}
}
