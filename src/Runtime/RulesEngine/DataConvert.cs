/*
 * Converts data values to and from culture-independent text. Dates are written as yyyyMMdd and
 * times as milliseconds since midnight. Numbers use "." as the decimal point, sets are codes
 * joined by "-", and classification arrays are codes joined by ".". ToValueString and
 * SetValueAsString choose a converter by the value's DataType and cast the value to the matching
 * typed IDataValue.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal static class DataConvert
    {
        #region Public Methods
        /// <summary>
        /// Dividing by this drops any part of a time finer than a millisecond.
        /// </summary>
        private const int ticksFactor = 10000; //one millisecond is 10000 ticks.
        private const char setSeparator = '-';
        private const char classificationSeparator = '.';
        private const string decimalSymbol = ".";
        /// <summary>
        /// This is created lazily by NumberFormat and shared by every decimal conversion.
        /// </summary>
        private static NumberFormatInfo _numberFormat;

        public static string DateToString(DateTime value)
        {
            // Each part is zero-padded, so year 7, month 3, day 5 gives "00070305".
            return String.Format(
                 CultureInfo.InvariantCulture,
                 "{0:D4}{1:D2}{2:D2}",
                 value.Year,
                 value.Month,
                 value.Day);
        }

        public static string TimeToString(DateTime value)
        {
            // Only the time of day is kept. For example, 01:02:03.4567 gives 3600000 + 120000 +
            // 3000 + 456 = 3723456.
            Int64 milliseconds = value.TimeOfDay.Ticks / ticksFactor;
            return milliseconds.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        private static NumberFormatInfo NumberFormat
        {
            get
            {
                // Only the decimal separator is set. The other settings keep the
                // culture-independent defaults of a new NumberFormatInfo.
                if (_numberFormat == null)
                {
                    _numberFormat = new NumberFormatInfo();
                    _numberFormat.NumberDecimalSeparator = decimalSymbol;
                }
                return _numberFormat;
            }
        }

        public static string ToString(decimal value)
        {
            // decimal.ToString keeps the value's scale, so 2.50m gives "2.50".
            return value.ToString(NumberFormat);
        }

        public static string ToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static string IntArrayToString(int[] value, char separator)
        {
            string result = String.Empty;
            // An empty array gives "", and {1, 4, 7} with the set separator gives "1-4-7".
            for (int i = value.GetLowerBound(0); i <= value.GetUpperBound(0); i++)
            {
                // The separator goes before every element except the first.
                if (i > value.GetLowerBound(0))
                {
                    result += separator.ToString();
                }
                result += ToString(value[i]);
            }
            return result;
        }

        public static string SetToString(int[] value)
        {
            return IntArrayToString(value, setSeparator);
        }

        public static string ClassificationToString(int[] value)
        {
            return IntArrayToString(value, classificationSeparator);
        }

        public static DateTime ToTime(string value)
        {
            // This reverses TimeToString: "3723456" becomes 01:02:03.456 on the first day of
            // DateTime's range. Text that is not an integer makes Int64.Parse throw.
            return new DateTime(ticksFactor * Int64.Parse(value, CultureInfo.InvariantCulture));
        }

        public static DateTime ToDate(string value)
        {
            // The text must be exactly eight characters, read as year, month and day. Null or a
            // wrong length throws ArgumentException here. Non-digits throw from Int32.Parse, and
            // an impossible day throws from the DateTime constructor.
            if (value != null && value.Length == 8)
            {
                int year = Int32.Parse(value.Substring(0, 4), CultureInfo.InvariantCulture);
                int month = Int32.Parse(value.Substring(4, 2), CultureInfo.InvariantCulture);
                int day = Int32.Parse(value.Substring(6, 2), CultureInfo.InvariantCulture);
                return new DateTime(year, month, day);
            }
            else
            {
                throw new ArgumentException("Invalid date value");
            }
        }

        public static decimal ToNumber(string value, bool allowDecimals)
        {
            // Only leading white space and a sign are allowed, so trailing spaces, thousands
            // separators and exponents fail. Without allowDecimals, "1.5" also fails.
            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign;
            if (allowDecimals)
            {
                styles |= NumberStyles.AllowDecimalPoint;
            }

            return decimal.Parse(value, styles, NumberFormat);
        }

        public static int ToInteger(string value)
        {
            // These are the same styles with the invariant culture. Values outside the Int32 range
            // throw OverflowException.
            return Int32.Parse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        private static int[] ToIntArray(string value, char separator)
        {
            // An empty text splits into one empty part, which ToInteger cannot parse.
            string[] parts = value.Split(separator);
            // The array has one slot per split part, in the same order.
            int[] result = new Int32[parts.GetUpperBound(0) + 1];
            for (int i = parts.GetLowerBound(0); i <= parts.GetUpperBound(0); i++)
            {
                result[i] = DataConvert.ToInteger(parts[i]);
            }
            return result;
        }

        public static int[] ToSet(string value)
        {
            return ToIntArray(value, setSeparator);
        }

        public static int[] ToClassification(string value)
        {
            return ToIntArray(value, classificationSeparator);
        }

        /// <summary>
        /// The value's text in the forms above, chosen by its data type; a type without a form
        /// gives the empty string.
        /// </summary>
        public static string ToValueString(IDataValue value)
        {
            // The cast uses "as", so a value whose object lacks the typed interface for its
            // DataType gives null, and reading .Value then throws NullReferenceException. Integer
            // and Real both hold decimals, and a Classification is returned as its stored text.
            switch (value.DataType)
            {
                case DataType.Date: return DateToString((value as IDataValue<DateTime>).Value);
                case DataType.Time: return TimeToString((value as IDataValue<DateTime>).Value);
                case DataType.Integer:
                case DataType.Real: return ToString((value as IDataValue<decimal>).Value);
                // An enumeration is held as its integer code.
                case DataType.Enumeration: return ToString((value as IDataValue<int>).Value);
                case DataType.Set: return SetToString((value as IDataValue<int[]>).Value);
                case DataType.Classification:
                case DataType.String: return (value as IDataValue<string>).Value;
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Reads text written by ToValueString into the value; a type without a form is left as it is.
        /// </summary>
        public static void SetValueAsString(IDataValue value, string text)
        {
            // Each case mirrors ToValueString, except that Integer text is parsed without a
            // decimal point while Real allows one.
            switch (value.DataType)
            {
                case DataType.Date: (value as IDataValue<DateTime>).Value = ToDate(text); break;
                case DataType.Time: (value as IDataValue<DateTime>).Value = ToTime(text); break;
                case DataType.Integer: (value as IDataValue<decimal>).Value = ToNumber(text, false); break;
                case DataType.Real: (value as IDataValue<decimal>).Value = ToNumber(text, true); break;
                case DataType.Enumeration: (value as IDataValue<int>).Value = ToInteger(text); break;
                case DataType.Set: (value as IDataValue<int[]>).Value = ToSet(text); break;
                case DataType.Classification:
                case DataType.String: (value as IDataValue<string>).Value = text; break;
            }
        }
    }
}
