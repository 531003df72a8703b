using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The sum of a time and a delta time
    /// </summary>
    /// <exclude/>
    internal class PlusDeltaTimeFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.PlusDeltaTime;
            }
        }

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
            // for certain time constellations (e.g. [21:00]+"PT5H20M"(ISO8601) = [02:20])
            int totalAddedMinutes = 0;
            DateTime newResult = result;
            // Reuses the MinusDeltaTimeFunction helpers with positive amounts. Their guards act
            // only on negative results, so for positive deltas they reduce to plain addition that
            // crosses midnight.
            newResult = MinusDeltaTimeFunction.AddSeconds(newResult, ts.Seconds, ref totalAddedMinutes);
            newResult = MinusDeltaTimeFunction.AddMinutes(newResult, ts.Minutes, ref totalAddedMinutes);
            newResult = MinusDeltaTimeFunction.AddHours(newResult, ts.Hours);
            newResult = MinusDeltaTimeFunction.CompensateExtraAddedMinutes(newResult, totalAddedMinutes);
            return new TimeExpressionValue(newResult);
        }
        #endregion
    }
}
