using System;
 

namespace PritaNor.Blaise.Layout.Shared
{
    /// <summary>
    /// Utilities
    /// </summary>
    public class DateTimeUtils
    {
        /// <summary>
        /// Determines whether the specified pattern has minutes.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if the specified pattern has minutes; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasMinutes(string pattern)
        {
            // A seconds token also counts as minutes, so "H:ss" gives true. Only lower-case "m" is
            // matched, so the month letter "M" does not count.
            return HasSeconds(pattern) || (pattern.IndexOf("m") >= 0);
        }

        /// <summary>
        /// Determines whether the specified pattern has seconds.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if the specified pattern has seconds; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasSeconds(string pattern)
        {
            // This is a plain substring test, so any "s" anywhere in the pattern counts, even
            // inside literal text. A null pattern throws.
            return pattern.IndexOf("s") >= 0;
        }

        /// <summary>
        /// Determines whether the specified pattern is in 24hr format.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if the specified pattern is in 24hr format; otherwise, <c>false</c>.
        /// </returns>
        public static bool Is24hrFormat(string pattern)
        {
            // Any upper-case "H" makes the pattern 24-hour, whatever else it holds.
            return pattern.IndexOf("H") >= 0;
        }

        /// <summary>
        /// Determines whether the specified pattern has A.M. P.M. indicators.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if the specified pattern has ap; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasAMPM(string pattern)
        {
            // A single "t" does not count; only the two-letter "tt" designator does.
            return pattern.IndexOf("tt") >= 0;
        }

        /// <summary>
        /// Determines whether the hours have leading zero.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if [the hours has leading zero] [the specified pattern]; otherwise, <c>false</c>.
        /// </returns>
        public static bool HoursHasLeadingZero(string pattern)
        {
            // Either the 12-hour "hh" or the 24-hour "HH" counts.
            return pattern.IndexOf("hh") >= 0 || pattern.IndexOf("HH") >= 0;
        }

        /// <summary>
        /// Determines whether the minutes have leading zero.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if [the minutes has leading zero] [the specified pattern]; otherwise, <c>false</c>.
        /// </returns>
        public static bool MinutesHasLeadingZero(string pattern)
        {
            return pattern.IndexOf("mm") >= 0;
        }

        /// <summary>
        /// Determines whether the seconds have leading zero.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>
        /// 	<c>true</c> if [the seconds has leading zero] [the specified pattern]; otherwise, <c>false</c>.
        /// </returns>
        public static bool SecondsHasLeadingZero(string pattern)
        {
            return pattern.IndexOf("ss") >= 0;
        }

        /// <summary>
        /// Gets the hour pattern including the leading zero(s).
        /// </summary>
        public static string GetHourPattern(string pattern)
        {
            // The span runs from the first to the last hour letter of the chosen case, so "HH:mm"
            // gives "HH" and "h:mm" gives "h". With no such letter, IndexOf returns -1 and
            // Substring throws ArgumentOutOfRangeException.
            int first = Is24hrFormat(pattern) ? pattern.IndexOf("H") : pattern.IndexOf("h");
            int last = Is24hrFormat(pattern) ? pattern.LastIndexOf("H") : pattern.LastIndexOf("h");
            return pattern.Substring(first, last - first + 1);
        }
    }
}
