/*
 * Lets TypeDescriptor-based callers turn action text such as "{Action NextPage()}" into an
 * ActionCollection, which the string constructor parses. Any other source type falls through to
 * the base converter.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class ActionCollectionConverter : TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                return new ActionCollection((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
