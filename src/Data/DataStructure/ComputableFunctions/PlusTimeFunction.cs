using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Time addition function.
	/// </summary>
	internal class PlusTimeFunction : ValueFunction
	{
		/// <summary>
		/// Evaluates the function with the given arguments.
		/// </summary>
		/// <param name="arguments">The arguments.</param>
		/// <returns>
		/// Time expression containing the result of the plus operation.
		/// </returns>
		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			DateTime fieldValue1 = Convert.ToTime(arguments[0]);
			DateTime fieldValue2 = Convert.ToTime(arguments[1]);
			// Only the time-of-day parts are summed, wrapping at midnight: 22:00 plus 03:30 gives
			// 01:30, and the day does not advance.
			int miliseconds = (AbsTimeFunction.MilliSecsSinceMidnight(fieldValue1) + AbsTimeFunction.MilliSecsSinceMidnight(fieldValue2)) % (24 * 3600 * 1000);
			// The result keeps the first argument's date; the second argument's date is ignored.
			DateTime date = new DateTime(fieldValue1.Year, fieldValue1.Month, fieldValue1.Day, 0, 0, 0, 0);
			return new TimeExpressionValue(date.AddMilliseconds(miliseconds));
		}
		/// <summary>
		/// Gets the function id.
		/// </summary>
		/// <value>The ID.</value>
		public override FunctionIdentifier ID
		{
			get
			{
				return FunctionIdentifier.PlusTime;
			}
		}
	}
}
