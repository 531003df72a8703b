/*
 * Emits operand, " & ", operand for a bitwise and, using the shared arithmetic token layout.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public class BitwiseAndExpression : ArithmeticExpression
    {
        public BitwiseAndExpression(IToken expressionA, IToken expressionB) : base(expressionA, expressionB, "&")
        {
        }

        public BitwiseAndExpression(Identifier identifier, IToken expressionB) : this((IToken)identifier, expressionB)
        {
        }
    }
}
