namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    
    /// <summary>
    /// Represents a constant with of a certain value kind.
    /// </summary>
    public interface IConstantExpression : IExpression
    {
        /// <summary>
        /// Type structure of the constant value. Typed constants also write it to XML.
        /// </summary>
        TypeStructure TypeStructure { get;}
     }
}
