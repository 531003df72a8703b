using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The sum of a date and a delta date
    /// </summary>
    /// <exclude/>
    internal class PlusDeltaDateFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.PlusDeltaDate;
            }
        }
        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            DateTime result = Convert.ToDate(arguments[0]);
            DeltaDate dd = Convert.ToDeltaDate(arguments[1]);
            // compensate for changes between from positive to negative years,
            // for certain date constellations (e.g. [2008-02-29]+"P1M1D"(ISO8601) = [2008-03--30]
            // firstly in months, then in days
            // totalAddedYears should be negative or zero if function is valid

            int totalAddedYears = 0;
            // Reuses the year, month and day steps of MinusDeltaDateFunction with positive
            // amounts. The years owed pass between the steps, and a result that cannot be shown
            // becomes 0001-01-01.
            return new DateExpressionValue(MinusDeltaDateFunction.AddDays(MinusDeltaDateFunction.AddMonths(MinusDeltaDateFunction.AddYears(result, dd.Years, ref totalAddedYears), dd.Months, ref totalAddedYears), dd.Days, totalAddedYears));
        }
        #endregion
    }
}
