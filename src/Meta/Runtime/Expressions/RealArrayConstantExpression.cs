/*
 * Decimal array constant whose elements are marked as Real. Parsing and the ';'-separated XML form
 * come from NumberArrayConstantExpression, and Create gives an empty instance for the XML reader
 * to fill.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class RealArrayConstantExpression : NumberArrayConstantExpression
    {
        public RealArrayConstantExpression()
        {
        }

        public RealArrayConstantExpression(decimal[] value)
            : base(value)
        {
        }

        #region IExpression Members

        public override TypeStructure ElementStructure
        {
            get { return TypeStructure.Real; }
        }
        #endregion

        #region Xml

        protected override Expression Create()
        {
            return new RealArrayConstantExpression();
        }
        #endregion Xml
    }
}
