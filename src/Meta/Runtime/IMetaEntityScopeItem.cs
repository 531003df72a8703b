namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// An item (scope and entity) with a local scope
    /// </summary>
    public interface IMetaEntityScopeItem : IMetaEntityItem
    {
        /// <summary>
        /// Lookup scope. Should be assigned in the Prepare method of Expression.
        /// </summary>
        IObjectScope ObjectScope { get; }
    }
}
