/*
 * Position of an expression within text, fill or a text child; zero means unspecified.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum ExpressionContext
    {
        Unspecified = 0,
        InsideText = 1,
        InsideFill = 2,
        TextChild = 3
    }
}
