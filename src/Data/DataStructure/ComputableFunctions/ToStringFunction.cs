/*
 * Renders any expression value as a string by switching on its expression type, and types without
 * a case give an empty string. Dates and times are handed to their own conversion functions with
 * the same argument list, so a second argument reaches them as a format.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class ToStringFunction : ValueFunction
	{
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			string result = "";
			switch (arguments[0].ExpressionType)
			{
				case ExpressionType.Boolean:
					BoolExpressionValue boolValue = arguments[0] as BoolExpressionValue;
					result = boolValue.Value ? "TRUE" : "FALSE";
					break;

				case ExpressionType.Classification:
					ClassificationExpressionValue classifValue = arguments[0] as ClassificationExpressionValue;
					result = classifValue.Value;
					break;

				case ExpressionType.String:
					StringExpressionValue stringValue = arguments[0] as StringExpressionValue;
					result = stringValue.Value;
					break;

				case ExpressionType.Date:
					DateToStrFunction dateToStr = new DateToStrFunction();
					StringExpressionValue date = dateToStr.Evaluate(arguments) as StringExpressionValue;
					result = date.Value;
					break;

				// Enumerations are written as their stored number, not as any label.
				case ExpressionType.Enumeration:
					EnumerationExpressionValue enumValue = arguments[0] as EnumerationExpressionValue;
					int enum_int = enumValue.Value;
					result = enum_int.ToString();
					break;

				// Integer and real values use decimal.ToString with no format. That follows the
				// current culture, so the decimal separator can differ between machines.
				case ExpressionType.Integer:
					IntegerExpressionValue intValue = arguments[0] as IntegerExpressionValue;
					result = intValue.Value.ToString();
					break;

				case ExpressionType.Real:
					RealExpressionValue realValue = arguments[0] as RealExpressionValue;
					result = realValue.Value.ToString();
					break;

				// Each element is followed by a comma, and the last comma is replaced by the
				// closing bracket: {1,3} goes through "(1,3," to "(1,3)". An empty set stays an
				// empty string.
				case ExpressionType.Set:
					SetExpressionValue setValue = arguments[0] as SetExpressionValue;
					if (setValue.Value.Length > 0)
					{
						result = "(";

						foreach (int item in setValue.Value)
						{
							result += item + ",";
						}

						result = result.Substring(0, result.Length - 1) + ")";
					}
					break;

				// Without a non-empty second argument, the time conversion uses the H:mm format,
				// giving for example 9:05 or 14:30.
				case ExpressionType.Time:
					TimeToStrFunction timeToStr = new TimeToStrFunction();
					StringExpressionValue time = timeToStr.Evaluate(arguments) as StringExpressionValue;
					result = time.Value;
					break;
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
				return FunctionIdentifier.ToString;
			}
		}
	}
}
