/*
 * Time values stored as text counting milliseconds: a DateTime tick is 100 nanoseconds, so 10000
 * ticks make one millisecond, and every parsed time counts as valid.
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
  public class TimeType : ConvertibleValueType<System.DateTime>, ITimeType
  {
    [DataMember][DisallowInExpression][XmlIgnore]
    public override DataType DataType { get { return DataType.Time; } set { } }

    private const int ticksFactor = 10000;

    public override DateTime TextToValue(string value)
    {
      // Parsed milliseconds become ticks from the minimum DateTime, so "90000" reads as 00:01:30
      // on the first day; a negative or oversized count makes the DateTime constructor throw.
      return new DateTime(ticksFactor*Int64.Parse(value, CultureInfo.InvariantCulture));
    }

    public override string ValueToText(DateTime value)
    {
      // Only the time of day is written, so any date part is dropped and 00:01:30 gives "90000".
      var intermediate = value.TimeOfDay.Ticks / ticksFactor;
      return intermediate.ToString(CultureInfo.InvariantCulture);
    }

    public override bool IsValid(DateTime value)
    {
            return true;
    }
  }
}
