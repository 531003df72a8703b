/*
 * Type converter that builds a Point from a string, and hands every other source type to the base
 * class.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Types
{
    public class PointConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            else
                return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The culture argument is not used: parsing goes through the Point(string) constructor,
        /// which always reads '.' as the decimal point and throws on malformed text.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return new Point((string)value);
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
