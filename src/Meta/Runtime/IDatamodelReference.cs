namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Reference to a datamodel used by another datamodel
    /// </summary>
    public interface IDatamodelReference : IFileReference
    {
        /// <summary>
        /// Checksum of the data of the referenced datamodel
        /// </summary>
        string DataChecksum { get; }

        /// <summary>
        /// Data checksums of the modes of the referenced datamodel
        /// </summary>
        IBaseModeCollection ModeDataChecksums { get; }

        /// <summary>
        /// Indicates that the specified datamodel has the same data checksum as the reference
        /// </summary>
        /// <param name="datamodel">Datamodel to compare with</param>
        bool HasIdenticalDataChecksum(IPreparedDatamodel datamodel);
    }
}
