namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Represents a constant with of array value .
    /// </summary>
    public interface IArrayConstantExpression : IConstantExpression
    {
        /// <summary>
        /// Type structure of the array elements.
        /// </summary>
        TypeStructure ElementStructure { get;}

    }
}
