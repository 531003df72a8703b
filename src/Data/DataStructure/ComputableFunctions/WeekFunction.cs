/*
 * Returns the ISO week number of a date. Evaluate converts the argument to a date, and
 * ISOWeekNumber computes the week from the year, month and day with integer arithmetic.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class WeekFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            return new IntegerExpressionValue(ISOWeekNumber(Convert.ToDate(arguments[0])) );
        }
        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.Week; }
        }

        public static bool IsLeapYear(int yyyy)
        {
            return (DateTime.IsLeapYear(yyyy));
        }

        public static int ISOWeekNumber(DateTime dt)
        {
            int yyyy = dt.Year;
            int mm = dt.Month;
            int dd = dt.Day;

            int DayOfYear;
            int DayOfWeekOf_YearFirstDay;
            int j = 0;
            int Muliplier;
            int result=0;
            
            int[] nDays = {0,31,59,90,120,151,181,212,243,273,304,334};

            DayOfYear = dd + nDays[mm - 1];
            if (IsLeapYear(yyyy) && mm > 2) DayOfYear += 1;
            j = (yyyy - 1) % 100;
            int i1 = (yyyy - 1) - j;
            int k = j + j / 4;
            // This is the weekday of 1 January, with 1 as Monday. For 2021: j = 20, k = 25, i1 /
            // 100 % 4 * 5 = 0, and 1 + 25 % 7 = 5, which is Friday.
            DayOfWeekOf_YearFirstDay = 1 + (i1 /100 % 4*5 + k) % 7;
            int AdjustedDayOfYearNumber1 = DayOfYear + (DayOfWeekOf_YearFirstDay - 1);
            int DayOfWeekOf_CurrentDate1 = 1 + (AdjustedDayOfYearNumber1 - 1) % 7;

            int ThisYear;
            // When 1 January falls on a Friday, Saturday or Sunday, dates before the first Monday
            // belong to the previous year's last week. For 1 January 2021 this gives 53.
            if ((DayOfYear <= (8 - DayOfWeekOf_YearFirstDay)) && (DayOfWeekOf_YearFirstDay > 4))
            {
              ThisYear = yyyy - 1;

              if (DayOfWeekOf_YearFirstDay == 5 || (DayOfWeekOf_YearFirstDay == 6 && IsLeapYear(yyyy - 1)))
              {
                result = 53;
              }
              else
              {
                result = 52;
              }
              

            }
            else
            {
              ThisYear = yyyy;
            }

            if (ThisYear == yyyy)
            {
                
                if (IsLeapYear(yyyy))  
                  Muliplier = 366;
                else  
                  Muliplier = 365;
                

                // The date's week belongs to next year's week 1 when too few days remain. For 31
                // December 2024, a Tuesday, the days left are 0 and 4 - 2 is 2, so the result is
                // 1.
                if ((Muliplier - DayOfYear) < (4 - DayOfWeekOf_CurrentDate1))
                {
                    ThisYear = yyyy + 1;
                    result = 1;
                }
            }

            if (ThisYear == yyyy)
            {
                // This counts whole weeks through the date's Sunday, starting from the Monday of 1
                // January's week. For 10 January 2021, (10 + 0 + 4) / 7 = 2, minus 1 gives week 1.
                result = (DayOfYear + (7 - DayOfWeekOf_CurrentDate1) + (DayOfWeekOf_YearFirstDay - 1)) / 7;
                if (DayOfWeekOf_YearFirstDay > 4)
                  result = result-1;
            }
            return result;
        }
    }
}
