/*
 * A property value computed from a settable Expression201606; unlike the constant kinds it does
 * not extend IConstantPropertyValue.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using Common.Expressions;

	public interface IExpressionPropertyValue : IPropertyValue
	{
		Expression201606 Expression { get; set; }
	}
}
