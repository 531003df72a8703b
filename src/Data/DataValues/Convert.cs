/*
 * Static conversions between typed data values and two text forms. The XML form is written with
 * XmlConvert. The "untyped" form uses quoted strings, d-M-yyyy or ddMMyyyy dates, H:mm or H:mm:ss
 * times, and sets joined with '-'. ToXml pairs with SetXmlValue and ToUntypedString pairs with
 * SetUntypedValue; each switches on IDataValue.DataType and casts to the matching generic
 * interface. Both forms share IntArrayToString and ToIntArray for sets. The decimal extension
 * methods round half away from zero and range-check before building an int, a time or a date.
 */
using System;
using System.Linq;
using System.Xml;

namespace PritaNor.Blaise.Data.DataValues
{
  using PritaNor.Blaise.Meta.ValueTypes;
  using XmlConvert = System.Xml.XmlConvert;
  using System.Globalization;

  public static class Convert
  {
    #region Constants (5)

    /// <summary>
    /// Joins set members in both text forms, so the set {1,3,5} becomes "1-3-5".
    /// </summary>
    private const char setSeparator = '-';
    public const string DefaultDateFormat = "d-M-yyyy";
    public const string DefaultTimeFormat = "H:mm:ss";
    public const string ShortTimeFormat = "H:mm";

    #endregion Constants

    #region Methods (12)

    #region Public Methods (11)

    /// <summary>
    /// Rounds half away from zero, so 2.5 gives 3 and -2.5 gives -3, where decimal.Round's default
    /// would give 2 and -2.
    /// </summary>
    public static decimal ToInteger(this decimal value) {
      return decimal.Round(value, MidpointRounding.AwayFromZero);
    }

    public static int ToInt(this decimal value) {
      var normal = ToInteger(value);
      // The range test uses the rounded number: 2147483647.4 rounds down and passes, while
      // 2147483647.5 rounds up past int.MaxValue and throws.
      if ((new decimal(int.MinValue) <= normal) && (normal <= new decimal(int.MaxValue)))
        return (int)normal;
      else
        throw new ArgumentOutOfRangeException(@"Integer out of range");
    }

    /// <summary>
    /// Treats the number as seconds after the zero DateTime. The range test uses the rounded
    /// number, but AddSeconds gets the original one, so 90.5 yields 00:01:30.5 on the first day of
    /// year 1.
    /// </summary>
    public static DateTime ToTime(this decimal value) {
      var normal = ToInteger(value);
      if ((0 <= normal) && (normal <= int.MaxValue)) {
        var result = new DateTime();
        result = result.AddSeconds((double)value);
        return result;
      }
      else
        throw new ArgumentOutOfRangeException(@"Integer out of range");
    }

    public static DateTime ToDate(this decimal value) {
      var normal = ToInteger(value);
      if ((0 <= normal) && (normal <= int.MaxValue)) {
        var result = new DateTime();
        // Days count from the first day of year 1, so 1 gives the second day of year 1; here the
        // rounded number is added.
        result = result.AddDays((double)normal);
        return result;
      }
      else
        throw new ArgumentOutOfRangeException(@"Integer out of range");
    }

    /// <summary>
    /// Enumeration is read through IDataValue&lt;int&gt;, while Integer and Real share
    /// IDataValue&lt;decimal&gt;. A null value or an unlisted DataType yields an empty string, and
    /// AnswerStatus is not consulted.
    /// </summary>
    public static string ToXml(IDataValue value) {
      if (value != null)
        switch (value.DataType) {
          case DataType.Date:
          case DataType.Time:
            return XmlConvert.ToString((value as IDataValue<DateTime>).Value, XmlDateTimeSerializationMode.Local);
          case DataType.Enumeration:
            return XmlConvert.ToString((value as IDataValue<int>).Value);
          case DataType.Integer:
          case DataType.Real:
            return XmlConvert.ToString((value as IDataValue<decimal>).Value);
          case DataType.String:
            return (value as IDataValue<string>).Value;
          case DataType.Classification:
            return (value as IDataValue<string>).Value;
          case DataType.Set:
            return IntArrayToString((value as IDataValue<int[]>).Value, setSeparator);
        }
      return string.Empty;
    }

    /// <summary>
    /// Unlike ToXml, this reads AnswerStatus first: only a Response is formatted by type, a special
    /// answer returns its own text and an Empty value gives an empty string. The value must not be
    /// null.
    /// </summary>
    public static string ToUntypedString(IDataValue value) {
      switch (value.AnswerStatus) {
        case AnswerStatus.Response:
          switch (value.DataType) {
            case DataType.Classification:
              return (value as IClassificationValue).Value;
            case DataType.String:
              // Strings are quoted so that SetUntypedValue can strip them again with RemoveQuotes.
              return SetQuotes((value as IStringValue).Value);
            case DataType.Date:
              return (value as IDateValue).Value.ToString(DefaultDateFormat);
            case DataType.Enumeration:
              return (value as IEnumerationValue).Value.ToString(CultureInfo.InvariantCulture);
            case DataType.Integer:
              return (value as IIntegerValue).Value.ToString(CultureInfo.InvariantCulture);
            case DataType.Real:
              return (value as IRealValue).Value.ToString(CultureInfo.InvariantCulture);
            case DataType.Set:
              return IntArrayToString((value as ISetValue).Value, setSeparator);
            case DataType.Time:
              return (value as ITimeValue).Value.ToString(DefaultTimeFormat);
          }
          // An unlisted DataType falls out of the inner switch and yields an empty string.
          break;
        case AnswerStatus.SpecialAnswer:
          return value.SpecialAnswer;
      }
      return string.Empty;
    }

    /// <summary>
    /// Backslashes are doubled before quotes are escaped; the other order would double the
    /// backslash just added for each quote. For example, it's becomes 'it\'s'.
    /// </summary>
    public static string SetQuotes(string value) {
      return @"'" + value.Replace(@"\", @"\\").Replace(@"'", @"\'") + @"'";
    }

    public static string RemoveQuotes(string value) {
      // Text is unquoted only when it is wrapped in single quotes and the closing quote is not
      // escaped; other text, including unquoted text, comes back unchanged.
      if ((!string.IsNullOrEmpty(value)) && value.StartsWith(@"'") && value.EndsWith(@"'") && (!EndsWithEscapedQuote(value))) {
        value = value.Substring(1, value.Length - 2);
        // Escapes are undone in reverse order to SetQuotes, so 'it\'s' becomes it's.
        return value.Replace(@"\'", @"'").Replace(@"\\", @"\");
      }
      else
        return value;
    }

    /// <summary>
    /// A dash selects day-month-year with one- or two-digit day and month. Otherwise the text must
    /// be exactly eight digits: two for the day, two for the month and four for the year. Failures
    /// throw FormatException.
    /// </summary>
    public static DateTime UntypedValueToDate(string untypedValue) {
      if (untypedValue.Contains(@"-"))
        return DateTime.ParseExact(untypedValue, DefaultDateFormat, CultureInfo.InvariantCulture);
      else
        return DateTime.ParseExact(untypedValue, @"ddMMyyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Uses the same format choice as UntypedValueToDate, but returns false on failure instead of
    /// throwing.
    /// </summary>
    public static bool TryUntypedValueToDate(string untypedValue, out DateTime result) {
      var succeeded = false;
      if (untypedValue.Contains(@"-"))
        succeeded = DateTime.TryParseExact(untypedValue, DefaultDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
      else
        succeeded = DateTime.TryParseExact(untypedValue, @"ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
      return succeeded;
    }

    /// <summary>
    /// Exactly one colon selects H:mm (for example "9:05"); anything else must match H:mm:ss.
    /// Because the format has no date part, ParseExact places the time on the current date.
    /// </summary>
    public static DateTime UntypedValueToTime(string untypedValue) {
      if (untypedValue.Split(':').Length == 2)
        return DateTime.ParseExact(untypedValue, ShortTimeFormat, CultureInfo.InvariantCulture);
      else
        return DateTime.ParseExact(untypedValue, DefaultTimeFormat, CultureInfo.InvariantCulture);
    }

    public static bool TryUntypedValueToTime(string untypedValue, out DateTime result) {
      var succeeded = false;
      if (untypedValue.Split(':').Length == 2)
        succeeded = DateTime.TryParseExact(untypedValue, ShortTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
      else
        succeeded = DateTime.TryParseExact(untypedValue, DefaultTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
      return succeeded;
    }


    /// <summary>
    /// Local mode converts the XML date-time to local time; XmlToTime does the same.
    /// </summary>
    public static DateTime XmlToDate(string xmlValue) {
      return XmlConvert.ToDateTime(xmlValue, XmlDateTimeSerializationMode.Local);
    }

    public static DateTime XmlToTime(string xmlValue) {
      return XmlConvert.ToDateTime(xmlValue, XmlDateTimeSerializationMode.Local);
    }

    /// <summary>
    /// Unlike the decimal overload, this does no rounding, so "12.5" stays 12.5.
    /// </summary>
    public static decimal ToInteger(string xmlValue) {
      return XmlConvert.ToDecimal(xmlValue);
    }

    public static decimal ToReal(string xmlValue) {
      return XmlConvert.ToDecimal(xmlValue);
    }

    /// <summary>
    /// Also used for untyped text, so only a plain invariant integer is accepted.
    /// </summary>
    public static int ToEnumeration(string xmlValue) {
      return XmlConvert.ToInt32(xmlValue);
    }

    /// <summary>
    /// Parses "1-3-5" into {1,3,5}. Every piece must be an integer, so empty text throws, and
    /// SetXmlValue and SetUntypedValue catch that case first.
    /// </summary>
    public static int[] ToSet(string xmlvalue) {
      return ToIntArray(xmlvalue, setSeparator);
    }

    /// <summary>
    /// A null target is ignored and empty text clears the value. Unlike SetUntypedValue, there is
    /// no special-answer check, so "Refusal" is parsed as data.
    /// </summary>
    public static void SetXmlValue(IDataValue dataValue, string xmlValue) {
      if (dataValue != null) {
        if (string.IsNullOrEmpty(xmlValue))
          dataValue.Clear();
        else
          switch (dataValue.DataType) {
            case DataType.Date:
              (dataValue as IDataValue<DateTime>).Value = XmlToDate(xmlValue); break;
            case DataType.Enumeration:
              (dataValue as IDataValue<int>).Value = ToEnumeration(xmlValue); break;
            case DataType.Integer:
              (dataValue as IDataValue<decimal>).Value = ToInteger(xmlValue); break;
            case DataType.Real:
              (dataValue as IDataValue<decimal>).Value = ToReal(xmlValue); break;
            case DataType.String:
              (dataValue as IDataValue<string>).Value = xmlValue; break;
            case DataType.Classification:
              (dataValue as IDataValue<string>).Value = xmlValue; break;
            case DataType.Set:
              (dataValue as IDataValue<int[]>).Value = ToSet(xmlValue); break;
            case DataType.Time:
              (dataValue as IDataValue<DateTime>).Value = XmlToTime(xmlValue); break;
          }
      }
    }

    public static bool IsSpecialAnswer(string untypedValue) {
      // Only these two words count, in any case, so "dontknow" is a special answer while a quoted
      // 'Refusal' is not.
      return System.StringComparer.OrdinalIgnoreCase.Equals(untypedValue, @"DontKnow") || System.StringComparer.OrdinalIgnoreCase.Equals(untypedValue, @"Refusal");
    }
    public static void SetUntypedValue(IDataValue dataValue, string untypedValue) {
      if (dataValue != null) {
        // The empty check and the special-answer check run before any type parser, so a special
        // answer is recognised for every data type.
        if (string.IsNullOrEmpty(untypedValue))
          dataValue.Clear();
        else if (IsSpecialAnswer(untypedValue))
          dataValue.SpecialAnswer = untypedValue;
        else
          switch (dataValue.DataType) {
            case DataType.Classification:
              (dataValue as IDataValue<string>).Value = untypedValue; break;
            case DataType.Date:
              (dataValue as IDataValue<DateTime>).Value = UntypedValueToDate(untypedValue); break;
            case DataType.Enumeration:
              (dataValue as IDataValue<int>).Value = ToEnumeration(untypedValue); break;
            case DataType.Integer:
              (dataValue as IDataValue<decimal>).Value = ToInteger(untypedValue); break;
            case DataType.Real:
              (dataValue as IDataValue<decimal>).Value = ToReal(untypedValue); break;
            // String text is expected in the quoted form written by ToUntypedString.
            case DataType.String:
              (dataValue as IDataValue<string>).Value = RemoveQuotes(untypedValue); break;
            case DataType.Set:
              (dataValue as IDataValue<int[]>).Value = ToSet(untypedValue); break;
            case DataType.Time:
              (dataValue as IDataValue<DateTime>).Value = UntypedValueToTime(untypedValue); break;
          }
      }
    }

    #endregion Public Methods

    #region Private Methods (2)

    /// <summary>
    /// An empty array yields an empty string; a separator goes before every element except the
    /// first.
    /// </summary>
    private static string IntArrayToString(int[] value, char separator) {
      var result = string.Empty;
      for (var index = value.GetLowerBound(0); index <= value.GetUpperBound(0); index++) {
        if (index > value.GetLowerBound(0))
          result += separator.ToString();
        result += XmlConvert.ToString(value[index]);
      }

      return result;
    }

    private static int[] ToIntArray(string value, char separator) {
      var splitted = value.Split(separator);
      // Split never returns an empty array, so the result has one slot per piece.
      var result = new int[splitted.GetUpperBound(0) + 1];
      for (var index = splitted.GetLowerBound(0); index <= splitted.GetUpperBound(0); index++)
        result[index] = XmlConvert.ToInt32(splitted[index]);

      return result;
    }

    /// <summary>
    /// The last quote is escaped only when an odd number of backslashes stands before it.
    /// </summary>
    private static bool EndsWithEscapedQuote(string value) {
      var count = 0;
      // Counts the backslashes directly before the final character. For example, 'a\\' has two, an
      // even number, so its closing quote is real.
      for (var index = value.Length - 2; index >= 0 && value[index] == '\\'; index--)
        count++;
      return count % 2 == 1;
    }

    #endregion Private Methods

    #endregion Methods
  }


}
