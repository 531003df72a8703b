/*
 * Date wraps a DateTime and exposes only its year, month and day. It converts from strings and
 * DateTime values, and back to DateTime, through DateConverter, which the attribute registers. The
 * parameterless constructor takes the current local time. ToString writes dd-MM-yyyy, which
 * Convert.UntypedValueToDate reads back through its dash branch.
 */
namespace PritaNor.Blaise.Data.DataValues {
  using System;
  using System.ComponentModel;

  [TypeConverterAttribute(typeof(DateConverter))]
  public class Date : ICloneable {
    #region Constructors (2)

    public Date()
      : this(DateTime.Now) {
    }

    public Date(DateTime dt) {
      _dt = dt;
    }

    #endregion Constructors

    #region Fields (1)

    private DateTime _dt;

    #endregion Fields

    #region Properties (3)

    public int Year {
      get { return _dt.Year; }
    }

    public int Month {
      get { return _dt.Month; }
    }

    public int Day {
      get { return _dt.Day; }
    }

    #endregion Properties

    #region Methods (2)

    public override string ToString() {
      // Day and month are written with two digits; the parser's d and M formats still accept them.
      return _dt.ToString("dd-MM-yyyy");
    }

    /// <summary>
    /// The copy keeps the whole DateTime, time of day included.
    /// </summary>
    public object Clone() {
      return new Date(_dt);
    }

    #endregion Methods
  }

  public class DateConverter : TypeConverter {

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { ;
      if (sourceType == typeof(string) || sourceType == typeof(DateTime))
        return true;
      return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
      if (value is string) {
        string s = (string)value;
        // Null or empty text gives null rather than a Date.
        if (string.IsNullOrEmpty(s)) return null;
        // Accepts the dash form or eight digits; other text throws FormatException.
        return new Date(Convert.UntypedValueToDate(s));
      }
      else if (value is DateTime)
        return new Date((DateTime)value);
      return base.ConvertFrom(context, culture, value);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
      if (destinationType == typeof(DateTime))
        return true;
      return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
      var date = value as Date;
      if (date != null && destinationType == typeof(DateTime))
        return new DateTime(date.Year, date.Month, date.Day);
      else
        return base.ConvertTo(context, culture, value, destinationType);
    }
  }



}
