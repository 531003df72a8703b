namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// An item that contains a prepared entity
    /// </summary>
    public interface IBaseMetaEntityItem
    {
        /// <summary>
        /// Returns the prepared entity
        /// </summary>
        IBasePreparedMetaEntity GetMetaEntity();
    }
}
