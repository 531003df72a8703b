/*
 * Raises the first integer to the power of the second through double arithmetic, then truncates
 * toward zero. A negative exponent such as 2 to the -1 gives 0.5, which truncates to 0.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class PowerIntFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new IntegerExpressionValue(new decimal(Math.Truncate(Math.Pow(Convert.ToInt(arguments[0]), Convert.ToInt(arguments[1])))));
		}

		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.PowerInt;
			}
		}
	}
}
