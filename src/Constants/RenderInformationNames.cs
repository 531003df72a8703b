namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines names under which properties are available when requesting
    /// render information from the organisers.
    /// </summary>
    public static class RenderInformationNames
    {
        // Properties that are available on a field
        public const string ValueTypeProperty = "ValueType";
        /// <summary>
        /// This property is available on a field, next to ValueType.
        /// </summary>
        public const string DataTypeProperty = "DataType";

        // Properties that are available on an Enum or a set
        public const string CountProperty = "Count";

        // Properties that are available on a question
        public const string AllowedSpecialAnswersProperty = "AllowedSpecialAnswers";
        /// <summary>
        /// This property, like AllowedSpecialAnswers, is available on a question.
        /// </summary>
        public const string UsedRouteMethodsProperty = "UsedRouteMethods";

        // Properties that are available on a group, question, or miscellaneous
        public const string ParentProperty = "Parent";

        // Properties that are available on the Layout
        public const string FieldProperty = "FieldProperty";

        // Properties that are available on the Interview settings
        public const string ActiveFieldNameProperty = "ActiveFieldName";
        /// <summary>
        /// These properties come from the interview settings and name the active field and the
        /// active group.
        /// </summary>
        public const string ActiveGroupNameProperty = "ActiveGroupName";

        // Properties that are available on the TestActionHandler
        public const string FieldsProperty = "Fields";
        /// <summary>
        /// These are property names on the TestActionHandler. FieldsProperty matches
        /// RuntimeParameters.FieldsName in value.
        /// </summary>
        public const string GroupsProperty = "Groups";

        // Properties that are available on chapters
        public const string IsSelectedProperty = "IsSelected";

        // Properties returned by GetFieldProperties
        public const string FieldPropertiesProperty = "FieldProperties";

        // Properties that are available asking the shell CheckRangeErrors
        public const string HasRangeErrorProperty = "HasRangeError";

        // Methods that may be called when requesting render information
        public const string GetFieldMethod = "GetField";
        /// <summary>
        /// These are method names called by name when render information is requested, so they must
        /// match the target exactly.
        /// </summary>
        public const string GetItemMethod = "GetItem";
        public const string GetRoleTextMethod = "GetRoleText";
        public const string GetCategoryMethod = "GetCategory";
        public const string GetErrorsMethod = "GetErrors";
        public const string GetPropertyMethod = "GetProperty";
        #region Expression names

        // binary logical function names
        public const string AndName = "AND";	// same as ampersand (&)
        /// <summary>
        /// AND and OR are also written as the symbols "&amp;" and "|".
        /// </summary>
        public const string OrName = "OR"; // same as vertical bar (|)
        // unary logical function name
        public const string NotName = "NOT";

        // binary comparison function names
        public const string EqualName = "=";
        /// <summary>
        /// Inequality is written "&lt;&gt;", not "!=".
        /// </summary>
        public const string InEqualName = "<>";

        // binary arithmetic function names
        public const string PlusName = "+";
        public const string MinusName = "-";
        public const string MultName = "*";
        /// <summary>
        /// DIV and "/" are two separate operators. ModName gives the remainder.
        /// </summary>
        public const string DivName = "DIV";
        public const string DivideName = "/";
        public const string ModName = "MOD";

        // more binary comparison function names
        public const string GreaterName = ">";
        public const string GreaterEqualName = ">=";
        public const string LessName = "<";
        public const string LessEqualName = "<=";
        // binary comparison function for set
        public const string InName = "IN";

        // functions
        public const string LenName = "LEN";
        public const string ToStringName = "TOSTRING";
        public const string SubStringName = "SUBSTRING";
        public const string PositionName = "POSITION";
        public const string LowerCaseName = "LOWERCASE";
        public const string UpperCaseName = "UPPERCASE";
        public const string EndsWithName = "ENDSWITH";
        public const string StartsWithName = "STARTSWITH";
        public const string ToRealName = "TOREAL";
        public const string ToIntegerName = "TOINTEGER";
        /// <summary>
        /// SysDate and SysTime are written in mixed case, while the other function names are upper
        /// case.
        /// </summary>
        public const string SysDateName = "SysDate";
        public const string SysTimeName = "SysTime";

        // constructors
        public const string DateName = "DATE";
        public const string TimeName = "TIME";

        // shell specific expression constructors
        public const string ThicknessName = "THICKNESS";
        /// <summary>
        /// These constructors are specific to the shell. The names match text in expressions, not
        /// the member names.
        /// </summary>
        public const string CornerRadius = "CORNERRADIUS";
        public const string GridUnit = "GRIDUNIT";

        #endregion Expression names

    }
}
