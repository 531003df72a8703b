/*
 * Sets the resource database file name, the default font settings and the allowed font size range.
 */
namespace PritaNor.Blaise.Constants
{
    public static class ResourceDatabase
    {
        public static string ResourceDatabaseFileName = "Resources";

        public static string DefaultFontName = "Default";
        public static string DefaultFontFamily = "Verdana";
        public static int MinFontSize = 1;
        public static int DefaultFontSize = 12;
        /// <summary>
        /// The default size of 12 lies inside the 1 to 500 range set by MinFontSize and
        /// MaxFontSize.
        /// </summary>
        public static int MaxFontSize = 500;
        public static bool DefaultFontBold = false;
        public static bool DefaultFontItalic = false;
        public static bool DefaultFontUnderline = false;
        public static string DefaultFontColorString = "#FF000000";
    }
}
