namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Interface for the direct access setting.
    /// </summary>

    public interface IHasUseDirectAccess
    {
        /// <summary>
        /// Implementations carry this flag as plain state. The interface adds no default, so its
        /// meaning when unset depends on the implementing type.
        /// </summary>
        bool UseDirectAccess { get; set; }
    }
}
