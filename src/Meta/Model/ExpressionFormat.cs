/*
 * Output formats for an expression, from standard to parenthesized source code.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ExpressionFormat
    {
        Standard = 0,
        SourceCode = 1,
        SourceCodeParenthesized = 2
    }
}
