/*
 * Holds comma-separated lists of ErrorCode and ErrorKind values that can be stored as one string
 * attribute and read back. SetValue replaces the contents by splitting the string on commas and
 * keeping each token that Enum.TryParse accepts, so unknown tokens are dropped without error and
 * duplicates are kept. ToString joins the values with commas again, and Clone builds a new list
 * from that string. Each list has a TypeConverter that turns strings into a list and leaves other
 * source types to the base converter.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation;
using System.Xml.Serialization;
using System.ComponentModel;
using PritaNor.Blaise.Constants;
using System.Globalization;
using System.Resources;

namespace PritaNor.Blaise.Layout.Controls
{
    [TypeConverter(typeof(ErrorCodeListConverter))]
    public class ErrorCodeList
        : List<ErrorCode>, ICloneable
    {
        public ErrorCodeList()
        {
        }

        public ErrorCodeList(string value)
        {
            SetValue(value);
        }

        public void SetValue(string value)
        {
            // Clears first, so null or empty input yields an empty list; "A,Bogus,A", with A a
            // valid name, yields A, A.
            this.Clear();

            if (!String.IsNullOrEmpty(value))
            {
                var tokens = value.Split(',');

                foreach (string token in tokens)
                {
                    ErrorCode object_token;

                    if (Enum.TryParse<ErrorCode>(token, out object_token))
                    {
                        this.Add(object_token);
                    }
                }
            }
        }

        #region ToString()

        public override string ToString()
        {
            // Produces the same comma-joined form SetValue reads, so a parsed list round-trips
            // unchanged.
            return String.Join<ErrorCode>(",", this);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Copies through the string form, giving a separate list with the same values.
            return new ErrorCodeList(this.ToString());
        }

        #endregion
    }

    public class ErrorCodeListConverter
        : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string sources are handled here; every other type goes to the base
            // TypeConverter.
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
                return new ErrorCodeList((string)value);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    [TypeConverter(typeof(ErrorKindFilterConverter))]
    public class ErrorKindFilter
        : List<ErrorKind>, ICloneable
    {
        public ErrorKindFilter()
        {
        }

        public ErrorKindFilter(string value)
        {
            SetValue(value);
        }

        public void SetValue(string value)
        {
            // Same parsing as ErrorCodeList.SetValue, applied to ErrorKind names.
            this.Clear();

            if (!String.IsNullOrEmpty(value))
            {
                var tokens = value.Split(',');

                foreach (string token in tokens)
                {
                    ErrorKind object_token;

                    if (Enum.TryParse<ErrorKind>(token, out object_token))
                    {
                        this.Add(object_token);
                    }
                }
            }
        }

        #region ToString()

        public override string ToString()
        {
            return String.Join<ErrorKind>(",", this);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new ErrorKindFilter(this.ToString());
        }

        #endregion
    }

    public class ErrorKindFilterConverter
        : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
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
                return new ErrorKindFilter((string)value);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
