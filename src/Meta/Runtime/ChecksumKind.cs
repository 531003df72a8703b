namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Instructions for processing a checksum
    /// </summary>
    public enum ChecksumKind
    {
        /// <summary>
        /// Use this value when generating type checksums.
        /// </summary>
        LibraryType = 0,

        /// <summary>
        /// Use this value when generating data checksums.
        /// </summary>
        Data,

        /// <summary>
        /// Use this value when generating rules checksums.
        /// </summary>
        Rules,

        /// <summary>
        /// Use this value when geeneratig the checksum for the 
        /// data portion of Library files.
        /// </summary>
        LibraryData
    }
}
