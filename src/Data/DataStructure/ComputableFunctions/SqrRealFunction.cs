using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// the square of a real.
	/// </summary>
	internal class SqrRealFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// value expression containing square of real value.
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			decimal real = Convert.ToReal(arguments[0]);
			// The square is computed in decimal; values above about 2.8e14 make the multiplication
			// throw OverflowException.
			return new RealExpressionValue(real * real);
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.SqrReal;
			}
		}
	}
}
