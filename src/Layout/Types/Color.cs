using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// Thrown by Parse, and so by the string constructor and the ValueAsString setter, when text is
    /// neither hex nor a known colour name.
    /// </summary>
    public class ColorException : Exception
    {
        public ColorException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Represents an RGBA color composed of 32 bits.
    /// The first 8 bits define the Alpha, then Red, Green and Blue.
    /// Each byte can take on values from 0-255.
    /// </summary>
    [StyleElement]
    [TypeConverter(typeof (ColorConverter))]
    public struct Color
    {
        #region Constructor and Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> struct.
        /// </summary>
        public Color(string value)
            : this()
        {
            // Goes through the same setter as XML, so it accepts exactly what Parse accepts and
            // throws ColorException on anything else.
            ValueAsString = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> struct.
        /// </summary>
        public Color(byte a, byte r, byte g, byte b)
            : this()
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }
        #endregion Constructor and Initialization

        [XmlIgnore]
        public byte A { get; set; }

        [XmlIgnore]
        public byte R { get; set; }

        [XmlIgnore]
        public byte G { get; set; }

        [XmlIgnore]
        public byte B { get; set; }

        #region Operator overrides

        /// <summary>
        /// Compares two colors for equality.
        /// </summary>
        /// <param name="color1"> the first color </param>
        /// <param name="color2"> the second color </param>
        /// <returns> true if the colors are equal </returns>
        public static bool operator ==(Color color1, Color color2)
        {
            // Alpha counts as well: #FFFF0000 and #80FF0000 are different colours.
            return color1.A == color2.A
                   && color1.R == color2.R
                   && color1.G == color2.G
                   && color1.B == color2.B;
        }

        /// <summary>
        /// Compares two colors for inequality.
        /// </summary>
        /// <param name="color1"> the first color </param>
        /// <param name="color2"> the second color </param>
        /// <returns> true if the colors are not equal </returns>
        public static bool operator !=(Color color1, Color color2)
        {
            return color1.A != color2.A
                   || color1.R != color2.R
                   || color1.G != color2.G
                   || color1.B != color2.B;
        }

        /// <summary>
        /// Compares the current object to an input object for equality.
        /// </summary>
        /// <param name="obj"> the object to compare with </param>
        /// <returns> true if the object is equal to the current one </returns>
        public override bool Equals(object obj)
        {
            // Only a boxed Color can be equal; null and other types give false.
            return obj is Color && (this == (Color) obj);
        }

        #endregion

        #region Parse

        /// <summary>
        /// Converts the input string to a color.
        /// </summary>
        /// <param name="value"> the string to convert </param>
        /// <returns> the parsed color </returns>
        public static Color Parse(string value)
        {
            Color result;
            if (TryParse(value, out result))
                return result;

            throw new ColorException("Invalid Color");
        }

        private static bool IsHex(char c)
        {
            // ASCII hex digits only. Checking them before Convert.ToByte makes malformed hex
            // return false instead of throwing.
            return (c >= '0' && c <= '9') ||
                   (c >= 'a' && c <= 'f') ||
                   (c >= 'A' && c <= 'F');
        }

        /// <summary>
        /// Attempts to parse the input string to a color structure.
        /// </summary>
        /// <param name="value"> the string to parse </param>
        /// <param name="result"> outputs the reference to a color </param>
        /// <returns> true if the value was parsed successfully </returns>
        public static bool TryParse(string value, out Color result)
        {
            result = new Color();

            if (!string.IsNullOrEmpty(value))
            {
                // Only #RRGGBB (7 characters) and #AARRGGBB (9 characters) take this path. Other
                // text starting with # goes to the name lookup, finds no property and fails.
                if ((value[0] == '#') && ((value.Length == 7) || (value.Length == 9)))
                {
                    int n;
                    if (value.Length == 7)
                    {
                        // In the six-digit form alpha is fixed at 255; for example, #FF8000 gives
                        // A 255, R 255, G 128, B 0.
                        for (n = 1; n < 7; ++n)
                        {
                            if (!IsHex(value[n]))
                                return false;
                        }
                        // add color component values directly
                        result.A = 255;
                        result.R = Convert.ToByte(value.Substring(1, 2), 16);
                        result.G = Convert.ToByte(value.Substring(3, 2), 16);
                        result.B = Convert.ToByte(value.Substring(5, 2), 16);
                    }
                    else
                    {
                        // In the eight-digit form alpha comes first; for example, #80FF0000 is red
                        // with A 128.
                        for (n = 1; n < 9; ++n)
                        {
                            if (!IsHex(value[n]))
                                return false;
                        }
                        // add color component values directly
                        result.A = Convert.ToByte(value.Substring(1, 2), 16);
                        result.R = Convert.ToByte(value.Substring(3, 2), 16);
                        result.G = Convert.ToByte(value.Substring(5, 2), 16);
                        result.B = Convert.ToByte(value.Substring(7, 2), 16);
                    }
                    return true;
                }

                // assume it's a color literal
                var type = typeof (Colors);
                // Names are matched case-insensitively against the public static properties of
                // Colors, so red and Red resolve to the same colour.
                PropertyInfo info =
                    type.GetProperty(value,
                                     BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (info != null)
                {
                    result =
                        (Color)
                        type.InvokeMember(value,
                                          BindingFlags.GetProperty | BindingFlags.Static | BindingFlags.Public |
                                          BindingFlags.IgnoreCase, null, null, null);
                    return true;
                }
                return false;
            }
            // Null or empty text counts as success and yields Black, resolved through the name
            // lookup above. An empty XML attribute therefore reads as black.
            result = new Color("Black");
            return true;
        }

        #endregion Parse

        #region ToString methods

        /// <summary>
        /// Represents an Argb color as a string.
        /// </summary>
        [XmlAttribute(AttributeName = "Value")]
        public string ValueAsString
        {
            get { return ToString(); }
            set
            {
                // Parsing finishes before any channel is assigned, so invalid text throws and
                // leaves this colour unchanged.
                var color = Parse(value);
                A = color.A;
                R = color.R;
                G = color.G;
                B = color.B;
            }
        }

        public bool ShouldSerializeValueAsString()
        {
            // Only all-zero channels, which equal default(Color), are omitted. The bytes are
            // summed as ints, so the total cannot overflow.
            return (A + R + G + B) > 0;
        }

        /// <summary>
        /// Converts the color value to a string.
        /// </summary>
        /// <returns> the name of the color or Hex </returns>
        public override string ToString()
        {
            return Colors.FriendlyColorName(this);
        }

        /// <summary>
        /// Converts the color value to a string.
        /// </summary>
        /// <param name="useFriendlyName"> should a friendly name be returned </param>
        /// <returns> the name of the color or Hex </returns>
        public string ToString(bool useFriendlyName)
        {
            // The hex form always includes alpha as #AARRGGBB; for example, opaque red gives
            // #FFFF0000, which TryParse reads back unchanged.
            if (!useFriendlyName)
                return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);

            return ToString();
        }

        #endregion
    }
}
