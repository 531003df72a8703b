/*
 * Offers small DateTime helpers for picking the earlier or later value and for comparing only the
 * date part or only the time part.
 */
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing
{
    public static class DateTool 
    {
        /// <summary>
        /// For equal values y is returned. The comparison uses ticks only and ignores Kind.
        /// </summary>
        public static DateTime Min(DateTime x, DateTime y)
        {
            return x < y ? x : y;
        }

        public static DateTime Max(DateTime x, DateTime y)
        {
            return x > y ? x : y;
        }

        /// <summary>
        /// The time of day is dropped before comparing, so 9:00 and 23:00 on the same day are
        /// equal.
        /// </summary>
        public static bool EqualDate(DateTime x, DateTime y)
        {
            return x.Date.Equals(y.Date);
        }

        /// <summary>
        /// Milliseconds and the date are ignored. For example, 10:15:30.200 on one day equals
        /// 10:15:30.900 on another.
        /// </summary>
        public static bool EqualTime(DateTime x, DateTime y)
        {
            return x.Hour.Equals(y.Hour) 
                && x.Minute.Equals(y.Minute) 
                && x.Second.Equals(y.Second);
        }
    }
}
