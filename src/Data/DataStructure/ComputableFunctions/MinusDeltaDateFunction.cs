using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The difference of two dates
    /// </summary>
    /// <exclude/>
    internal class MinusDeltaDateFunction : ValueFunction
    {
        #region Private Members

        /// <summary>
        /// Year 1 is the lowest year DateTime can hold. When the shift would go below it, the year
        /// is clamped to 1 and the shortfall is stored in totalAddedYears. For example, year 3 with
        /// years -5 stores 3 and moves to year 1.
        /// </summary>
        internal static DateTime AddYears(DateTime result, int years, ref int totalAddedYears)
        {
            if(result.Year + years < 1)
            {
                totalAddedYears += (1 - result.Year - years);
                years = 1 - result.Year;
            }
            return result.AddYears(years);
        }

        /// <summary>
        /// In year 1, each 12 months that would fall before January are moved forward a year, and
        /// each move adds one to totalAddedYears. Afterwards, the owed years are taken back, as far
        /// as the resulting year allows.
        /// </summary>
        internal static DateTime AddMonths(DateTime result, int months, ref int totalAddedYears)
        {
            if(result.Year == 1)
            {
                for (;result.Month + months < 1; months+=12)
                    totalAddedYears++;
            }
            result = result.AddMonths(months);

            if(totalAddedYears > 0)
            {
                // The whole debt is repaid only when the year stays at 1 or higher. Otherwise the
                // result drops to year 1 and the remaining debt is carried on to the day step.
                if(result.Year >= totalAddedYears + 1)
                {
                    result = result.AddYears(-totalAddedYears);
                    totalAddedYears = 0;
                }
                else if (result.Year > 1)
                {
                    totalAddedYears -= (result.Year - 1);
                    result = result.AddYears(1 - result.Year);
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the days and then repays the years still owed. Any result that cannot be shown,
        /// including a step below 0001-01-01, becomes 0001-01-01.
        /// </summary>
        internal static DateTime AddDays(DateTime result, int days, int totalAddedYears)
        {
            try
            {
                // Only a negative step from exactly 0001-01-01 is skipped, because AddDays would
                // throw there.
                if (days >= 0 || result.Day > 1 || result.Month > 1 || result.Year > 1)
                {
                    result = result.AddDays(days);
                    if (result.Year - totalAddedYears >= 1)
                    {
                        return result.AddYears(-totalAddedYears);
                    }
                }
            }
            catch(ArgumentOutOfRangeException)
            {
                //return default value
            }
            return new DateTime(1, 1, 1);
            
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
            DateTime result = Convert.ToDate(arguments[0]);
            DeltaDate dd = Convert.ToDeltaDate(arguments[1]);
            // compensate for changes between from positive to negative years,
            // for certain date constellations (e.g. [2008-03-29]-"P1M1D"(ISO8601) = [2008-02-30])
            // firstly in months, then in days
            // totalAddedYears should be negative or zero if function is valid
            int totalAddedYears = 0;
            // The order is years, then months, then days, subtracted like ISO 8601 durations. The
            // years owed pass from each step to the next.
            return new DateExpressionValue(AddDays(AddMonths(AddYears(result, -dd.Years, ref totalAddedYears), -dd.Months, ref totalAddedYears), -dd.Days, totalAddedYears));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusDeltaDate;
            }
        }
        #endregion
    }
}
