using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// returns the string representation of time and particular format.
	/// </summary>
	internal class TimeToStrFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// a string based on the time and format
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			DateTime fieldValue = Convert.ToTime(arguments[0]);

			string format = (arguments.Count > 1 && !string.IsNullOrEmpty(Convert.ToString(arguments[1])))
					? Convert.ToString(arguments[1]) : "H:mm";

			// With no format provider this uses the current culture; an invalid custom format
			// throws FormatException.
			return new StringExpressionValue(fieldValue.ToString(format));
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.TimeToStr;
			}
		}
	}
}
