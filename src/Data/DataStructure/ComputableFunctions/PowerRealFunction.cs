/*
 * Computes the power in double precision and converts the result back to decimal. A negative base
 * with a fractional exponent gives NaN, which the decimal constructor rejects by throwing.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class PowerRealFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new RealExpressionValue(new decimal(Math.Pow((double)Convert.ToReal(arguments[0]), (double)Convert.ToReal(arguments[1]))));
		}

		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.PowerReal;
			}
		}
	}
}
