/*
 * Emits operand, " | ", operand for a bitwise or, using the shared arithmetic token layout.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public class BitwiseOrExpression : ArithmeticExpression
    {
        public BitwiseOrExpression(IToken expressionA, IToken expressionB) : base(expressionA, expressionB, "|")
        {
        }

        public BitwiseOrExpression(Identifier identifier, IToken expressionB) : this((IToken)identifier, expressionB)
        {
        }
    }
}
