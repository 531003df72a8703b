using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Computable function for selecting seconds from time data value.
	/// </summary>
	internal class SecondFunction : ValueFunction
	{
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Second;
			}
		}

		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// An expression containing the seconds as part of time.
		/// </returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentException">Argument is empty.</exception>
		/// <exception cref="InvalidCastException">The argument could not be casted.</exception>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			// Returns only the seconds part, from 0 to 59; milliseconds are dropped.
			return new IntegerExpressionValue(Convert.ToTime(arguments[0]).Second);
		}
	}
}
