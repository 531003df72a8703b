namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of expressions
    /// </summary>
    public interface IExpressionCollection : IEnumerable<IExpression>
    {
        /// <summary>
        /// Returns the number of checks in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns check at the specified index
        /// </summary>
        /// <param name="index">Index of a check in the collection</param>
        IExpression this[int index] { get; }
    }
}
