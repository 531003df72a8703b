namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Expressions;

    /// <summary>
    /// Definition of a key
    /// </summary>
    public interface IKeyDefinition
    {
        /// <summary>
        /// Name of the key
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Kind of key
        /// </summary>
        KeyKind Kind { get; }

        /// <summary>
        /// Collection of field names in the key
        /// </summary>
        INameExpressionCollection Fields { get;  }
    }
}
