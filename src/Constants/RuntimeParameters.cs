/*
 * Names the runtime parameters and the syntax for writing them. There are two parameter prefixes
 * and two value separators, which combine into forms such as -ServerPark:Name or /ServerPark=Name.
 */
namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the Runtime Parameter names
    /// </summary>
    public static class RuntimeParameters
    {
        /// <summary>
        /// Neither of these two values appears in RuntimeParameterNames.
        /// </summary>
        public const string LocalDevelopmentServerPark = "LocalDevelopment";
        public const string StandAloneServerPark = "StandAlone";

        public const string Host = "Host";
        public const string ServerPark = "ServerPark";

        public const string InstrumentIdName = "InstrumentId";
        public const string LayoutSetGroupName = "LayoutSetGroup";
        public const string LayoutSetName = "LayoutSet";
        public const string DataEntrySettingsName = "DataEntrySettings";
        public const string LanguageName = "Language";
        public const string KeyValueName = "KeyValue";
        public const string FieldsName = "Fields";
        public const string AssignMode = "AssignMode";
        public const string InstrumentNameName = "InstrumentName";
        public const string StartParallelName = "StartParallel";
        public const string RunMode = "RunMode";
        public const string SessionIdName = "SessionId";

        public const string ParameterPrefix = "-";
        public const string AlternateParameterPrefix = "/";
        public const string ParameterValuePrefix = ":";
        public const string AlternateParameterValuePrefix = "=";
        public const string Emulator = "Emulator";
        public const string Orientation = "Orientation";
        public const string AgentName = "Agent";
        public const string QuitName = "Quit";

        public const string ClearTokens = "ClearTokens";

        public const string EnableCloseName = "EnableClose";
        public const string EnableResizeName = "EnableResize";
        public const string InitialWindowState = "InitialWindowState";

        public const string WaitForRulesName = "WaitForRules";
        /// <summary>
        /// Help has the alternative "?", which is held under the name AltnerativeHelp.
        /// </summary>
        public const string Help = "Help";
        public const string AltnerativeHelp = "?";

        /// <summary>
        /// Lists 13 of the names in this class. InstrumentIdName, KeyValueName, FieldsName,
        /// SessionIdName, Emulator, Orientation, AgentName, QuitName, ClearTokens, WaitForRulesName
        /// and Help are not among them.
        /// </summary>
        public static readonly string[] RuntimeParameterNames = new[] { AssignMode, DataEntrySettingsName, Host, 
            InstrumentNameName, LanguageName, LayoutSetGroupName, LayoutSetName, RunMode, ServerPark, StartParallelName, 
            EnableCloseName, EnableResizeName, InitialWindowState };
    }
}
