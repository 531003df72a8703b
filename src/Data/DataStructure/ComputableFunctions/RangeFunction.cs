/*
 * Base for computable functions evaluated from one value and a range collection instead of an
 * argument list.
 */
namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal abstract class RangeFunction : ComputableFunction
	{
		public abstract IExpressionValue Evaluate(IExpressionValue value, PritaNor.Blaise.Meta.Runtime.Types.IRangeCollection rangeCollection);
	}
}
