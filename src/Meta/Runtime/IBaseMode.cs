namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Base definition of an investigation mode
    /// </summary>
    public interface IBaseMode
    {
        /// <summary>
        /// Name of the mode
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Checksum of the data for this mode
        /// </summary>
        string DataChecksum { get; }
    }
}
