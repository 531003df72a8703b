/*
 * Subtracts a delta time from a time of day by applying its seconds, minutes and hours in turn,
 * then undoing any minutes borrowed to keep a step from dropping below midnight, so the result
 * wraps to the end of the same date. totalAddedMinutes carries the borrowed amount from one helper
 * to the next, and the plus delta time function calls the same helpers.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The difference of two times
    /// </summary>
    /// <exclude/>
    internal class MinusDeltaTimeFunction : ValueFunction
    {
        #region Private Members

        /// <summary>
        /// Borrows a minute only when the time sits at 00:00 and the seconds would go negative. For
        /// example, 00:00:10 minus 20 seconds becomes 00:00:50, with one minute recorded for later
        /// compensation.
        /// </summary>
        internal static DateTime AddSeconds(DateTime result, int seconds, ref int totalAddedMinutes)
        {
            if (result.Minute == 0 && result.Hour == 0 && result.Second + seconds < 0)
            {
                seconds += 60;
                totalAddedMinutes++;
            }
            return result.AddSeconds(seconds);
        }

        /// <summary>
        /// Borrows an hour the same way, recording 60 minutes. One borrow is enough because the
        /// minute component of a TimeSpan lies within -59..59.
        /// </summary>
        internal static DateTime AddMinutes(DateTime result, int minutes, ref int totalAddedMinutes)
        {
            if (result.Hour == 0 && result.Minute + minutes < 0)
            {
                minutes += 60;
                totalAddedMinutes += 60;
            }
            return result.AddMinutes(minutes);
        }

        /// <summary>
        /// Adds a full day when the hour would go negative, so hour 0 minus 1 gives 23 on the same
        /// date.
        /// </summary>
        internal static DateTime AddHours(DateTime result, int hours)
        {
            if (result.Hour + hours < 0)
            {
                hours += 24;
            }
            return result.AddHours(hours);
        }

        /// <summary>
        /// Takes back the borrowed minutes directly if the time of day holds enough of them.
        /// Otherwise it adds a day less the borrowed amount. For example, 00:50 with 60 borrowed
        /// becomes 23:50 rather than moving to the previous date.
        /// </summary>
        internal static DateTime CompensateExtraAddedMinutes(DateTime result, int totalAddedMinutes)
        {
            if (totalAddedMinutes > 0)
            {
                if (60*result.Hour + result.Minute >= totalAddedMinutes)
                {
                    return result.AddMinutes(-totalAddedMinutes);
                }
                return result.AddMinutes(60*24 - totalAddedMinutes);
            }
            return result;
        }
            
        #endregion

        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            DateTime result = Convert.ToTime(arguments[0]);
            TimeSpan ts = Convert.ToDeltaTime(arguments[1]);
            // compensate for changes between from positive to negative minutes or hours,
            // for certain time constellations (e.g. [12:00]-"PT5H20M"(ISO8601) = [18:40])
            int totalAddedMinutes = 0;
            DateTime newResult = result;
            newResult = AddSeconds(newResult, -ts.Seconds, ref totalAddedMinutes);
            newResult = AddMinutes(newResult, -ts.Minutes, ref totalAddedMinutes);
            newResult = AddHours(newResult, -ts.Hours);
            newResult = CompensateExtraAddedMinutes(newResult, totalAddedMinutes);
            return new TimeExpressionValue(newResult);
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusDeltaTime;
            }
        }
        #endregion
    }
}
