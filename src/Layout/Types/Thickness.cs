/*
 * Four integer edges (Left, Top, Right, Bottom) whose text form is either one number for all four
 * sides or "left,top,right,bottom". ToString, TryParse, ValueAsString and ThicknessConverter all
 * use that form. Through the TypeConverter attribute, Style.CreateStyleObject builds a Thickness
 * from the text of a style entry.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    [StyleElement]
    [TypeConverter(typeof(ThicknessConverter))]
    public struct Thickness
    {
        #region constructors

        public Thickness(int left, int top, int right, int bottom) : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Thickness(int value) : this()
        {
            this.Left = value;
            this.Top = value;
            this.Right = value;
            this.Bottom = value;
        }

        /// <summary>
        /// this() zero-fills the struct so the property setters may run. Invalid text throws from
        /// Parse, while null or empty text leaves every side at zero.
        /// </summary>
        public Thickness(string value)
            : this()
        {
            ValueAsString = value;
        }

        #endregion

        [XmlIgnore]
        public int Left { get; set; }

        [XmlIgnore]
        public int Top { get; set; }

        [XmlIgnore]
        public int Right { get; set; }

        [XmlIgnore]
        public int Bottom { get; set; }

        public static bool operator ==(Thickness thickness1, Thickness thickness2)
        {
            return (thickness1.Left == thickness2.Left)
                && (thickness1.Top == thickness2.Top)
                && (thickness1.Right == thickness2.Right)
                && (thickness1.Bottom == thickness2.Bottom);
        }

        public static bool operator !=(Thickness thickness1, Thickness thickness2)
        {
            // Each side is compared, and any difference makes the two unequal, which is the exact
            // negation of ==.
            return (thickness1.Left != thickness2.Left)
                || (thickness1.Top != thickness2.Top)
                || (thickness1.Right != thickness2.Right)
                || !(thickness1.Bottom == thickness2.Bottom);
        }

        /// <summary>
        /// A boxed Thickness compares by its four sides; null and other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Thickness) && (this == (Thickness)obj);
        }

        public static Thickness Parse(string value)
        {
            Thickness result;

            if (TryParse(value, out result))
                return result;

            throw new Exception("Invalid Thickness");
        }

        /// <summary>
        /// Accepts one integer for all sides, or four comma-separated integers with the spaces
        /// around each trimmed: "5" gives 5,5,5,5 and "1, 2,3 ,4" gives 1,2,3,4. Two or three
        /// parts, or any part that is not an Int32 in the current culture, return false with a zero
        /// result. Null or empty text counts as success with every side at zero.
        /// </summary>
        public static bool TryParse(string value, out Thickness result)
        {
            if (!String.IsNullOrEmpty(value))
            {
                try
                {
                    string[] thicknesses = value.Split(',');

                    if (thicknesses.Length == 4)
                    {
                        int left;
                        int top;
                        int right;
                        int bottom;
                        if (!Int32.TryParse(thicknesses[0].Trim(), out left)
                            || !Int32.TryParse(thicknesses[1].Trim(), out top)
                            || !Int32.TryParse(thicknesses[2].Trim(), out right)
                            || !Int32.TryParse(thicknesses[3].Trim(), out bottom))
                        {
                            result = new Thickness();
                            return false;
                        }
                        result = new Thickness(left, top, right, bottom);
                        return true;
                    }
                    else if (thicknesses.Length == 1)
                    {
                        int value1;
                        if (!Int32.TryParse(thicknesses[0].Trim(), out value1))
                        {
                            result = new Thickness();
                            return false;
                        }
                        result = new Thickness(value1);
                        return true;
                    }
                }
                catch
                {
                }
            }
            else
            {
                result = new Thickness();
                return true;
            }

            result = new Thickness();
            return false;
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
                // Parsing comes first, so an invalid string throws before any side changes.
                Thickness parsedValue = Parse(value);

                Left = parsedValue.Left;
                Top = parsedValue.Top;
                Right = parsedValue.Right;
                Bottom = parsedValue.Bottom;
            }
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the member name to decide whether to write
        /// ValueAsString. An all-zero thickness is left out, and reading it back then keeps the
        /// zero default.
        /// </summary>
        public bool ShouldSerializeValueAsString()
        {
            return (Left != 0) || (Top != 0) || (Right != 0) || (Bottom != 0);
        }

        public override string ToString()
        {
            // Collapses to one number only when all four sides match: 3,3,3,3 prints "3", while
            // 1,2,1,2 keeps all four because Left differs from Top.
            if ((Left == Right) && (Top == Bottom) && (Left == Top))
                return Left.ToString();

            return String.Format("{0},{1},{2},{3}", Left, Top, Right, Bottom);
        }
    }
}
