/*
 * Decimal constant marked as Real. Its question text uses invariant culture, unlike the base
 * number constant, and Create gives an empty instance for the XML reader to fill.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System.Globalization;
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class RealConstantExpression : NumberConstantExpression, IRealConstantExpression
    {
        #region IConstantExpression Members

        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Real; }
        }

        #endregion

        #region Xml

        /// <summary>
        /// private constructor for serialization
        /// </summary>
        internal RealConstantExpression()
        {
        }

        internal RealConstantExpression(decimal value)
            : base(value)
        {
        }

        protected override Expression Create()
        {
            return new RealConstantExpression();
        }

        #endregion Xml

        #region IQuestionText Members

        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Invariant culture keeps the decimal point fixed, so 1.5 prints "1.5" in any current
            // culture and matches the XML value.
            builder.Append(this.Value.ToString(CultureInfo.InvariantCulture));
        }

        #endregion IQuestionText Members
    }
}
