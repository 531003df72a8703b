/*
 * Lists resource property names for Blaise layouts, each with a default held as text, and groups
 * some of them into dictionaries that map a name to its default. Defaults such as "True" and "2"
 * are strings, so a reader has to parse them into bool or int. The three dictionaries are public,
 * static and mutable, and use the default case-sensitive key comparison, unlike the
 * case-insensitive maps in LayoutNames.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Properties that correspond to standard Blaise resource properties.
    /// </summary>
    public static class LayoutParameters
    {
        /// <summary>
        /// The two Hide...FirstTime names and their defaults fill BlaiseFieldPaneParameters. That
        /// dictionary types its keys and values as object, yet string keys there still match by
        /// string equality.
        /// </summary>
        public const string HideDontKnowFirstTime = "HideDontKnowFirstTime";
        public const string HideDontKnowFirstTimeDefaultValue = "True";

        public const string HideRefusalFirstTime = "HideRefusalFirstTime";
        public const string HideRefusalFirstTimeDefaultValue = "True";

        /// <summary>
        /// AnswerListColumns is the only entry in BlaiseInputControlParameters.
        /// </summary>
        public const string AnswerListColumns = "AnswerListColumns";
        public const string AnswerListColumnsDefaultValue = "2";

        public const string LookupDialogName = "LookupDialogName";
        public const string LookupDialogNameDefaultValue = "LookupDialog";

        public const string LookupDialogParameters = "LookupDialogParameters";
        public const string LookupDialogParametersDefaultValue = "";

        public const string ClassificationDialogName = "ClassificationDialogName";
        public const string ClassificationDialogNameDefaultValue = "ClassificationDialog";

        public const string ClassificationDialogParameters = "ClassificationDialogParameters";
        public const string ClassificationDialogParametersDefaultValue = "";

        public const string EditMask = "EditMask";
        public const string EditMaskDefaultValue = "";

        /// <summary>
        /// This dictionary is created empty, so a lookup finds nothing until entries are added.
        /// </summary>
        public static Dictionary<string, string> BlaiseParameters = new Dictionary<string, string>()
        {
        };

        /// <summary>
        /// Properties that controls can use if they use constants defined in this class
        /// </summary>
        public static Dictionary<string, string> BlaiseInputControlParameters = new Dictionary<string, string>()
            {
                { AnswerListColumns, AnswerListColumnsDefaultValue }
            };

        /// <summary>
        /// Properties that controls can use if they use constants defined in this class
        /// </summary>
        public static Dictionary<object, object> BlaiseFieldPaneParameters = new Dictionary<object, object>()
            {
                { HideDontKnowFirstTime, HideDontKnowFirstTimeDefaultValue },
                { HideRefusalFirstTime, HideRefusalFirstTimeDefaultValue },
            };
    }
}
