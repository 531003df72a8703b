/*
 * A count of one or more with a direction, columns or rows, that is written as text such as "3
 * Columns" or "1 Row" and read back by a small state machine in Parse. XML serialization stores
 * only the text form, in the Value attribute, and leaves it out when it equals the default of 1
 * column. The Value setter enforces the lower bound, so every constructor path and Parse reject
 * zero.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    [TypeConverter(typeof(PlaceholderArrangementConverter))]
    public class PlaceholderArrangement : ICloneable
    {
        public PlaceholderArrangement()
        {
            _arrangementType = PlaceholderArrangementType.Columns;
            Value = 1;
        }

        public PlaceholderArrangement(PlaceholderArrangementType arrangementType)
            : this(1, arrangementType)
        {
        }

        public PlaceholderArrangement(int value, PlaceholderArrangementType arrangementType)
        {
            _arrangementType = arrangementType;
            Value = value;
        }

        public PlaceholderArrangement(string value)
        {
            ValueAsString = value;
        }

        [XmlIgnore]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // A count of 0 or a negative count throws, including when it comes from Parse,
                // such as "0 Rows".
                if (value < 1)
                    throw new ArgumentOutOfRangeException("Positive value expected");
                _value = value;
            }
        }

        [XmlIgnore]
        public PlaceholderArrangementType ArrangementType
        {
            get
            {
                return _arrangementType;
            }
            set
            {
                _arrangementType = value;
            }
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
                PlaceholderArrangement helper = Parse(value);
                Value = helper.Value;
                ArrangementType = helper.ArrangementType;
            }
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention. Returning false leaves the attribute out
        /// for the default of 1 column.
        /// </summary>
        public bool ShouldSerializeValueAsString()
        {
            return ShouldSerializeValueAsString(PlaceholderArrangementType.Columns);
        }

        /// <summary>
        /// Lets a caller whose default direction differs ask the same question. The attribute is
        /// needed whenever the direction differs from defaultType or the count is not 1.
        /// </summary>
        public bool ShouldSerializeValueAsString(PlaceholderArrangementType defaultType)
        {
            return ((ArrangementType != defaultType) || (_value != 1));
        }

        /// <summary>
        /// A count of 1 uses the singular form. Other counts append the enum member name, so 4 rows
        /// gives "4 Rows". Every output is a form Parse accepts.
        /// </summary>
        public override string ToString()
        {
            if (Value == 1)
            {
                if (ArrangementType == PlaceholderArrangementType.Columns)
                    return "1 Column";
                else
                    return "1 Row";
            }
            else
                return Value.ToString() + " " + Enum.GetName(typeof(PlaceholderArrangementType), ArrangementType);
        }

        /// <summary>
        /// Null or empty text gives the default 1 Column. Text that is whitespace only is trimmed
        /// to nothing and then fails, because no unit is matched.
        /// </summary>
        public static PlaceholderArrangement Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
                return new PlaceholderArrangement();
            value = value.Trim();

            // [0-9]+[_ ]*(Col|Column|Columns|Columns|Row|Rows)
            int state = 0;
            int currentValue = 0;
            string currentChars = "";
            for (int i = 0 ; i < value.Length ; i++)
            {
                char currentChar = value[i];
                // Digits are accepted only before any space or letter. For example, "12 Rows"
                // builds 1 and then 12, while "Rows 2" throws at the 'R' in state 0.
                if (Char.IsNumber(currentChar))
                {
                    if (state == 0)
                        state = 1;
                    if (state == 1)
                        currentValue = currentValue * 10 + Int32.Parse(currentChar.ToString());
                    else
                        throw new Exception("Invalid Placeholder Arrangement");
                }
                else if (Char.IsWhiteSpace(currentChar))
                {
                    // Whitespace after the number moves to state 2. Whitespace is dropped and
                    // never added to the unit, so "3 Col umns" reads as "Columns".
                    if (state == 1)
                        state = 2;
                    if (state != 2)
                        throw new Exception("Invalid Placeholder Arrangement");
                }
                else
                {
                    // Letters are allowed once the number has started, and all of them are joined
                    // into one unit word.
                    if ((state == 1) || (state == 2))
                        state = 3;
                    if (state == 3)
                    {
                        state = 2;
                        currentChars += currentChar.ToString();
                    }
                    else
                        throw new Exception("Invalid Placeholder Arrangement");
                }
            }
            // The unit is matched ignoring case. A unit left empty, as in "5", matches nothing and
            // throws.
            if ((currentChars.Equals("Col", StringComparison.OrdinalIgnoreCase))
                || (currentChars.Equals("Column", StringComparison.OrdinalIgnoreCase))
                || (currentChars.Equals("Columns", StringComparison.OrdinalIgnoreCase)))
            {
                return new PlaceholderArrangement(currentValue, PlaceholderArrangementType.Columns);
            }
            else if ((currentChars.Equals("Row", StringComparison.OrdinalIgnoreCase)) || (currentChars.Equals("Rows", StringComparison.OrdinalIgnoreCase)))
            {
                return new PlaceholderArrangement(currentValue, PlaceholderArrangementType.Rows);
            }
            else
                throw new Exception("Invalid Placeholder Arrangement");
        }

        /// <summary>
        /// Returns a separate object with the same count and direction.
        /// </summary>
        public object Clone()
        {
            return new PlaceholderArrangement(Value, ArrangementType);
        }

        private PlaceholderArrangementType _arrangementType;
        private int _value;
    }
}
