/*
 * Relative folder names for Blaise. AddIns sits inside the Blaise5 folder and is written with a
 * Windows separator.
 */
namespace PritaNor.Blaise.Constants
{
    public static class FolderNames
    {
        public static string Blaise5 = @"Blaise5";
        public static string AddIns = @"Blaise5\AddIns";
        public static string Surveys = @"Surveys";
        public static string Settings = @"Settings";
    }
}
