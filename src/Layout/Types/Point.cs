/*
 * A two-dimensional coordinate held as two doubles, with an "x,y" text form that always uses '.'
 * for decimals. Parse, TryParse, ToString and the ValueAsString attribute are the conversion
 * points. XML serialization stores only the Value attribute and leaves it out at (0,0), which
 * empty text parses back to.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    [TypeConverter(typeof(PointConverter))]
    public struct Point
    {
        /// <summary>
        /// Chaining to this() zero-initializes the struct so the property setter may run. Malformed
        /// text throws from Parse.
        /// </summary>
        public Point(string value) : this()
        {
            ValueAsString = value;
        }

        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        [XmlIgnore]
        public double X
        {
            get;
            set;
        }

        [XmlIgnore]
        public double Y
        {
            get;
            set;
        }

        /// <summary>
        /// Compares coordinates exactly, so values that differ only by rounding are unequal, and a
        /// NaN coordinate never compares equal.
        /// </summary>
        public static bool operator ==(Point point1, Point point2)
        {
            return (point1.X == point2.X) && (point1.Y == point2.Y);
        }

        public static bool operator !=(Point point1, Point point2)
        {
            return (point1.X != point2.X) || (point1.Y != point2.Y);
        }

        public override bool Equals(object obj)
        {
            return (obj is Point) && (this == (Point)obj);
        }

        /// <summary>
        /// Point is a value type, so this gives the same result as a plain copy.
        /// </summary>
        public Point Clone()
        {
            return new Point(this.X, this.Y);
        }

        public static Point Parse(string value)
        {
            Point point;
            if (Point.TryParse(value, out point))
                return point;
            else
                throw new System.Exception("Invalid Point");
        }

        /// <summary>
        /// Null or empty text gives (0,0) and returns true. Only a '.' decimal separator is read,
        /// whatever the culture. Signs and exponents are accepted.
        /// </summary>
        public static bool TryParse(string value, out Point result)
        {
            result = new Point();
            if (!string.IsNullOrEmpty(value))
            {
                System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
                numberFormatInfo.NumberDecimalSeparator = ".";
                // Exactly two comma-separated parts are required, so "1,2,3" and "1" both fail.
                // NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an
                // exponent, but no group separators.
                string[] parts = value.Split(',');
                if (parts.Length == 2)
                {
                    double x, y;
                    if (double.TryParse(parts[0].Trim(), System.Globalization.NumberStyles.Float, numberFormatInfo, out x)
                        && double.TryParse(parts[1].Trim(), System.Globalization.NumberStyles.Float, numberFormatInfo, out y))
                    {
                        result.X = x;
                        result.Y = y;
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return true;
        }

        [XmlAttribute(AttributeName = "Value")]
        public string ValueAsString
        {
            get
            {
                return ToString();
            }
            set
            {
                Point helper = Parse(value);
                X = helper.X;
                Y = helper.Y;
            }
        }

        /// <summary>
        /// Omits the attribute only at the origin, which is also what empty text parses to.
        /// </summary>
        public bool ShouldSerializeValueAsString()
        {
            return (X != 0.0) || (Y != 0.0);
        }

        /// <summary>
        /// For example, Point(0.5, 2) gives "0.5,2". The fixed separator keeps the output readable
        /// by TryParse under any culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." }, "{0},{1}", X, Y);
        }
    }
}
