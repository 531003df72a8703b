using System;
using System.ComponentModel;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// Converts strings to Brush through Brush.TryParse. Converting back falls to the base
    /// converter, which uses ToString for text.
    /// </summary>
    public class BrushConverter : TypeConverter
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
                Brush result;
                // Text that is no brush gives null, as Brush.TryParse leaves it.
                Brush.TryParse((string)value, out result);
                return result;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
