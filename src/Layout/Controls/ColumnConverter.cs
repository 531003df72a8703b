/*
 * Converts between Column and its string width for TypeDescriptor users. A string becomes a new
 * Column parsed through the Column string constructor, and a Column becomes its ToString text,
 * which is the width. Other types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace PritaNor.Blaise.Layout.Controls
{

    public class ColumnConverter : TypeConverter
    {

        #region Converter methods. Column <--> string

        // A string can be converted to a column.
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }


        // A string can be converted to a column.
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return new Column((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        // A column can be converted to a string.
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value is cast directly, so it must be a Column when converting to string.
                return ((Column)value).ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

}
