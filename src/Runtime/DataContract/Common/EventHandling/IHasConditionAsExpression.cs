using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents the interface to support providing a condition.
    /// </summary>
    public interface IHasConditionAsExpression : IHasGetConditionAsExpression
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        Expression2 ConditionAsExpression { get; set; }
    }
}
