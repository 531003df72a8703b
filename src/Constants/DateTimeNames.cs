namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// The English month and day names. The full names make the keys of the month and day system
    /// texts; each array keeps the order of the full names (January first, Sunday first).
    /// </summary>
    public static class DateTimeNames
    {
        /// <summary>
        /// Full month names
        /// </summary>
        public static readonly string[] MonthNames = new[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

        /// <summary>
        /// Abbreviated month names, in step with MonthNames
        /// </summary>
        public static readonly string[] AbbreviatedMonthNames = new[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

        /// <summary>
        /// Full day names
        /// </summary>
        public static readonly string[] DayNames = new[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

        /// <summary>
        /// Shortest day names, in step with DayNames
        /// </summary>
        public static readonly string[] ShortestDayNames = new[] { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };
    }
}
