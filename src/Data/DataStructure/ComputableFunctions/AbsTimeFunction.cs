/*
 * Converts the first argument to a time and returns the whole milliseconds elapsed since midnight
 * of that same day as an integer value; MilliSecsSinceMidnight does the arithmetic.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class AbsTimeFunction : ValueFunction
	{
		internal static int MilliSecsSinceMidnight(DateTime time)
		{
			DateTime midnight = new DateTime(time.Year, time.Month, time.Day, 0, 0, 0, 0);
			// Truncation drops fractions of a millisecond, so 01:00:00.5 gives 3600000.
			return (int)Math.Truncate(time.Subtract(midnight).TotalMilliseconds);
		}

		public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
		{
			return new IntegerExpressionValue(AbsTimeFunction.MilliSecsSinceMidnight(Convert.ToTime(arguments[0])));
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.AbsTime; }
		}
	}
}
