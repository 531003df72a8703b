using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// Base class specifying a brush.
    /// </summary>
    [StyleElement]
    [TypeConverter(typeof (BrushConverter))]
    public abstract class Brush : ICloneable
    {
        [XmlIgnore]
        public abstract BrushType BrushType { get; }

        public abstract object Clone();

        /// <summary>
        /// Compares two brush objects for equality.
        /// </summary>
        /// <param name="brush1"> the first brush </param>
        /// <param name="brush2"> the second brush </param>
        /// <returns> true if the brushes are equal </returns>
        public static bool operator ==(Brush brush1, Brush brush2)
        {
            // Equality goes to the kind's own Equals, so colours, gradients and images are
            // compared too; each brush class overrides Equals. The object casts keep this operator
            // from calling itself.
            if ((object) brush1 != null && (object) brush2 != null)
                return brush1.Equals(brush2);
            else
                return (object) brush1 == null && (object) brush2 == null;
        }

        /// <summary>
        /// Compares two brush objects for inequality.
        /// </summary>
        /// <param name="brush1"> the first brush </param>
        /// <param name="brush2"> the second brush </param>
        /// <returns> true if the brushes are not equal </returns>
        public static bool operator !=(Brush brush1, Brush brush2)
        {
            // Kept as the exact negation of ==: null is unequal to any non-null brush.
            if ((object) brush1 != null && (object) brush2 != null)
                return !brush1.Equals(brush2);
            else
                return (object) brush1 != null || (object) brush2 != null;
        }

        /// <summary>
        /// Compares the current object to an input object for equality.
        /// </summary>
        /// <param name="obj"> the object to compare with </param>
        /// <returns> true if the object is equal to the current one </returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a Brush, including null, is never equal.
            return obj is Brush && (this == (Brush) obj);
        }

        /// <summary>
        /// Attempts to parse the input string to a brush.
        /// </summary>
        /// <param name="value"> the string representation of a brush </param>
        /// <param name="result"> outputs the reference to a brush </param>
        /// <returns> true if the string was parsed successfully </returns>
        public static bool TryParse(string value, out Brush result)
        {
            var parsed = false;
            result = null;

            // Null or empty text fails and leaves the result null.
            if (!string.IsNullOrEmpty(value))
            {
                // The braced prefixes are tried first, and any other text falls through to solid
                // colour parsing. That makes solid colour the fallback, and its parser alone
                // decides success for such text.
                if (value.StartsWith("{LinearGradient ") && value.EndsWith("}"))
                {
                    LinearGradientBrush linearGradientBrush;
                    parsed = LinearGradientBrush.TryParseEx(value, out linearGradientBrush);
                    result = linearGradientBrush;
                }
                else if (value.StartsWith("{Image ") && value.EndsWith("}"))
                {
                    ImageBrush imageBrush;
                    parsed = ImageBrush.TryParseEx(value, out imageBrush);
                    result = imageBrush;
                }
                else
                {
                    SolidColorBrush solidColorBrush;
                    parsed = SolidColorBrush.TryParseEx(value, out solidColorBrush);
                    result = solidColorBrush;
                }
            }

            return parsed;
        }
    }
}
