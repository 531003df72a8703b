/*
 * Hands the whole argument list to the search of the supplied External object and wraps the
 * Boolean it returns as an expression value.
 */
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class SearchFunction : ExternalFunction
	{
		public override IExpressionValue Evaluate(External external, IExpressionValueCollection arguments)
		{
			return new BoolExpressionValue(external.Search(arguments));
		}

		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Search;
			}
		}
	}
}
