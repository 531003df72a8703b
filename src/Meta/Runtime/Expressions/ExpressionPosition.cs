namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// The position of an expression within an expression
    /// </summary>
    public enum ExpressionPosition
    {
        /// <summary>
        /// The position of the expression is unspecified.
        /// </summary>
        Unspecified,

        /// <summary>
        /// The expression occurs at the left-hand side of this expression.
        /// </summary>
        Left,


        /// <summary>
        /// The expression occurs at the right-hand side of this expression.
        /// </summary>
        Right
    }
}
