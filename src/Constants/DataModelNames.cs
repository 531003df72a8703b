using System;

namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines datamodel names that are used in the pages
    /// definitions.
    /// </summary>
    public static class DataModelNames
    {
        // language type that should be used in pages
        public const string LanguageTypeName = "TLanguage";

        // edit type name used in the pages
        public const string EditTypeName = "EditType";

        // PrimaryKeyStatus is used in persistence instead of formstatus
        public const string FormStatusTypeName = "FORMSTATUS";

        // Boolean type name
        public const string BooleanTypeName = "TBoolean";
        /// <summary>
        /// Boolean literals are written in lower case. DataModelValues maps them to 0 for false and
        /// 1 for true.
        /// </summary>
        public const string FalseName = "false";
        public const string TrueName = "true";

        // TinyBlaise enumeration names for PrimaryKeyStatus
        public const string IncompleteName = "INCOMPLETE";
        /// <summary>
        /// The status names mix cases: INCOMPLETE and NONRESPONSE are upper case, while Empty,
        /// Response, DontKnow and Refusal are mixed case. Any comparison that is case-sensitive
        /// must use them exactly as written.
        /// </summary>
        public const string EmptyName = "Empty";
        public const string ResponseName = "Response";
        public const string NonResponseName = "NONRESPONSE";
        public const string DontKnowName = "DontKnow";
        public const string RefusalName = "Refusal";

        // Function return variable name
        public const string FunctionResultName = "Result";
        /// <summary>
        /// This is the name of a field property that reports whether the field has been visited.
        /// </summary>
        public const string IsVisitedFieldPropertyName = "IsVisited";

        #region Keys

        public const string NoKeyName = "NOKEY";
        public const string PrimaryKeyName = "PRIMARY";
        public const string SecondaryKeyName = "SECONDARY";

        #endregion Keys

        #region Parallel

        /// <summary>
        /// The main parallel is identified by the empty name. PrimaryKeyParallelName has the same
        /// value as PrimaryKeyName.
        /// </summary>
        public const string MainParallelName = "";
        public const string PrimaryKeyParallelName = "PRIMARY";

        #endregion Parallel

        #region External file types

        public const string BlaiseExternalFileTypeName = "BLAISE";
        public const string XmlExternalFileTypeName = "XML";

        #endregion External file types
    }

    public static class DataModelValues
    {
        /// <summary>
        /// These are the numeric forms of FalseName and TrueName.
        /// </summary>
        public const int FalseValue = 0;
        public const int TrueValue = 1;

    }
}
