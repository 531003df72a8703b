/*
 * Array constant of decimals whose XML form is the values joined by ';' in culture-invariant XML
 * number format. Concrete subclasses supply the element structure and the factory used when
 * reading XML.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public abstract class NumberArrayConstantExpression : ArrayConstantExpression<decimal>, INumberArrayConstantExpression
    {
        /// <summary>
        /// Private constructor for serialization
        /// </summary>
        protected NumberArrayConstantExpression()
        {
        }

        protected NumberArrayConstantExpression(decimal[] value)
            : base(value)
        {
        }

        /// <summary>
        /// Splits the text on ';' and parses each piece with XmlConvert. For example "1.5;2;-3"
        /// becomes {1.5, 2, -3}. Null or empty text gives an empty array. An empty piece, as in
        /// "1;;2", makes XmlConvert.ToDecimal throw FormatException.
        /// </summary>
        internal override decimal[] ToValue(string value)
        {
            List<decimal> result = new List<decimal>();
            if (string.IsNullOrEmpty(value) == false)
            {
                foreach (string text in value.Split(';'))
                {
                    result.Add(XmlConvert.ToDecimal(text));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Inverse of ToValue. It puts a separator only before items after the first, so {1.5, 2}
        /// becomes "1.5;2" and an empty array becomes an empty string.
        /// </summary>
        internal override string ToXml(decimal[] value)
        {
            StringBuilder builder = new StringBuilder();
            for (int counter = value.GetLowerBound(0); counter <= value.GetUpperBound(0); counter++)
            {
                if (counter > value.GetLowerBound(0))
                {
                    builder.Append(';');
                }
                builder.Append(XmlConvert.ToString(value[counter]));
            }
            return builder.ToString();
        }
    }
}
