/*
 * Describes an ellipse shape whose background paint is kept as a string attribute and converted to
 * a Brush on request. Background starts as null, so by default the attribute is not serialized and
 * GetBackground returns a transparent brush.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// An element drawing an ellipse
    /// </summary>
    public class EllipseElement : ShapeElement
    {
        #region Constructor

        public EllipseElement()
        {
            this.Background = null;
        }

        #endregion Constructor

        #region Kind

        public override ElementKind Kind
        {
            get { return ElementKind.Ellipse; }
        }

        #endregion Kind

        #region Background

        /// <summary>
        /// The background paint for the shape
        /// </summary>
        /// <remarks>A supported value is a color in the form #rrggbb</remarks>
        public Brush GetBackground()
        {
            Brush result = null;

            // Conversion is tried only for a non-empty string, through the TypeConverter
            // registered for Brush. If no converter reads strings, or conversion throws, result
            // stays null.
            if (!string.IsNullOrEmpty(Background))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Brush));
                if (converter.CanConvertFrom(typeof(String)))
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

            // Every failure path ends here, so the method never returns null. For example, a null
            // Background, or a string the converter rejects, gives a new transparent solid brush.
            if (result == null)
            {
                result = new SolidColorBrush(Colors.Transparent);
            }

            return result;
        }

        [XmlAttribute]
        public string Background { get; set; }

        public bool ShouldSerializeBackground()
        {
            return !string.IsNullOrEmpty(Background);
        }

        #endregion Background
    }
}
