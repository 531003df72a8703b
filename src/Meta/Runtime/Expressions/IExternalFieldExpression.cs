namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Statements;

    /// <summary>
    /// Represents a expression that converts an external file into a value of the
    /// underlying type of the specified block.
    /// </summary>
    public interface IExternalFieldExpression : INameExpression
    {
        /// <summary>
        /// The external file that is referenced.
        /// </summary>
        INameExpression External { get; }

        /// <summary>
        /// The field within the external file.
        /// </summary>
        INameExpression Field { get; }
    }
}
