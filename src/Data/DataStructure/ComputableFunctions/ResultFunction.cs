/*
 * Returns the integer Result held by the External object passed in, wrapped as an integer value.
 * The argument list is not read.
 */
namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

	internal class ResultFunction : ExternalFunction
	{
		public override IExpressionValue Evaluate(External external, IExpressionValueCollection arguments)
		{
			return new IntegerExpressionValue(external.Result);
		}

		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Result;
			}
		}
	}
}
