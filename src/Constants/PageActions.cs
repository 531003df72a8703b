/*
 * Defines the action strings for page navigation and editing. In several cases a constant's value
 * differs from its identifier, so code must refer to the constant rather than retype the name.
 * Being const, the values are copied into calling assemblies at compile time.
 */
namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines page driven action names.
    /// </summary>
    public static class PageActions
    {
        #region RegisterPage actions

        /// <summary>
        /// Page moves end in "P" and field moves in "F"; for example, NextPage is "NextP" and
        /// NextField is "NextF".
        /// </summary>
        public const string NextPage = "NextP";
        public const string PreviousPage = "PrevP";
        public const string FirstPage = "FirstP";
        public const string LastPage = "LastP";
        public const string CurrentPage = "CurrentP";
        public const string NextField = "NextF";
        public const string PreviousField = "PrevF";
        public const string Print = "Print";
        public const string Save = "Save";
        public const string Quit = "Quit";
        public const string SetLanguage = "SetLanguage";
        public const string SetLayoutSetGroup = "SetLayoutSetGroup";
        public const string SetLayoutSet = "SetLayoutSet";
        public const string SetDataEntrySettings = "SetDataEntrySettings";
        public const string SetDeviceFeatures = "SetDeviceFeatures";
        public const string SetParallel = "SetParallel";
        public const string SetStyle = "SetStyle";
        /// <summary>
        /// GotoField maps to "GotoQ" and GotoEnumeration to "GotoEnum", so searching for the
        /// identifier text won't find the value.
        /// </summary>
        public const string GotoField = "GotoQ";
        public const string GotoBlockField = "GotoBlockField";
        public const string GotoGroup = "GotoGroup";
        public const string GotoUri = "GotoUri";
        public const string Update = "Update";
        public const string ExecuteControlActions = "ExecuteControlActions";
        public const string ExecuteShortcutActions = "ExecuteShortcutActions";
        public const string SuppressSignal = "SuppressSignal";
        public const string ShowCustomPage = "ShowCustomPage";
        public const string AssignField = "AssignField";
        public const string GotoEnumeration = "GotoEnum";
        public const string GotoStatus = "GotoStatus";
        public const string DialNumber = "DialNumber";

        #endregion
    }
}
