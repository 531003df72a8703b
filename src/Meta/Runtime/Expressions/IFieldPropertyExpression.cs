namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// A restricted field property access expression
    /// </summary>
    public interface IFieldPropertyExpression : INameExpression
    {
        /// <summary>
        /// The field whose property is accessed.
        /// </summary>
        INameExpression Field { get; }

        /// <summary>
        /// The property of that field, given by its name.
        /// </summary>
        IAtomicNameExpression Property { get;  }
    }
}
