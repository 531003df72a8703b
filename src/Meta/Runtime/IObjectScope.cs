namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Statements;

    /// <summary>
    /// A scope in which objects are declared
    /// </summary>
    public interface IObjectScope
    {
        /// <summary>
        /// Hierarchical name of the scope
        /// </summary>
        string HierarchicalName { get; }

        /// <summary>
        /// Kind of scope
        /// </summary>
        ObjectScopeKind Kind { get; }

        /// <summary>
        /// Returns the object of the specified kind and name
        /// </summary>
        /// <param name="kind">Kind of object</param>
        /// <param name="name">Name of the object</param>
        IObjectDefinition GetObject(ObjectStructure kind, string name);

        /// <summary>
        /// Objects declared within the scope
        /// </summary>
        IObjectCollection Objects { get; }

        /// <summary>
        /// Statements within the scope
        /// </summary>
        IStatementCollection Statements { get; }
    }
}
