/*
 * Lets TypeDescriptor build a Thickness from a string, through the string constructor, or from an
 * int applied to all four sides. This is the converter that Style.CreateStyleObject reaches
 * through the attribute on Thickness.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Types
{
    public class ThicknessConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if ((sourceType == typeof(string)) || (sourceType == typeof(int)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Invalid text throws from Thickness.Parse instead of returning null.
            if (value is string)
                return new Thickness((string)value);

            if (value is int)
                return new Thickness((int)value);

            return base.ConvertFrom(context, culture, value);
        }
    }
}
