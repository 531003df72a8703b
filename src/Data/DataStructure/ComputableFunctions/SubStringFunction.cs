using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// returns a particular part of a string.
	/// </summary>
	internal class SubStringFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		///  string containing the series of characters retrieved from the specified string starting at the specified position.
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			string result = string.Empty;
			string fieldValue = Convert.ToString(arguments[0]);
			int position = Convert.ToInt(arguments[1]) - 1;
			int numberOfChars = Convert.ToInt(arguments[2]);

			if (!string.IsNullOrEmpty(fieldValue))
			{
				// A position below 1 is clamped to the first character.
				position = Math.Max(position, 0);

				if (position + numberOfChars > fieldValue.Length)
				{
					// A length running past the end is cut to the rest of the string: "abcdef" at
					// 4 for 10 gives "def".
					numberOfChars = fieldValue.Length - position;
				}

				// A start past the end returns an empty string; a negative length still makes
				// Substring throw.
				if (position < fieldValue.Length)
				{
					result = fieldValue.Substring(position, numberOfChars);
				}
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
				return FunctionIdentifier.SubString;
			}
		}
	}
}
