/*
 * Translates between the meta model's enumerations and the names used for them in XML. Each
 * ToString overload maps an enum value to a fixed name, and each To... method maps a name back,
 * comparing case-insensitively with the invariant culture. Enum values with no name are written as
 * string.Empty. Unknown names on read raise a BlaiseTranslatableException built by
 * CreateXmlCastException, naming the bad value and the enumeration. AlienKind goes through
 * System.Enum instead. Two helpers read attributes from an XmlReader: one fails on a missing
 * attribute, the other reports it through its return value.
 */
using System;
using System.Xml;

using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
    public static class XmlMetaConvert
    {
        #region Constants
        /// <summary>
        /// These are the texts written to and read from XML. Several share a value: Number, Name
        /// and Set serve both type and expression names, and Check is used for definitions,
        /// statements and name kinds. A word alone therefore does not say which enumeration it
        /// belongs to; the method the caller picks decides.
        /// </summary>
        private const string XmlDateTypeName = "Date";
        private const string XmlTimeTypeName = "Time";
        private const string XmlDeltaDateTypeName = "DeltaDate";
        private const string XmlDeltaTimeTypeName = "DeltaTime";
        private const string XmlClassificationTypeName = "Classification";
        private const string XmlEnumerationTypeName = "Enumeration";
        private const string XmlStringTypeName = "String";
        private const string XmlNumberTypeName = "Number";
        private const string XmlBooleanTypeName = "Boolean";
        private const string XmlNameTypeName = "Name";
        private const string XmlArrayTypeName = "Array";
        private const string XmlSetTypeName = "Set";
        private const string XmlTypeName = "Type";
        private const string XmlBlockName = "Block";
        private const string XmlFieldName = "Field";
        private const string XmlCheckName = "Check";
        private const string XmlLocalName = "Local";
        private const string XmlParameterName = "Parameter";
        private const string XmlExternalName = "External";
        private const string XmlProcedureName = "Procedure";
        private const string XmlGroupName = "Group";
        private const string XmlFileName = "File";
        /// <summary>
        /// Holds the same text as XmlNumberTypeName.
        /// </summary>
        private const string XmlNumberLimitName = "Number";
        private const string XmlPositiveInfinityLimitName = "PositiveInfinity";
        private const string XmlNegativeInfinityLimitName = "NegativeInfinity";
        private const string XmlUnspecifiedName = "Unspecified";
        private const string XmlYearName = "Year";
        private const string XmlMonthName = "Month";
        private const string XmlDayName = "Day";
        private const string XmlHourName = "Hour";
        private const string XmlMinuteName = "Minute";
        private const string XmlSecondName = "Second";
        private const string XmlAllowName = "Allow";
        private const string XmlDisallowName = "Disallow";
        private const string XmlAnyName = "Any";
        private const string XmlCompleteName = "Complete";
        private const string XmlMinimumName = "Minimum";
        private const string XmlAssignmentName = "Assignment";
        private const string XmlForLoopName = "ForLoop";
        /// <summary>
        /// The constant's name is used as it stands; its text is IfThenElse, and it maps
        /// StatementStructure.IfThenElse in both directions.
        /// </summary>
        private const string XmlIfTheElseName = "IfThenElse";
        private const string XmlPipingName = "Piping";
        private const string XmlRouteName = "Route";
        private const string XmlProcedureCallName = "ProcedureCall";
        private const string XmlAppliedFunctionName = "AppliedFunction";
        private const string XmlComposedNameName = "ComposedName";
        private const string XmlCollectionMemberName = "CollectionMember";
        private const string XmlConstantName = "Constant";
        /// <summary>
        /// Holds the same text as XmlNameTypeName, so "Name" reads as TypeStructure.Name or
        /// ExpressionStructure.Name depending on the parser called.
        /// </summary>
        private const string XmlNameName = "Name";
        private const string XmlSetName = "Set";
        private const string XmlRangeName = "Range";
        private const string XmlAskName = "Ask";
        private const string XmlShowName = "Show";
        private const string XmlKeepName = "Keep";
        private const string XmlClassifyName = "Classify";
        private const string XmlLookupName = "Lookup";
        private const string XmlPrimaryName = "Primary";
        private const string XmlSecondaryName = "Secondary";
        private const string XmlTrigramName = "Trigram";
        private const string XmlDataModelName = "DataModel";
        private const string XmlLibraryName = "Library";
        private const string XmlImportName = "Import";
        private const string XmlTransitName = "Transit";
        private const string XmlExportName = "Export";
        private const string XmlDataFieldName = "DataField";
        private const string XmlAuxFieldName = "AuxField";
        private const string XmlCOMName = "COM";
        private const string XmlManipulaName = "Manipula";
        private const string XmlCategoryName = "Category";
        private const string XmlFieldStatusName = "FieldStatus";
        private const string XmlFormStatusName = "FormStatus";
        private const string XmlClassificationStatusName = "ClassificationStatus";
        private const string XmlFunctionName = "Function";
        private const string XmlCaseOfName = "CaseOf";
        private const string XmlWhileName = "While";
        private const string XmlRepeatUntilName = "RepeatUntil";
        #endregion

        #region Metadata element names

        /// <summary>
        /// These are enumeration names. The ones passed to CreateXmlCastException tell the read
        /// error which kind of value was expected.
        /// </summary>
        private const string ExpressionStructureName = "ExpressionStructure";
        private const string StatementStructureName = "StatementStructure";
        private const string TypeStructureName = "TypeStructure";
        private const string ConstantTypeStructureName = "ConstantTypeStructure";
        private const string DefinitionStructureName = "DefinitionStructure";
        private const string RangeLimitName = "RangeLimit";
        private const string SettingValueName = "SettingValue";
        private const string ClassificationDepthName = "ClassificationDepth";
        private const string RouteMethodName = "RouteMethod";
        private const string KeyStructureName = "KeyStructure";
        private const string MetaEntityStructureName = "MetaEntityStructure";
        private const string ParameterUsageName = "ParameterUsage";
        private const string FieldKindName = "FieldKind";
        private const string AlienKindName = "AlienKind";

        #endregion

        /// <summary>
        /// Writes a type structure as its XML name. Structures without a case here, such as Void,
        /// return string.Empty instead of throwing. A write therefore does not fail, but
        /// ToTypeStructure cannot read that output back.
        /// </summary>
        public static string ToString(TypeStructure value)
        {
            switch (value)
            {
                case TypeStructure.Array:
                    return XmlArrayTypeName;
                case TypeStructure.Boolean:
                    return XmlBooleanTypeName;
                case TypeStructure.Classification:
                    return XmlClassificationTypeName;
                case TypeStructure.Date:
                    return XmlDateTypeName;
                case TypeStructure.DeltaDate:
                    return XmlDeltaDateTypeName;
                case TypeStructure.DeltaTime:
                    return XmlDeltaTimeTypeName;
                case TypeStructure.Enumeration:
                    return XmlEnumerationTypeName;
                case TypeStructure.Name:
                    return XmlNameTypeName;
                case TypeStructure.Number:
                    return XmlNumberTypeName;
                case TypeStructure.Set:
                    return XmlSetTypeName;
                case TypeStructure.String:
                    return XmlStringTypeName;
                case TypeStructure.Time:
                    return XmlTimeTypeName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Tries each known name in turn, so "array", "ARRAY" and "Array" all give
        /// TypeStructure.Array. StringComparer.Equals treats null as unequal to every name, so null
        /// falls through to the exception like any unknown text.
        /// </summary>
        public static TypeStructure ToTypeStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlArrayTypeName))
                return TypeStructure.Array;
            if (cmp.Equals(value, XmlBooleanTypeName))
                return TypeStructure.Boolean;
            if (cmp.Equals(value, XmlClassificationTypeName))
                return TypeStructure.Classification;
            if (cmp.Equals(value, XmlDateTypeName))
                return TypeStructure.Date;
            if (cmp.Equals(value, XmlDeltaDateTypeName))
                return TypeStructure.DeltaDate;
            if (cmp.Equals(value, XmlDeltaTimeTypeName))
                return TypeStructure.DeltaTime;
            if (cmp.Equals(value, XmlEnumerationTypeName))
                return TypeStructure.Enumeration;
            if (cmp.Equals(value, XmlNameTypeName))
                return TypeStructure.Name;
            if (cmp.Equals(value, XmlNumberTypeName))
                return TypeStructure.Number;
            if (cmp.Equals(value, XmlSetTypeName))
                return TypeStructure.Set;
            if (cmp.Equals(value, XmlStringTypeName))
                return TypeStructure.String;
            if (cmp.Equals(value, XmlTimeTypeName))
                return TypeStructure.Time;
            // Reached for any text that matches none of the twelve names; the error carries the
            // text and "TypeStructure".
            throw CreateXmlCastException(TypeStructureName, value);
        }

        /// <summary>
        /// Only Number, String and Boolean have names; any other value is written as string.Empty.
        /// The texts are the same as the matching TypeStructure names.
        /// </summary>
        public static string ToString(ConstantTypeStructure value)
        {
            switch (value)
            {
                case ConstantTypeStructure.Number:
                    return XmlNumberTypeName;
                case ConstantTypeStructure.String:
                    return XmlStringTypeName;
                case ConstantTypeStructure.Boolean:
                    return XmlBooleanTypeName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the same three names. For example, "number" gives ConstantTypeStructure.Number,
        /// while "Date", which is valid for ToTypeStructure, throws here.
        /// </summary>
        public static ConstantTypeStructure ToConstantTypeStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlStringTypeName))
                return ConstantTypeStructure.String;
            if (cmp.Equals(value, XmlNumberTypeName))
                return ConstantTypeStructure.Number;
            if (cmp.Equals(value, XmlBooleanTypeName))
                return ConstantTypeStructure.Boolean;
            throw CreateXmlCastException(ConstantTypeStructureName, value);
        }

        /// <summary>
        /// Eleven definition kinds have names. Check, Local, Parameter, External, Procedure and
        /// Field share their text with NameKind names, and Constant with the expression name.
        /// Unnamed kinds are written as string.Empty.
        /// </summary>
        public static string ToString(DefinitionStructure value)
        {
            switch (value)
            {
                    case DefinitionStructure.Block:
                        return XmlBlockName;
                    case DefinitionStructure.Check:
                        return XmlCheckName;
                    case DefinitionStructure.Field:
                        return XmlFieldName;
                    case DefinitionStructure.Local:
                        return XmlLocalName;
                    case DefinitionStructure.Parameter:
                        return XmlParameterName;
                    case DefinitionStructure.Type:
                        return XmlTypeName;
                    case DefinitionStructure.External:
                        return XmlExternalName;
                    case DefinitionStructure.Procedure:
                        return XmlProcedureName;
                    case DefinitionStructure.Group:
                        return XmlGroupName;
                    case DefinitionStructure.File:
                        return XmlFileName;
                    case DefinitionStructure.Constant:
                        return XmlConstantName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the same eleven names as the method above. Anything else throws, including the
        /// string.Empty that method writes for kinds it does not name.
        /// </summary>
        public static DefinitionStructure ToDefinitionStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlBlockName))
                return DefinitionStructure.Block;
            if (cmp.Equals(value, XmlCheckName))
                return DefinitionStructure.Check;
            if (cmp.Equals(value, XmlFieldName))
                return DefinitionStructure.Field;
            if (cmp.Equals(value, XmlLocalName))
                return DefinitionStructure.Local;
            if (cmp.Equals(value, XmlParameterName))
                return DefinitionStructure.Parameter;
            if (cmp.Equals(value, XmlTypeName))
                return DefinitionStructure.Type;
            if (cmp.Equals(value, XmlExternalName))
                return DefinitionStructure.External;
            if (cmp.Equals(value, XmlProcedureName))
                return DefinitionStructure.Procedure;
            if (cmp.Equals(value, XmlGroupName))
                return DefinitionStructure.Group;
            if (cmp.Equals(value, XmlFileName))
                return DefinitionStructure.File;
            if (cmp.Equals(value, XmlConstantName))
                return DefinitionStructure.Constant;
            throw CreateXmlCastException(DefinitionStructureName, value);
        }

        /// <summary>
        /// Unnamed SettingValue members are written as string.Empty.
        /// </summary>
        public static string ToString(SettingValue value)
        {
            switch (value)
            {
                case SettingValue.Disallow:
                    return XmlDisallowName;
                case SettingValue.Allow:
                    return XmlAllowName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Accepts only Allow and Disallow, in any letter case.
        /// </summary>
        public static SettingValue ToSettingValue(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlAllowName))
                return SettingValue.Allow;
            if (cmp.Equals(value, XmlDisallowName))
                return SettingValue.Disallow;
            throw CreateXmlCastException(SettingValueName, value);
        }

        /// <summary>
        /// Writes seven statement kinds; other members return string.Empty.
        /// </summary>
        public static string ToString(StatementStructure value)
        {
            switch (value)
            {
                case StatementStructure.Assignment:
                    return XmlAssignmentName;
                case StatementStructure.Check:
                    return XmlCheckName;
                case StatementStructure.ForLoop:
                    return XmlForLoopName;
                case StatementStructure.IfThenElse:
                    return XmlIfTheElseName;
                case StatementStructure.Piping:
                    return XmlPipingName;
                case StatementStructure.Route:
                    return XmlRouteName;
                case StatementStructure.ProcedureCall:
                    return XmlProcedureCallName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Accepts ten names: the seven ToString(StatementStructure) writes, plus CaseOf, While and
        /// RepeatUntil.
        /// </summary>
        public static StatementStructure ToStatementStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlAssignmentName))
                return StatementStructure.Assignment;
            if (cmp.Equals(value, XmlCheckName))
                return StatementStructure.Check;
            if (cmp.Equals(value, XmlForLoopName))
                return StatementStructure.ForLoop;
            if (cmp.Equals(value, XmlIfTheElseName))
                return StatementStructure.IfThenElse;
            if (cmp.Equals(value, XmlPipingName))
                return StatementStructure.Piping;
            if (cmp.Equals(value, XmlRouteName))
                return StatementStructure.Route;
            if (cmp.Equals(value, XmlProcedureCallName))
                return StatementStructure.ProcedureCall;
            if (cmp.Equals(value, XmlCaseOfName))
                return StatementStructure.CaseOf;
            if (cmp.Equals(value, XmlWhileName))
                return StatementStructure.While;
            if (cmp.Equals(value, XmlRepeatUntilName))
                return StatementStructure.RepeatUntil;
            throw CreateXmlCastException(StatementStructureName, value);
        }

        /// <summary>
        /// Writes seven expression kinds. Name, Set and Constant have the same text as type or
        /// definition names; for example, "Set" reads as TypeStructure.Set through ToTypeStructure
        /// and as ExpressionStructure.Set through ToExpressionStructure.
        /// </summary>
        public static string ToString(ExpressionStructure value)
        {
            switch (value)
            {
                case ExpressionStructure.AppliedFunction:
                    return XmlAppliedFunctionName;
                case ExpressionStructure.CollectionMember:
                    return XmlCollectionMemberName;
                case ExpressionStructure.ComposedName:
                    return XmlComposedNameName;
                case ExpressionStructure.Constant:
                    return XmlConstantName;
                case ExpressionStructure.Name:
                    return XmlNameName;
                case ExpressionStructure.Set:
                    return XmlSetName;
                case ExpressionStructure.Range:
                    return XmlRangeName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Unknown text throws with "ExpressionStructure" as the expected kind.
        /// </summary>
        public static ExpressionStructure ToExpressionStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlAppliedFunctionName))
                return ExpressionStructure.AppliedFunction;
            if (cmp.Equals(value, XmlCollectionMemberName))
                return ExpressionStructure.CollectionMember;
            if (cmp.Equals(value, XmlComposedNameName))
                return ExpressionStructure.ComposedName;
            if (cmp.Equals(value, XmlConstantName))
                return ExpressionStructure.Constant;
            if (cmp.Equals(value, XmlNameName))
                return ExpressionStructure.Name;
            if (cmp.Equals(value, XmlSetName))
                return ExpressionStructure.Set;
            if (cmp.Equals(value, XmlRangeName))
                return ExpressionStructure.Range;
            throw CreateXmlCastException(ExpressionStructureName, value);
        }

        /// <summary>
        /// Builds the read error but does not throw it; the callers throw the returned object. The
        /// message parameters are { incorrectValue, typeName } under the text key
        /// msgXmlInvalidCast. For example, a misspelt "Arry" passed to ToTypeStructure gives {
        /// "Arry", "TypeStructure" }.
        /// </summary>
        private static Exception CreateXmlCastException(string typeName, string incorrectValue)
        {
            return new BlaiseTranslatableException("Xml value is not a valid.", "msgXmlInvalidCast",
                                                   new object[] { incorrectValue, typeName });
        }

        /// <summary>
        /// Five route methods have names; others are written as string.Empty.
        /// </summary>
        public static string ToString(RouteMethod method)
        {
            switch (method)
            {
                case RouteMethod.Ask:
                    return XmlAskName;
                case RouteMethod.Show:
                    return XmlShowName;
                case RouteMethod.Keep:
                    return XmlKeepName;
                case RouteMethod.Classify:
                    return XmlClassifyName;
                case RouteMethod.Lookup:
                    return XmlLookupName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Case-insensitive, so "ask" reads as RouteMethod.Ask and "LOOKUP" as RouteMethod.Lookup.
        /// </summary>
        public static RouteMethod ToRouteMethod(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlAskName))
                return RouteMethod.Ask;
            if (cmp.Equals(value, XmlShowName))
                return RouteMethod.Show;
            if (cmp.Equals(value, XmlKeepName))
                return RouteMethod.Keep;
            if (cmp.Equals(value, XmlClassifyName))
                return RouteMethod.Classify;
            if (cmp.Equals(value, XmlLookupName))
                return RouteMethod.Lookup;
            throw CreateXmlCastException(RouteMethodName, value);
        }

        /// <summary>
        /// Primary, Secondary and Trigram are the only names; other values are written as
        /// string.Empty.
        /// </summary>
        public static string ToString(KeyStructure value)
        {
            switch (value)
            {
                case KeyStructure.Primary:
                    return XmlPrimaryName;
                case KeyStructure.Secondary:
                    return XmlSecondaryName;
                case KeyStructure.Trigram:
                    return XmlTrigramName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Unknown names throw with "KeyStructure" as the expected kind.
        /// </summary>
        public static KeyStructure ToKeyStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlPrimaryName))
                return KeyStructure.Primary;
            if (cmp.Equals(value, XmlSecondaryName))
                return KeyStructure.Secondary;
            if (cmp.Equals(value, XmlTrigramName))
                return KeyStructure.Trigram;
            throw CreateXmlCastException(KeyStructureName, value);
        }

        /// <summary>
        /// Only DataModel and Library have names.
        /// </summary>
        public static string ToString(MetaEntityStructure value)
        {
            switch (value)
            {
                case MetaEntityStructure.DataModel:
                    return XmlDataModelName;
                case MetaEntityStructure.Library:
                    return XmlLibraryName;
            }
            return string.Empty;
        }

        public static MetaEntityStructure ToMetaEntityStructure(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlDataModelName))
                return MetaEntityStructure.DataModel;
            if (cmp.Equals(value, XmlLibraryName))
                return MetaEntityStructure.Library;
            throw CreateXmlCastException(MetaEntityStructureName, value);
        }

        /// <summary>
        /// Import, Transit and Export are the only names.
        /// </summary>
        public static string ToString(ParameterUsage value)
        {
            switch (value)
            {
                case ParameterUsage.Export:
                    return XmlExportName;
                case ParameterUsage.Import:
                    return XmlImportName;
                case ParameterUsage.Transit:
                    return XmlTransitName;
            }
            return string.Empty;
        }

        public static ParameterUsage ToParameterUsage(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlExportName))
                return ParameterUsage.Export;
            if (cmp.Equals(value, XmlImportName))
                return ParameterUsage.Import;
            if (cmp.Equals(value, XmlTransitName))
                return ParameterUsage.Transit;
            throw CreateXmlCastException(ParameterUsageName, value);
        }

        /// <summary>
        /// DataField and AuxField are the only names.
        /// </summary>
        public static string ToString(FieldKind value)
        {
            switch (value)
            {
                case FieldKind.DataField:
                    return XmlDataFieldName;
                case FieldKind.AuxField:
                    return XmlAuxFieldName;
            }
            return string.Empty;
        }

        public static FieldKind ToFieldKind(string value)
        {
            StringComparer cmp = StringComparer.InvariantCultureIgnoreCase;
            if (cmp.Equals(value, XmlDataFieldName))
                return FieldKind.DataField;
            if (cmp.Equals(value, XmlAuxFieldName))
                return FieldKind.AuxField;
            throw CreateXmlCastException(FieldKindName, value);
        }

        /// <summary>
        /// Unlike the other writers, this uses the enum member's own identifier, so renaming an
        /// AlienKind member changes the XML. For an undefined numeric value, Enum.GetName returns
        /// null instead of string.Empty.
        /// </summary>
        public static string ToString(AlienKind value)
        {
            return Enum.GetName(typeof (AlienKind), value);
        }

        /// <summary>
        /// Uses Enum.Parse, which is case-sensitive here, also accepts numeric text and
        /// comma-separated names, and throws ArgumentException or ArgumentNullException instead of
        /// the translatable cast exception used by the other readers.
        /// </summary>
        public static AlienKind ToAlienKind(string value)
        {
            return (AlienKind) Enum.Parse(typeof (AlienKind), value);
        }

        /// <summary>
        /// This class converts NameKind in one direction only. Eleven kinds have names, and any
        /// other value gives string.Empty.
        /// </summary>
        public static string ToString(NameKind value)
        {
            switch (value)
            {
                case NameKind.Category:
                    return XmlCategoryName;
                case NameKind.Check:
                    return XmlCheckName;
                case NameKind.ClassificationStatus:
                    return XmlClassificationStatusName;
                case NameKind.External:
                    return XmlExternalName;
                case NameKind.Field:
                    return XmlFieldName;
                case NameKind.FieldStatus:
                    return XmlFieldStatusName;
                case NameKind.FormStatus:
                    return XmlFormStatusName;
                case NameKind.Function:
                    return XmlFunctionName;
                case NameKind.Local:
                    return XmlLocalName;
                case NameKind.Parameter:
                    return XmlParameterName;
                case NameKind.Procedure:
                    return XmlProcedureName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads a required attribute without moving the reader. XmlReader.GetAttribute returns
        /// null when the attribute is absent, which becomes a translatable msgXmlAttributeNotFound
        /// error carrying the attribute name. An attribute that is present but empty is returned as
        /// it is.
        /// </summary>
        public static string GetAttribute(XmlReader reader, string name)
        {
            var result = reader.GetAttribute(name);
            if (result == null)
            {
                throw new BlaiseTranslatableException("Required Xml attribute not found.",
                                                      "msgXmlAttributeNotFound",
                                                      new object[] { name });
            }
            return result;
        }

        /// <summary>
        /// Reads an optional attribute and reports whether it was there. When MoveToAttribute
        /// succeeds, it leaves the reader on the attribute node, so a caller that goes on reading
        /// the element's content needs MoveToElement first. When it fails, the position is
        /// unchanged and value is string.Empty. A present but empty attribute also gives
        /// string.Empty, so only the return value tells the two apart.
        /// </summary>
        public static bool GetAttributeEx(XmlReader reader, string name, out string value)
        {
            bool res = reader.MoveToAttribute(name);
            if (res)
                value = reader.GetAttribute(name);
            else
                value = string.Empty;
            return res;
        }
    }
}
