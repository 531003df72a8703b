using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface to retrieve a condition as an expression.
    /// </summary>
    public interface IHasGetConditionAsExpression
    {
        /// <summary>
        /// Returns the condition as an expression.
        /// </summary>
        /// <remarks>
        /// Converting from a string to an expression may trigger an <see cref="ExpressionParseException"/>.
        /// </remarks>
        /// <returns>The condition as an expression.</returns>
        IExpression GetConditionAsExpression();
    }
}
