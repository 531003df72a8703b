/*
 * A TypeConverter that wraps plain values in data value objects. Date becomes DateValue, Time
 * becomes TimeValue, int becomes IntegerValue, decimal becomes RealValue and int[] becomes
 * SetValue. Any other source goes to the base TypeConverter.
 */
namespace PritaNor.Blaise.Data.DataValues
{
  using System;
  using System.ComponentModel;

  public class DataValueConverter : TypeConverter {

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {

      if (sourceType == typeof(Date) || sourceType == typeof(Time) || sourceType == typeof(int) || sourceType == typeof(decimal) || sourceType == typeof(int[]))
        return true;
      return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
      if (value is Date) {
        Date date = value as Date;
        // Only the year, month and day are used.
        return new DateValue(new DateTime(date.Year, date.Month, date.Day));
      }
      else if (value is Time) {
        Time time = value as Time;
        // The time is placed on the first day of year 1.
        return new TimeValue(new DateTime(1, 1, 1, time.Hour, time.Minute, time.Second));
      }
      else if (value is int) {
        // int becomes an Integer value while decimal becomes a Real value, so 5 and 5m give
        // different types.
        return new IntegerValue(System.Convert.ToDecimal((int)value));
      }
      else if (value is decimal) {
        return new RealValue((decimal)value);
      }
      else if (value is int[]) {
        return new SetValue((int[])value);
      }
      return base.ConvertFrom(context, culture, value);
    }
  }


}
