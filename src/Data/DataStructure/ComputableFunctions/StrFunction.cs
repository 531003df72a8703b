using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Function for converting a value into a string.
	/// </summary>
	internal class StrFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// a string containing string representation of the given value
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			decimal real = Convert.ToReal(arguments[0]);

			System.Globalization.NumberFormatInfo formatInfo = new System.Globalization.NumberFormatInfo();
			// The decimal separator is fixed to a point, whatever the device culture.
			formatInfo.NumberDecimalSeparator = ".";
			int decimals = 0;
			int total = 0;

			if (arguments.Count >= 2)
			{
				total = Convert.ToInt(arguments[1]);
			}

			if (arguments.Count == 3)
			{
				// Decimals are used only when all three arguments are given; with two the value is
				// rounded to a whole number.
				decimals = Convert.ToInt(arguments[2]);
			}
						
			formatInfo.NumberDecimalDigits = decimals;
			// "F" with NumberDecimalDigits 2 formats 3.456 as "3.46".
			string result = real.ToString("F", formatInfo);
				
			// Padding adds leading spaces up to total width but never truncates: 3.5 with total 6
			// and 1 decimal gives "   3.5".
			if (result.Length < total)
			{
                result = new String(' ', total - result.Length) + result;
			}

			return new StringExpressionValue(result);
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Str;
			}
		}
	}
}
