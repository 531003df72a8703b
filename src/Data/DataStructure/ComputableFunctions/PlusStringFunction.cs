using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// String addition (concatenation) function.
	/// </summary>
	public class PlusStringFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// String containing the result of the plus operation.
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			// Both arguments are cast straight to StringExpressionValue, so any other value type
			// throws InvalidCastException instead of being converted.
			return new StringExpressionValue(((StringExpressionValue)arguments[0]).Value + ((StringExpressionValue)arguments[1]).Value);
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.PlusString;
			}
		}
	}
}
