/*
 * Converts dates to and from eight-digit text made of four year digits, two month digits and two
 * day digits, using the invariant culture; every date that parses counts as valid.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Globalization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class DateType : ConvertibleValueType<DateTime>, IDateType
  {
    
    [DataMember][XmlIgnore][DisallowInExpression]
    public override DataType DataType { get { return DataType.Date; } set { } }


    public override DateTime TextToValue(string value)
    {
      // Any other length, including null, throws ArgumentException; an impossible month or day
      // makes the DateTime constructor throw ArgumentOutOfRangeException, which is also an
      // ArgumentException, so the inherited string IsValid returns false for both.
      if (value != null && value.Length == 8)
      {
        int year = Int32.Parse(value.Substring(0, 4), CultureInfo.InvariantCulture); 
        int month = Int32.Parse(value.Substring(4, 2), CultureInfo.InvariantCulture);
        int day = Int32.Parse(value.Substring(6, 2), CultureInfo.InvariantCulture);
        return new DateTime(year, month, day);
      }
      throw new ArgumentException("Invalid date value");
    }

    public override string ValueToText(DateTime value)
    {
      // Zero-padding keeps the output at exactly eight digits, since DateTime years run from 1 to
      // 9999.
      return String.Format(CultureInfo.InvariantCulture, "{0:D4}{1:D2}{2:D2}", value.Year, value.Month, value.Day);
    }

    public override bool IsValid(DateTime value)
    {
            return true;
    }
  }
}
