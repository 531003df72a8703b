/*
 * Decimal constant whose XML value uses culture-invariant XmlConvert formatting. Its question text
 * comes from appending the decimal directly.
 */
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public abstract class NumberConstantExpression : SystemTypeConstantExpression<decimal>
    {
        /// <summary>
        /// Private constructor for serialization
        /// </summary>
        protected NumberConstantExpression()
        {
        }

        protected NumberConstantExpression(decimal value)
            : base(value)
        {
        }

        internal override decimal ToValue(string value)
        {
            return XmlConvert.ToDecimal(value);
        }

        internal override string ToXml(decimal value)
        {
            return XmlConvert.ToString(value);
        }

        #region IQuestionText Members

        /// <summary>
        /// StringBuilder.Append(decimal) formats with the current culture, so 1.5 can show as "1,5"
        /// here. ToXml always gives "1.5".
        /// </summary>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            builder.Append(this.Value);
        }

        #endregion IQuestionText Members
    }
}
