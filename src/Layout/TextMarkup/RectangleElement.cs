/*
 * Describes a rectangle shape whose background and corner radius are kept as raw XML attribute
 * strings and are turned into typed values only on request, through the type converter registered
 * for Brush or CornerRadius. Each getter falls back to a default when its string is empty or fails
 * to convert, and empty strings are left out of the XML.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    public class RectangleElement : ShapeElement
    {
        public RectangleElement()
        {
            Background = null;
            CornerRadius = null;
        }

        public override ElementKind Kind { get { return ElementKind.Rectangle; } }

        /// <summary>
        /// Never returns null. An empty Background, a converter that cannot read strings, a
        /// conversion exception or a null conversion result each give a transparent solid brush.
        /// </summary>
        public Brush GetBackground()
        {
            Brush result = null;

            if (!string.IsNullOrEmpty(Background))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Brush));
                if (converter.CanConvertFrom(typeof(string)))
                {
                    try
                    {
                        result = (Brush)converter.ConvertFromString(Background);
                    }
                    catch
                    {
                        result = null;
                    }
                }
            }

            if (result == null)
            {
                result = new SolidColorBrush(Colors.Transparent);
            }

            return result;
        }

        [XmlAttribute]
        public string Background { get; set; }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize methods like this one, so an empty attribute is not
        /// written.
        /// </summary>
        public bool ShouldSerializeBackground()
        {
            return !string.IsNullOrEmpty(Background);
        }

        /// <summary>
        /// Follows the same fallback pattern as GetBackground, with a zero radius as the default.
        /// </summary>
        public CornerRadius GetCornerRadius()
        {
            if (!string.IsNullOrEmpty(CornerRadius))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(CornerRadius));
                if (converter.CanConvertFrom(typeof(string)))
                {
                    try
                    {
                        return (CornerRadius)converter.ConvertFromString(CornerRadius);
                    }
                    catch
                    {
                        // Conversion failed
                    }
                }
            }

            return new CornerRadius(0);
        }

        [XmlAttribute]
        public string CornerRadius { get; set; }

        public bool ShouldSerializeCornerRadius()
        {
            return !string.IsNullOrEmpty(CornerRadius);
        }
    }
}
