/*
 * Gathers names and defaults for the layout model designer: default style and layout names, the
 * Blaise data type names, a bit flag and a default input control for each type, small text tokens,
 * and many image file names and resource paths. The two dictionaries are keyed by the type-name
 * constants and compare keys ignoring case. Most image entries come in pairs: a full resource path
 * built from ImageResourcePath, and a local name equal to the file name without ".png".
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Constants
{
    public static class LayoutNames
    {
        public const string DefaultLanguageName = "";
        public const string DefaultLanguageDescription = "Default language";
        /// <summary>
        /// Style and layout definitions share the text "Default" but are separate constants, so
        /// either can change alone.
        /// </summary>
        public const string DefaultStyleName = "Default";
        public const string DefaultLayoutDefinitionsName = "Default";
        public const string DefaultLayoutSetGroupName = "Interviewing";
        public const string DefaultMasterPageName = "";
        public const Int32 DefaultGridSize = 4;
        public const string DefaultFieldPane = "DefaultPlaceholderFieldPane";

        /// <summary>
        /// Each type gets its own power of two, so flags can be ORed into one mask and tested with
        /// &amp;. For example, String | Integer is 1 | 2 = 3, and Date | Time is 8 | 16 = 24. Keys
        /// compare ignoring case, so "string" finds String. The initializer can use constants
        /// declared further down because const values do not depend on field order. Number, Array,
        /// Boolean and External have no entry: the indexer throws KeyNotFoundException for them and
        /// TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, Int32> TypeFlags = new Dictionary<string, Int32>(StringComparer.OrdinalIgnoreCase)
            {
                { StringType,1 },
                { IntegerType,2 },
                { RealType,4 },
                { DateType,8 },
                { TimeType,16 },
                { EnumerationType,32 },
                { SetType,64 },
                { ClassificationType,128 },
                { OpenType, 256 },
            };

        // Mapping from Blaise datatype to default (runtime) control name
        public static Dictionary<string, string> DefaultInputControls = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { StringType, "BlaiseStringTextBox" },
                { IntegerType, "BlaiseNumberTextBox" },
                { RealType, "BlaiseNumberTextBox" },
                { DateType, "BlaiseDateControl" },
                { TimeType, "BlaiseTimeControl" },
                { EnumerationType, "BlaiseEnumerationControl" },
                { SetType, "BlaiseSetControl" },
                { ClassificationType, "BlaiseClassificationControl" },
                { OpenType, "BlaiseOpenControl" },
            };

        /// <summary>
        /// These type names are the keys of both dictionaries above. In the control map, Integer
        /// and Real both use BlaiseNumberTextBox, so the control alone does not show which numeric
        /// type a field has.
        /// </summary>
        public const string StringType = "String";
        public const string NumberType = "Number";
        public const string IntegerType = "Integer";
        public const string RealType = "Real";
        public const string DateType = "Date";
        public const string TimeType = "Time";
        public const string EnumerationType = "Enumeration";
        public const string ClassificationType = "Classification";
        public const string SetType = "Set";
        public const string ArrayType = "Array";
        public const string BooleanType = "Boolean";
        public const string ExternalType = "External";
        public const string OpenType = "Open";

        /// <summary>
        /// Separator characters are kept as string constants so every use shares one value.
        /// </summary>
        public const string Comma = ",";
        public const string Dot = ".";

        public const string XamlSafeNamePrefix = "qu";

        /// <summary>
        /// These are the opening and closing delimiters of a fill reference, kept as a matching
        /// pair.
        /// </summary>
        public const string FillReferencePrefix = "<";
        public const string FillReferencePostfix = ">";

        /// <summary>
        /// This message text is const, so it is copied into each assembly that uses it, and
        /// changing it means rebuilding those assemblies.
        /// </summary>
        public const string errRouteError = "Answer is required";

        /// <summary>
        /// This uses the WPF pack URI form "/AssemblyName;component/path", so images resolve from
        /// the named resource assembly. The trailing slash lets a bare file name be appended:
        /// ImageResourcePath + "Valid.png" gives ".../LayoutModelDesigner/Valid.png". Because every
        /// part is const, the compiler does each concatenation below.
        /// </summary>
        public const string ImageResourcePath = @"/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/";

        public const string imgNoInstruction = "NoInstruction.png";
        public const string imgNoInstructionFullPath = ImageResourcePath + imgNoInstruction;
        // Warning symbols
        public const string imgWarningFieldPane = "FieldPaneWarningSmall.png";
        /// <summary>
        /// The bare img names are file names only and need ImageResourcePath in front before they
        /// can be loaded.
        /// </summary>
        public const string imgWarningGrid = "GridWarningSmall.png";
        public const string imgWarningMasterPage = "MasterPageWarningSmall.png";
        public const string imgWarningNewPage = "NewPageWarningSmall.png";
        public const string imgWarningParameters = "ParametersWarningSmall.png";
        /// <summary>
        /// Although listed under the warning heading, these three name block images. imgMatrix is
        /// reused below to build ImageFullPathMatrix.
        /// </summary>
        public const string imgGroupTable = "GroupTableBlock.png";
        public const string imgMatrix = "MatrixBlock.png";
        public const string imgOtherSpecify = "OtherSpecifyBlock.png";

        /// <summary>
        /// Neither of these has a full-path partner here, so loading one needs ImageResourcePath in
        /// front.
        /// </summary>
        public const string imgValid = "Valid.png";
        public const string imgInvalid = "Invalid.png";

        public const string ImageFullPathMatrix = ImageResourcePath + imgMatrix;
        /// <summary>
        /// From here on, FullPath and LocalName constants mostly come in pairs naming the same
        /// file, with the local name being the file name without ".png" (for example MasterPage32
        /// for MasterPage32.png). Renaming a file means changing both constants of its pair.
        /// </summary>
        public const string ImageFullPathMasterPage = ImageResourcePath + "MasterPage32.png";
        public const string ImageLocalNameMasterPage = "MasterPage32";
        public const string ImageFullPathTableGroup = ImageResourcePath + "GroupTable16.png";
        public const string ImageLocalNameTableGroup = "GroupTable16";
        public const string ImageFullPathGroupTableRow = ImageResourcePath + "GroupTableRow16.png";
        public const string ImageLocalNameGroupTableRow = "GroupTableRow16";
        public const string ImageFullPathTableRowHeader = ImageResourcePath + "GroupTableRowHeader16.png";
        public const string ImageLocalNameTableRowHeader = "GroupTableRowHeader16";
        public const string ImageFullPathTableColumnHeader = ImageResourcePath + "GroupTableColumnHeader16.png";
        public const string ImageLocalNameTableColumnHeader = "GroupTableColumnHeader16";
        public const string ImageFullPathCategory = ImageResourcePath + "Category32.png";
        public const string ImageLocalNameCategory = "Category32";
        public const string ImageFullPathCategoryColumnHeader = ImageResourcePath + "CategoryColumnHeader32.png";
        public const string ImageLocalNameCategoryColumnHeader = "CategoryColumnHeader32";
        public const string ImageFullPathColumnHeader = ImageResourcePath + "ColumnHeader32.png";
        public const string ImageLocalNameColumnHeader = "ColumnHeader32";
        public const string ImageFullPathDataValue = ImageResourcePath + "DataValue32.png";
        public const string ImageLocalNameDataValue = "DataValue32";
        public const string ImageFullPathFieldPane = ImageResourcePath + "FieldPane32.png";
        public const string ImageLocalNameFieldPane = "FieldPane32";
        public const string ImageFullPathFieldProperty = ImageResourcePath + "FieldProperty32.png";
        public const string ImageLocalNameFieldProperty = "FieldProperty32";
        public const string ImageFullPathFieldPropertyCategory = ImageResourcePath + "FieldPropertyCategory32.png";
        public const string ImageLocalNameFieldPropertyCategory = "FieldPropertyCategory32";
        public const string ImageFullPathFieldRowHeader = ImageResourcePath + "FieldRowHeader32.png";
        public const string ImageLocalNameFieldRowHeader = "FieldRowHeader32";
        public const string ImageFullPathOtherCategory = ImageResourcePath + "OtherCategory32.png";
        public const string ImageLocalNameOtherCategory = "OtherCategory32";
        public const string ImageFullPathOtherCategoryColumnHeader = ImageResourcePath + "OtherCategoryColumnHeader32.png";
        public const string ImageLocalNameOtherCategoryColumnHeader = "OtherCategoryColumnHeader32";
        public const string ImageFullPathOtherSpecifyColumnHeader = ImageResourcePath + "OtherSpecifyColumnHeader32.png";
        public const string ImageLocalNameOtherSpecifyColumnHeader = "OtherSpecifyColumnHeader32";
        public const string ImageFullPathOtherSpecifyRowHeader = ImageResourcePath + "OtherSpecifyRowHeader32.png";
        public const string ImageLocalNameOtherSpecifyRowHeader = "OtherSpecifyRowHeader32";
        public const string ImageFullPathResponseValue = ImageResourcePath + "ResponseValue32.png";
        public const string ImageLocalNameResponseValue = "ResponseValue32";
        public const string ImageFullPathSpecialAnswer = ImageResourcePath + "SpecialAnswer32.png";
        public const string ImageLocalNameSpecialAnswer = "SpecialAnswer32";
        public const string ImageFullPathRow = ImageResourcePath + "Row32.png";
        public const string ImageLocalNameRow = "Row32";
        public const string ImageFullPathRowHeader = ImageResourcePath + "RowHeader32.png";
        public const string ImageLocalNameRowHeader = "RowHeader32";
        public const string ImageFullPathSpecialAnswerColumnHeader = ImageResourcePath + "SpecialAnswerColumnHeader32.png";
        public const string ImageLocalNameSpecialAnswerColumnHeader = "SpecialAnswerColumnHeader32";
        public const string ImageFullPathTable = ImageResourcePath + "Table32.png";
        public const string ImageLocalNameTable = "Table32";
        public const string ImageFullPathSection = ImageResourcePath + "Section32.png";
        public const string ImageLocalNameSection = "Section32";
        public const string ImageFullPathTableRow = ImageResourcePath + "TableRow32.png";
        public const string ImageLocalNameTableRow = "TableRow32";
        public const string ImageFullPathOtherSpecifyTableRow = ImageResourcePath + "OtherSpecifyTableRow32.png";
        public const string ImageLocalNameOtherSpecifyTableRow = "OtherSpecifyTableRow32";

        public const string ImageFullPathLanguage = ImageResourcePath + "Language32.png";
        public const string ImageLocalNameLanguage = "Language32";
        public const string ImageFullPathParallel = ImageResourcePath + "Parallel32.png";
        public const string ImageLocalNameParallel = "Parallel32";
        public const string ImageFullPathIndexItem = ImageResourcePath + "IndexItem32.png";
        public const string ImageLocalNameIndexItem = "IndexItem32";
        public const string ImageFullPathCriticalField = ImageResourcePath + "CriticalQuestion32.png";
        public const string ImageLocalNameCriticalField = "CriticalQuestion32";


        public const string ImageFullPathGeneratedCriticalField = ImageResourcePath + "CriticalQuestionGenerate32.png";
        public const string ImageLocalNameGeneratedCriticalField = "CriticalQuestionGenerate32";

        /// <summary>
        /// This local name has no full-path partner, and unlike its neighbours its text carries no
        /// size suffix.
        /// </summary>
        public const string ImageLocalNameClientRuleComputableField = "ClientRuleComputable";
        public const string ImageFullPathExplicitClientRule = ImageResourcePath + "AllowClientRule32.png";
        public const string ImageLocalNameExplicitClientRule = "AllowClientRule32";
        public const string ImageFullPathDisallowClientRule = ImageResourcePath + "DisallowClientRule32.png";
        public const string ImageLocalNameDisallowClientRule = "DisallowClientRule32";


        /// <summary>
        /// The template explorer and layout instruction explorer paths both point at
        /// TemplateExplorer32.png, and neither has a local name.
        /// </summary>
        public const string ImageFullPathTemplateExplorer = ImageResourcePath + "TemplateExplorer32.png";
        public const string ImageFullPathLayoutInstructionExplorer = ImageResourcePath + "TemplateExplorer32.png";
        public const string ImageFullPathOtherSpecify = ImageResourcePath + "OtherSpecify32.png";
        public const string ImageLocalNameOtherSpecify = "OtherSpecify32";
        public const string ImageFullPathPromoteLevel = ImageResourcePath + "PromoteLevel16.png";
        public const string ImageLocalNamePromoteLevel = "PromoteLevel16";
        public const string ImageFullPathPromoteScope = ImageResourcePath + "PromoteScope16.png";
        public const string ImageLocalNamePromoteScope = "PromoteScope16";
        public const string ImageFullPathPromoteScopeToType = ImageResourcePath + "PromoteType16.png";
        public const string ImageLocalNamePromoteScopeToType = "PromoteType16";
        public const string ImageFullPathDemoteLevel = ImageResourcePath + "DemoteLevel16.png";
        public const string ImageLocalNameDemoteLevel = "DemoteLevel16";
        public const string ImageFullPathDemoteScope = ImageResourcePath + "DemoteScope16.png";
        public const string ImageLocalNameDemoteScope = "DemoteScope16";
        public const string ImageFullPathDemoteScopeToType = ImageResourcePath + "DemoteType16.png";
        public const string ImageLocalNameDemoteScopeToType = "DemoteType16";
        /// <summary>
        /// The "-L" suffix is part of the file name, so it stays in the local name too.
        /// </summary>
        public const string ImageFullPathNewPage = ImageResourcePath + "NewPageInstance-L.png";
        public const string ImageLocalNameNewPage = "NewPageInstance-L";
        public const string ImageFullPathGrid = ImageResourcePath + "GridInstance-L.png";
        public const string ImageLocalNameGrid = "GridInstance-L";

        /// <summary>
        /// Explicit, style and expression values each have a plain image and a WithParameter image,
        /// six pairs in all.
        /// </summary>
        public const string ImageFullPathExplicitValue = ImageResourcePath + "ExplicitValue16.png";
        public const string ImageLocalNameExplicitValue = "ExplicitValue16";

        public const string ImageFullPathStyleValue = ImageResourcePath + "StyleValue16.png";
        public const string ImageLocalNameStyleValue = "StyleValue16";

        public const string ImageFullPathExpressionValue = ImageResourcePath + "ExpressionValue16.png";
        public const string ImageLocalNameExpressionValue = "ExpressionValue16";

        public const string ImageFullPathExplicitValueWithParameter = ImageResourcePath + "ExplicitValueWithParameter16.png";
        public const string ImageLocalNameExplicitValueWithParameter = "ExplicitValueWithParameter16";

        public const string ImageFullPathStyleValueWithParameter = ImageResourcePath + "StyleValueWithParameter16.png";
        public const string ImageLocalNameStyleValueWithParameter = "StyleValueWithParameter16";

        public const string ImageFullPathExpressionValueWithParameter = ImageResourcePath + "ExpressionValueWithParameter16.png";
        public const string ImageLocalNameExpressionValueWithParameter = "ExpressionValueWithParameter16";
        /// <summary>
        /// Warning.png is a separate file from the small warning images near the top, and its local
        /// name drops ".png" like the others.
        /// </summary>
        public const string ImageFullPathWarning = ImageResourcePath + "Warning.png";
        public const string ImageLocalNameWarning = "Warning";

    }
}
