namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// An item that contains a prepared meta entity
    /// </summary>
    public interface IHasPreparedMetaEntity
    {
        /// <summary>
        /// Returns the prepared meta entity
        /// </summary>
        IPreparedMetaEntity Entity { get; }
    }
}
