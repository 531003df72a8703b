/*
 * Side of an expression, left or right, with zero meaning unspecified.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ExpressionPosition
    {
        Unspecified = 0,
        Left = 1,
        Right = 2
    }
}
