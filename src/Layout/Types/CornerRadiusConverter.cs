using System;
using System.ComponentModel;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Types
{
  /// <summary>
  /// CornerRadiusConverter class.
  /// </summary>
  public class CornerRadiusConverter : TypeConverter
  {
    /// <summary>
    /// CanConvertFrom override
    /// </summary>
    /// <param name="context"></param>
    /// <param name="sourceType"></param>
    /// <returns></returns>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      if (sourceType == typeof(string))
      {
        return true;
      }
      // Other source types are left to the base TypeConverter.
      return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// ConvertFrom override
    /// </summary>
    /// <param name="context"></param>
    /// <param name="culture"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
    {
      if (value is String)
      {
        // The culture is ignored. Invalid text throws from the CornerRadius constructor.
        return new CornerRadius((string)value);
      }
      return base.ConvertFrom(context, culture, value);
    }
  }
}
