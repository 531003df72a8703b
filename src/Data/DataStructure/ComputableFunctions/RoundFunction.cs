using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Computable function for rounding reals to integers.
	/// </summary>
	internal class RoundFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// An integer containing value of rounding operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentException">Argument is empty.</exception>
		/// <exception cref="InvalidCastException">The argument could not be casted.</exception>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			// Midpoints round away from zero: 2.5 gives 3 and -2.5 gives -3, where banker's
			// rounding would give 2 and -2.
			return new IntegerExpressionValue(System.Math.Round(Convert.ToReal(arguments[0]), MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Round;
			}
		}
	}
}
