using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Function that searches for substring.
	/// </summary>
	internal class PositionFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		///  An integer containing the position of the substring found in the specified string. The search starts at the specified start position if such value is used.
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			// Positions are 1-based, and 0 means not found or an empty string or substring.
			int index = 0;
			string substring = Convert.ToString(arguments[0]);
			string value = Convert.ToString(arguments[1]);

			if (!String.IsNullOrEmpty(substring) && !String.IsNullOrEmpty(value))
			{
				int startPosition = 0;

				if (arguments.Count == 3)
				{
					// The start argument is 1-based; a start of 0 or less becomes negative here
					// and returns 0.
					startPosition = Convert.ToInt(arguments[2]) - 1;
				}

				if (startPosition >= 0 && startPosition <= value.Length)
				{
					// IndexOf gives -1 on no match, so adding 1 yields 0; a match at the first
					// character yields 1.
					index = value.IndexOf(substring, startPosition, StringComparison.Ordinal) + 1;
				}
			}

			return new IntegerExpressionValue(index);
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.Position;
			}
		}
	}
}
