namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Base definition of an expression
    /// </summary>
    public interface IExpression : IMetaEntityScopeItem
    {
        /// <summary>
        /// Returns the structure of this expression.
        /// </summary>
        ExpressionStructure ExpressionStructure { get; }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        IBaseTypeName TypeName { get; }

        /// <summary>
        /// Indicates if the expression was generated.
        /// </summary>
        bool IsGenerated { get; }

        /// <summary>
        /// Indicates if the expression is in the context of key definitions.
        /// </summary>
        bool IsKeySpecification { get;}

        /// <summary>
        /// Returns an unambiguous string representation of the expression.
        /// </summary>
        /// <returns>
        /// Unambiguous string representation of the expression.
        /// </returns>
        string ToString();
    }
}
