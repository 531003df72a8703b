/*
 * Integer-typed array constant: the values pass unchanged to NumberArrayConstantExpression.
 */
using Types = PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class IntegerArrayConstantExpression : NumberArrayConstantExpression
    {
        public IntegerArrayConstantExpression()
        {
            // nothing yet
        }

        public IntegerArrayConstantExpression(decimal[] value) : base(value)
        {
            // nothing yet
        }

        /// <summary>
        /// The element kind is fixed to Integer whatever decimals are stored; this class itself
        /// rounds nothing.
        /// </summary>
        public override Types.TypeStructure ElementStructure
        {
            get { return Types.TypeStructure.Integer; }
        }

        protected override Expression Create()
        {
            return new IntegerArrayConstantExpression();
        }
    }
}
