using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// A value greater than, or equal to, zero.
    /// </summary>
    [StyleElement]
    [TypeConverter(typeof(CardinalConverter))]
    public class Cardinal : ICloneable
    {
        /// <summary>
        /// Kept at zero or above; int.MaxValue is used to mean Infinite.
        /// </summary>
        private int _value;


        #region Constructor and Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="Cardinal"/> class.
        /// </summary>
        public Cardinal()
        {
            _value = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cardinal"/> class.
        /// </summary>
        public Cardinal(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cardinal"/> class.
        /// </summary>
        public Cardinal(string value)
        {
            ValueAsString = value;
        }
        #endregion Constructor and Initialization

        [XmlIgnore]
        public int Value
        {
            get { return _value; }
            // Negative input is clamped rather than rejected; for example, -5 is stored as 0.
            set { _value = (value >= 0) ? value : 0; }
        }

        #region Operator overrides

        /// <summary>
        /// Compares values; null equals only null. The object casts keep this operator from calling
        /// itself.
        /// </summary>
        public static bool operator ==(Cardinal cardinal1, Cardinal cardinal2)
        {
            if ((object)cardinal1 != null && (object)cardinal2 != null)
                return cardinal1.Value == cardinal2.Value;
            else
                return (object)cardinal1 == null && (object)cardinal2 == null;
        }

        /// <summary>
        /// A null cardinal never equals any int, not even 0.
        /// </summary>
        public static bool operator ==(Cardinal cardinal, int value)
        {
            return (object)cardinal != null && cardinal.Value == value;
        }

        public static bool operator ==(int value, Cardinal cardinal)
        {
            return (object)cardinal != null && cardinal.Value == value;
        }

        /// <summary>
        /// Compares the current object to an input object for equality.
        /// </summary>
        /// <param name="obj"> the object to compare with </param>
        /// <returns> true if the object is equal to the current one </returns>
        public override bool Equals(object obj)
        {
            // Also accepts a boxed int, so a Cardinal holding 5 is Equals(5).
            if (obj is Cardinal)
                return this == (Cardinal)obj;
            else if (obj is int)
                return this == (int)obj;
            else
                return false;
        }

        public static bool operator !=(Cardinal cardinal1, Cardinal cardinal2)
        {
            if ((object)cardinal1 != null && (object)cardinal2 != null)
                return cardinal1.Value != cardinal2.Value;
            else
                return (object)cardinal1 != null || (object)cardinal2 != null;
        }

        public static bool operator !=(Cardinal cardinal, int value)
        {
            // Null is unequal to every int, mirroring the == overload.
            return (object)cardinal == null || cardinal.Value != value;
        }

        public static bool operator !=(int value, Cardinal cardinal)
        {
            return (object)cardinal == null || cardinal.Value != value;
        }

        #endregion Operator overrides


        #region Parse and ToString overrides

        /// <summary>
        /// Converts the input string to a cardinal value.
        /// </summary>
        /// <param name="value"> the string to convert </param>
        /// <returns> the value of the string or zero </returns>
        public static Cardinal Parse(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var cardinal = value.Trim();
                // The word Infinite, in any case and with surrounding whitespace trimmed, maps to
                // int.MaxValue.
                if (cardinal.Equals("Infinite", StringComparison.OrdinalIgnoreCase))
                    return new Cardinal(int.MaxValue);
                var result=0;
                // Negative numbers parse but end up as 0 through the Value setter. Text that is
                // neither Infinite nor an int throws.
                if (int.TryParse(cardinal.Trim(), out result))
                    return new Cardinal(result);
                throw new Exception("Invalid Cardinal");
            }
            // Null or empty text gives zero instead of throwing.
            return new Cardinal();
        }

        /// <summary>
        /// XML carries the text form, so Infinite is written and read back as the word rather than
        /// as int.MaxValue.
        /// </summary>
        [XmlAttribute(AttributeName = "Value")]
        public string ValueAsString
        {
            get { return ToString(); }
            set
            {
                var cardinal = Parse(value);
                Value = cardinal.Value;
            }
        }

        public bool ShouldSerializeValueAsString()
        {
            // Zero is omitted from XML. A Cardinal created without the attribute is already 0, so
            // the value still round-trips.
            return _value != 0;
        }

        /// <summary>
        /// Converts the cardinal value to a string.
        /// </summary>
        /// <returns> the cardinal value as a string </returns>
        public override string ToString()
        {
            // Any value of int.MaxValue prints as Infinite, including a plain 2147483647.
            if (_value.Equals(int.MaxValue))
                return "Infinite";
            return Value.ToString();
        }
        #endregion

        public static Cardinal Infinite()
	    {
            // Built through the string path, so Value ends up as int.MaxValue.
            return new Cardinal("Infinite");
	    }

        #region ICloneable Members

        public object Clone()
        {
            // Returns a separate instance with the same value, so the clone and the original can
            // change independently.
            return new Cardinal(Value);
        }

        #endregion
    }
}
