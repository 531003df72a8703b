using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The difference of two times
    /// </summary>
    /// <exclude/>
    internal class MinusTimeFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            DateTime left = Convert.ToTime(arguments[0]);
            DateTime right = Convert.ToTime(arguments[1]);
            // The difference counts milliseconds since midnight and wraps across midnight. For
            // example, 01:00 minus 23:00 gives -22h, plus 24h, which is 02:00.
            int differenceInMilliSecs = AbsTimeFunction.MilliSecsSinceMidnight(left) - AbsTimeFunction.MilliSecsSinceMidnight(right);

            if (differenceInMilliSecs < 0)
            {
                differenceInMilliSecs += 24 * 60 * 60 * 1000;
            }

            // return an absolute time value
            DateTime result = new DateTime(left.Year, left.Month, left.Day, 0, 0, 0, 0);
            return new TimeExpressionValue(result.AddMilliseconds(differenceInMilliSecs));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusTime;
            }
        }
        #endregion
    }
}
