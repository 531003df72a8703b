/*
 * Emits operand, " / ", operand for division, using the shared arithmetic token layout.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public class DivideExpression : ArithmeticExpression
    {
        public DivideExpression(IToken expressionA, IToken expressionB) : base(expressionA, expressionB, "/")
        {
        }

        public DivideExpression(Identifier identifier, IToken expressionB) : this((IToken)identifier, expressionB)
        {
        }
    }
}
