namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines names and constants that are used in the registry
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// The parent of all Blaise settings in the registry
        /// </summary>
        public const string MainKeyBase = @"Software\PritaNor\Blaise";

        /// <summary>
        /// The key under which all Blaise settings are saved in the registry
        /// </summary>
        public const string MainKey = @"Software\PritaNor\Blaise\5.0";

        /// <summary>
        /// Key under which the IDE persists it's location
        /// </summary>
        public const string IDELocationKey = "Location";

        /// <summary>
        /// Key under which the IDE persists it's IDELanguage name
        /// </summary>
        public const string IDELanguageKey = "IDELanguage";

        /// <summary>
        /// Key under which the Theme name is persisted
        /// </summary>
        public const string CurrentThemeKey = "CurrentTheme";
    }
}
