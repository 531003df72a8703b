/*
 * A brush that paints one Color, black by default, and converts to and from the text that
 * Color.TryParse reads and Color.ToString writes. That text is the XML Value attribute, while
 * SolidColor itself is kept out of XML. Parse, TryParseEx and the string constructor all go
 * through that same parsing path.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
    public class SolidColorBrush : Brush
    {
        private Color _solidColor;

        public SolidColorBrush()
        {
            _solidColor = Colors.Black;
        }

        /// <summary>
        /// Invalid text makes this constructor throw, through Parse.
        /// </summary>
        public SolidColorBrush(string value)
        {
            ValueAsString = value;
        }

        public SolidColorBrush(Color solidColor)
        {
            _solidColor = solidColor;
        }

        [XmlIgnore]
        public override BrushType BrushType
        {
            get { return BrushType.SolidColor; }
        }

        [XmlIgnore]
        public Color SolidColor
        {
            get { return _solidColor; }
            set { _solidColor = value; }
        }

        /// <summary>
        /// Typed as Brush, so callers need a cast to read SolidColor.
        /// </summary>
        public static Brush TransparentBrush = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Two nulls are equal and one null is not; otherwise the colors decide. ReferenceEquals is
        /// used so the null checks do not call back into this operator.
        /// </summary>
        public static bool operator ==(SolidColorBrush brush1, SolidColorBrush brush2)
        {
            if (!ReferenceEquals(brush1, null) && !ReferenceEquals(brush2, null))
                return brush1.SolidColor == brush2.SolidColor;

            return ReferenceEquals(brush1, null) && ReferenceEquals(brush2, null);
        }

        public static bool operator !=(SolidColorBrush brush1, SolidColorBrush brush2)
        {
            if (!ReferenceEquals(brush1, null) && !ReferenceEquals(brush2, null))
                return brush1.SolidColor != brush2.SolidColor;

            return !(ReferenceEquals(brush1, null) && ReferenceEquals(brush2, null));
        }

        /// <summary>
        /// Null or any other type, including other Brush kinds, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is SolidColorBrush) && (this == (SolidColorBrush)obj);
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
                SolidColorBrush parsedValue = Parse(value);

                SolidColor = parsedValue.SolidColor;
            }
        }

        public static SolidColorBrush Parse(string value)
        {
            SolidColorBrush result;

            if (TryParseEx(value, out result))
                return result;

            throw new Exception("Invalid solid color brush" );
        }

        /// <summary>
        /// result is never null. On failure it is a black brush and false is returned, which Parse
        /// turns into an exception.
        /// </summary>
        public static bool TryParseEx(string value, out SolidColorBrush result)
        {
            result = new SolidColorBrush();
            Color resultColor;
            if (Color.TryParse(value, out resultColor))
            {
                result.SolidColor = resultColor;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string ToString()
        {
            return SolidColor.ToString();
        }

        /// <summary>
        /// Passes the flag straight to Color.ToString; Style.GetValueString uses this with false.
        /// </summary>
        public string ToString(bool useFriendlyName)
        {
            return SolidColor.ToString(useFriendlyName);
        }

        /// <summary>
        /// Copies only the color, the one piece of state this class keeps.
        /// </summary>
        public override object Clone()
        {
            return new SolidColorBrush() {  SolidColor = this.SolidColor };
        }
    }
}
