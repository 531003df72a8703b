/*
 * A type converter that builds a Row from a string and writes a Row back as a string; the
 * TypeConverter attribute on Row points to it.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Globalization;
    using PritaNor.Blaise.Layout.Controls;

    #endregion

    public class RowConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are handled here. Other source types are passed to the base.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The text goes through the Row string constructor, which gives it to Height to
                // parse.
                return new Row((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value is cast without a check, so it must be a Row. The text is the string
                // form of its Height.
                return ((Row)value).ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
