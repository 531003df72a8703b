namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// An item that belongs to a prepared meta entity
    /// </summary>
    public interface IMetaEntityItem
    {
        /// <summary>
        /// The prepared meta entity the item belongs to
        /// </summary>
        IBasePreparedMetaEntity MetaEntity { get; }
    }
}
