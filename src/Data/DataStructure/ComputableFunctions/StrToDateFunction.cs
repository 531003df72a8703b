using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Converts a string to a date function.
	/// </summary>
	internal class StrToDateFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// a date beased on the string and format (if present)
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
					? Convert.ToString(arguments[1]) : "d-M-yyyy";

				DateTime dateValue;
                // Explicit separators, since DateTimeFormatInfo.DateSeparator is unreliable for the invariant culture
                System.Globalization.DateTimeFormatInfo provider = new System.Globalization.DateTimeFormatInfo { DateSeparator = "/", TimeSeparator = ":" };
                if (DateTime.TryParseExact(fieldValue, format, provider, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out dateValue))
				{
					return new DateExpressionValue(dateValue);
				}

				// When exact parsing fails, the string is split on space, slash, point or hyphen
				// and must give exactly three parts.
				char[] chars = new char[] { ' ', '/', '.', '-' };
				string[] dateArray = fieldValue.Split(chars);

				if (dateArray.Length == 3)
				{
					try
					{
						// The positions of d, m and y in the format decide which part is day,
						// month and year.
						int day = format.ToLower().IndexOf("d");
						int month = format.ToLower().IndexOf("m");
						int year = format.ToLower().IndexOf("y");

						// Day first is read as day-month-year, whichever of month or year comes
						// next.
						if ((day < month) && (day < year))
						{
							dateValue = new DateTime(System.Convert.ToInt32(dateArray[2]), System.Convert.ToInt32(dateArray[1]), System.Convert.ToInt32(dateArray[0]), 0, 0, 0, 0);
						}
						else if ((month < day) && (day < year))
						{
							dateValue = new DateTime(System.Convert.ToInt32(dateArray[2]), System.Convert.ToInt32(dateArray[0]), System.Convert.ToInt32(dateArray[1]), 0, 0, 0, 0);
						}
						else if ((year < month) && (month < day))
						{
							dateValue = new DateTime(System.Convert.ToInt32(dateArray[0]), System.Convert.ToInt32(dateArray[1]), System.Convert.ToInt32(dateArray[2]), 0, 0, 0, 0);
						}

						// A format with none of these orders returns DateTime.MinValue as a valid
						// date, not an error.
						return new DateExpressionValue(dateValue);
					}
					catch (Exception)
					{
						return ExpressionContext.GetDefaultValue(ExpressionType.Date, ExpressionStatus.Erroneous);
					}
				}
				else
				{
					return ExpressionContext.GetDefaultValue(ExpressionType.Date, ExpressionStatus.Erroneous);
				}
			}
			else
			{
				return ExpressionContext.GetDefaultValue(ExpressionType.Date, ExpressionStatus.Erroneous);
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
				return FunctionIdentifier.StrToDate;
			}
		}
	}
}
