/*
 * Maps words read from XML text to the runtime's enums for answer status, data type, route status,
 * edit mode, form status and check level, and maps a value's answer status back to its word. Every
 * match ignores case. Unknown answer statuses, edit modes and check levels fall back to a default,
 * while unknown data types, route statuses and form statuses throw ArgumentException.
 * ToStatusString and ToAnswerStatus are paired: "Response" reads back as Response, "Unprocessed"
 * as Empty, and a special answer's own name as SpecialAnswer.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using System;
using System.Linq;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal static class BlaiseXmlConvert
    {
        public const string ResponseName = "Response";
        public const string UnprocessedName = "Unprocessed";

        /// <summary>
        /// Null, blank or "Unprocessed" gives Empty, and "Response" gives Response. Any other text
        /// is taken as a special answer, so "DontKnow" gives SpecialAnswer.
        /// </summary>
        public static AnswerStatus ToAnswerStatus(string status)
        {
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;
            if (string.IsNullOrWhiteSpace(status)
            || comparer.Equals(status, UnprocessedName)) return AnswerStatus.Empty;
            if (comparer.Equals(status, ResponseName)) return AnswerStatus.Response;
            return AnswerStatus.SpecialAnswer;
        }

        public static DataType ToDataType(string value)
        {
            StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
            if (comparer.Equals(value, "Classification")) return DataType.Classification;
            if (comparer.Equals(value, "Date")) return DataType.Date;
            if (comparer.Equals(value, "Enumeration")) return DataType.Enumeration;
            if (comparer.Equals(value, "Integer")) return DataType.Integer;
            // Two words, "Number" and "Real", both map to Real.
            if (comparer.Equals(value, "Number") || comparer.Equals(value, "Real")) return DataType.Real;
            if (comparer.Equals(value, "Set")) return DataType.Set;
            if (comparer.Equals(value, "String")) return DataType.String;
            if (comparer.Equals(value, "Time")) return DataType.Time;
            // StringComparer.Equals returns false for null, so a null name also reaches this
            // throw.
            throw new ArgumentException("Invalid DataType");
        }

        public static string ToStatusString(IDataValue value)
        {
            switch (value.AnswerStatus)
            {
                case AnswerStatus.Response: return ResponseName;
                // The special answer's own name is written, so ToAnswerStatus reads it back as
                // SpecialAnswer unless that name is blank, "Response" or "Unprocessed".
                case AnswerStatus.SpecialAnswer: return value.SpecialAnswer;
                // Every other status, Empty included, is written as "Unprocessed", which reads
                // back as Empty.
                default: return UnprocessedName;
            }
        }

        public static RouteStatus ToRouteStatus(string value)
        {
            StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
            if (comparer.Equals(value, "AskField")) return RouteStatus.Ask;
            if (comparer.Equals(value, "ShowField")) return RouteStatus.Show;
            if (comparer.Equals(value, "KeepField")) return RouteStatus.Keep;
            if (comparer.Equals(value, "OffRoute")) return RouteStatus.OffRoute;
            // There is no default route status, so unknown text is rejected.
            throw new ArgumentException("Invalid RouteStatus");
        }

        public static EditMode ToEditMode(string value)
        {
            StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
            if (comparer.Equals(value, "Classify")) return EditMode.Classify;
            if (comparer.Equals(value, "Lookup")) return EditMode.Lookup;
            // Any other text, null included, gives Default.
            return EditMode.Default;
        }

        public static ValidationStatus ToFormStatus(string value)
        {
            StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
            if (comparer.Equals(value, "NotChecked")) return ValidationStatus.NotChecked;
            if (comparer.Equals(value, "Clean")) return ValidationStatus.Clean;
            if (comparer.Equals(value, "Dirty")) return ValidationStatus.Dirty;
            if (comparer.Equals(value, "Suspect")) return ValidationStatus.Suspect;
            // The message carries the rejected text to help trace bad input.
            throw new ArgumentException("Invalid FormStatus " + value);
        }

        public static CheckLevel ToCheckLevel(string value)
        {
            StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
            if (comparer.Equals(value, "Hard")) return CheckLevel.Hard;
            if (comparer.Equals(value, "Soft")) return CheckLevel.Soft;
            // Unknown or null text gives None.
            return CheckLevel.None;
        }
    }


}
