using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// the square of an integer.
	/// </summary>
	internal class SqrIntFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// An value expression containing the square of the integer value.
		/// </returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentException">Argument is empty.</exception>
		/// <exception cref="InvalidCastException">The argument could not be casted.</exception>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			decimal integer = Convert.ToInteger(arguments[0]);
			// The square is computed in decimal, so large values throw OverflowException rather
			// than wrapping.
			return new IntegerExpressionValue(integer * integer);
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.SqrInt;
			}
		}
	}
}
