namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Shared.Collections;

    /// <summary>
    /// Checksums included in a library reference
    /// </summary>
    public interface ILibraryReference : IFileReference
    {
        /// <summary>
        /// Checksum of the LibraryType
        /// </summary>
        string TypeChecksum { get; }

        /// <summary>
        /// Checksum of the data within the datamodel that gets used
        /// </summary>
        string DataChecksum { get; }
    }
}
