/*
 * Base for computable functions whose result is computed from a whole data record.
 */
namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal abstract class RecordFunction : ComputableFunction
	{
		public abstract IExpressionValue Evaluate(IDataRecord record);
	}
}
