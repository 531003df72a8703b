/*
 * String constant whose XML value is the string unchanged. Its question text wraps the value in
 * single quotes.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using System;
using System.Text;
using System.Xml;
using blaise = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class StringConstantExpression : SystemTypeConstantExpression<string>, IStringConstantExpression
    {
        #region Construction

        public StringConstantExpression()
        {
        }

        public StringConstantExpression(string value)
            : base(value)
        {
        }

        #endregion Construction

        #region Xml values

        public override PritaNor.Blaise.Meta.Runtime.Types.TypeStructure TypeStructure
        {
            get { return PritaNor.Blaise.Meta.Runtime.Types.TypeStructure.String; }
        }

        internal override string ToValue(string value)
        {
            // The XML text is the value itself, with no escaping or conversion in either
            // direction.
            return value;
        }

        internal override string ToXml(string value)
        {
            return value;
        }

        #endregion Xml values

        #region IQuestionText Members

        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // The value is written as it is between single quotes; for example abc becomes 'abc'.
            builder.Append("'");
            builder.Append(this.Value);
            builder.Append("'");
        }

        #endregion IQuestionText Members

        protected override Expression Create()
        {
            return new StringConstantExpression();
        }

    }
}
