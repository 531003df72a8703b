using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Returns the square root of a number.
	/// </summary>
	public class SqrtFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// A real | value containing value representing the squrare root of given value. 
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
            decimal real = Convert.ToReal(arguments[0]);
            // A negative input is reported as a computation error and returns the default real
            // marked Erroneous, not NaN.
            if (real >= 0)
                return new RealExpressionValue(new decimal(Math.Sqrt((Double)real)));
		
            NotifyComputationError(real);
            return ExpressionContext.GetDefaultValue(ExpressionType.Real, ExpressionStatus.Erroneous);
        }
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Sqrt;
			}
		}
	}
}
