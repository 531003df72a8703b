using System;
using System.ComponentModel;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// Converts strings to Color through Color.Parse. Converting back falls to the base
    /// converter, which uses ToString for text.
    /// </summary>
    public class ColorConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            else
                return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return Color.Parse((string)value);
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
