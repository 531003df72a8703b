using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Function for converting a string to a time.
	/// </summary>
	internal class StrToTimeFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// a time expressionbased on the string and format (if present)
		/// </returns>
		/// <exception cref="ArgumentNullException">Argument is null.</exception>
		/// <exception cref="ArgumentException">Argument is empty.</exception>
		/// <exception cref="InvalidCastException">The argument could not be casted.</exception>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			string fieldValue = Convert.ToString(arguments[0]);

			if (!string.IsNullOrEmpty(fieldValue))
			{
                string format = (arguments.Count > 1 && !string.IsNullOrEmpty(Convert.ToString(arguments[1])))
					? Convert.ToString(arguments[1]) : "H:mm";

				DateTime dateValue;
                // Explicit separators, since DateTimeFormatInfo.DateSeparator is unreliable for the invariant culture
                System.Globalization.DateTimeFormatInfo provider = new System.Globalization.DateTimeFormatInfo { DateSeparator = "/", TimeSeparator = ":" };
                if (DateTime.TryParseExact(fieldValue, format, provider, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out dateValue))
				{
					// The date part is not taken from the string; TryParseExact gives the current
					// date when the format has no date.
					return new TimeExpressionValue(dateValue);
				}
								
				// Unlike dates, there is no lenient fallback; any string that does not fit the
				// format is Erroneous.
				return ExpressionContext.GetDefaultValue(ExpressionType.Time, ExpressionStatus.Erroneous);
			}
			else
			{
				return ExpressionContext.GetDefaultValue(ExpressionType.Time, ExpressionStatus.Erroneous);
			}
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.StrToTime;
			}
		}
	}
}
