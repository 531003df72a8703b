/*
 * Unwraps expression values into plain .NET values for the Equals and Less methods of the
 * expression value classes, and combines expression statuses. Each converter checks ExpressionType
 * and casts to the matching wrapper class. Some converters accept only their own type, through
 * CheckExpressionType. Others also accept compatible types: Integer is accepted for Real, Decimal,
 * Enumeration, Time and Date, and Real is accepted for Integer. Unsupported types raise
 * ArgumentException, and a null value raises ArgumentNullException where it is checked.
 */
using System;

using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal static class Convert
  {
    //Strings and classifications can be converted, encoded integer "literal" and strings "literal" can not be converted

    private static void CheckExpressionType(ExpressionType expected, IExpressionValue value)
    {
      // Strict converters call this before casting, so the later 'as' cast cannot yield null.
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }
      if (value.ExpressionType != expected)
      {
        throw new ArgumentOutOfRangeException(string.Format("Value has not expected type {0}", Enum.GetName(typeof(ExpressionType), expected)));
      }
    }
    
    internal static bool IsCorrect(IExpressionValue value)
    {
      // A null value counts as not correct rather than throwing.
      return value != null && value.ExpressionStatus == ExpressionStatus.Correct;
    }

    /// <summary>
    /// Returns the worse of two statuses, ranked Correct, Unknown, Erroneous, Overflow; for example
    /// Minimum(Unknown, Erroneous) and Minimum(Erroneous, Unknown) both give Erroneous, and Correct
    /// with anything gives the other status.
    /// </summary>
    internal static ExpressionStatus Minimum(ExpressionStatus a, ExpressionStatus b)
    {
      switch (a)
      {
        case ExpressionStatus.Correct:
          return b;
        case ExpressionStatus.Unknown:
          switch (b)
          {
            case ExpressionStatus.Erroneous:
            case ExpressionStatus.Unknown:
              return b;
            case ExpressionStatus.Correct:
              return ExpressionStatus.Unknown;
          }
          // Unknown paired with Overflow, or with any status not listed, leaves the switch and
          // ends at the final return, giving Overflow.
          break;
        case ExpressionStatus.Erroneous:
          if (b==ExpressionStatus.Overflow)
          {
            return ExpressionStatus.Overflow;
          }
          return ExpressionStatus.Erroneous;
        case ExpressionStatus.Overflow:
          return ExpressionStatus.Overflow;
      }
      // Any value of a that the switch does not return for also yields Overflow.
      return ExpressionStatus.Overflow;
    }

    internal static bool ToBoolean(IExpressionValue value)
    {
      CheckExpressionType(ExpressionType.Boolean, value);
      return (((value as BoolExpressionValue).Value));
    }

    internal static decimal ToInteger(IExpressionValue value)
    {
      if (value != null)
      {
        switch (value.ExpressionType)
        {
          case ExpressionType.Real:
            // A Real is narrowed to an integer through the decimal ToInteger extension; Integer
            // values are already decimal and pass unchanged.
            return ((value as RealExpressionValue).Value).ToInteger();
          case ExpressionType.Integer:
            return (value as IntegerExpressionValue).Value;
        }
        // Enumeration values are rejected here, although ToDecimal accepts them.
        throw new ArgumentException("value can not be converted to integer");
      }
      throw new ArgumentNullException("value");
    }

    internal static decimal ToReal(IExpressionValue value)
    {
      if (value != null)
      {
        switch (value.ExpressionType)
        {
          case ExpressionType.Real:
            return (value as RealExpressionValue).Value;
          case ExpressionType.Integer:
            // Integer and Real are both stored as decimal, so an integer is returned as a real
            // without change.
            return (value as IntegerExpressionValue).Value;
        }
        throw new ArgumentException("value can not be converted to real");
      }
      throw new ArgumentNullException("value");
    }

    // some Blaise dll methods require this type
    internal static decimal ToDecimal(IExpressionValue value)
    {
      if (value != null)
      {
        switch (value.ExpressionType)
        {
          case ExpressionType.Real:
            return (value as RealExpressionValue).Value;
          case ExpressionType.Integer:
            return (value as IntegerExpressionValue).Value;
          // ToDecimal is the only numeric converter that also accepts Enumeration, widening its
          // int code to decimal.
          case ExpressionType.Enumeration:  
            return (value as EnumerationExpressionValue).Value;
        }
        throw new ArgumentException("value can not be converted to decimal");
      }
      throw new ArgumentNullException("value");
    }

    internal static string ToString(IExpressionValue value)
    {
      if (value != null)
      {
        switch (value.ExpressionType)
        {
          case ExpressionType.String:
            return ((StringExpressionValue)value).Value;
          case ExpressionType.Classification:
            return ((ClassificationExpressionValue)value).Value;
        }
        throw new ArgumentException("value can not be converted to string");
      }
      throw new ArgumentNullException("value");
    }

    internal static DateTime ToTime(IExpressionValue value)
    {
      switch (value.ExpressionType)
      {
        case ExpressionType.Time:
          return ((TimeExpressionValue)value).Value;
        // An Integer operand is turned into a DateTime by the decimal ToTime extension.
        case ExpressionType.Integer: // .Net methods
          return ((IntegerExpressionValue)value).Value.ToTime();
      }
      throw new ArgumentException("value can not be converted to time");
    }

    internal static DateTime ToDate(IExpressionValue value)
    {
      switch (value.ExpressionType)
      {
        case ExpressionType.Date:
          return ((DateExpressionValue)value).Value;
        // Likewise, an Integer operand becomes a DateTime through the decimal ToDate extension.
        case ExpressionType.Integer: // .Net methods
          return ((IntegerExpressionValue)value).Value.ToDate();
      }
      throw new ArgumentException("value can not be converted to date");
    }

    internal static int[] ToSet(IExpressionValue value)
    {
      CheckExpressionType(ExpressionType.Set, value);
      return ((value as SetExpressionValue).Value);
    }

    /// <summary>
    /// Accepts Enumeration directly or Integer through ToInt; Real is rejected, and an integer
    /// outside the int range throws ArgumentOutOfRangeException.
    /// </summary>
    internal static int ToEnumeration(IExpressionValue value)
    {
      if (value != null)
      {
        switch (value.ExpressionType)
        {
          case ExpressionType.Enumeration:
            return (value as EnumerationExpressionValue).Value;
          case ExpressionType.Integer:
            return ToInt(value);
        }
        throw new ArgumentException("value can not be converted to enumeration");
      }
      throw new ArgumentNullException("value");
    }

    internal static string ToClassification(IExpressionValue value)
    {
      CheckExpressionType(ExpressionType.Classification, value);
      return (value as ClassificationExpressionValue).Value;
    }

    internal static DeltaDate ToDeltaDate(IExpressionValue value)
    {
      CheckExpressionType(ExpressionType.DeltaDate, value);
      return (value as DeltaDateExpressionValue).Value;
    }

    internal static TimeSpan ToDeltaTime(IExpressionValue value)
    {
      CheckExpressionType(ExpressionType.DeltaTime, value);
      return (value as DeltaTimeExpressionValue).Value;
    }

    internal static int ToInt(IExpressionValue value)
    {
      // ToInteger accepts Real or Integer, and the range check follows it; for example, 3000000000
      // exceeds int.MaxValue (2147483647) and throws instead of wrapping around on the cast.
      decimal result = ToInteger(value);
      if ((result < int.MinValue) || (result > int.MaxValue))
      {
        throw new ArgumentOutOfRangeException("Integer out of range");
      }
      return (int)result;
    }
  }
}
