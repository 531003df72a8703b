namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'Datamodel' table that resides in a CaMI library.
    /// </summary>
    public class LibraryInfo : EntityInfo
    {
        /// <summary>
        /// Adds nothing to EntityInfo. The type alone marks the row as coming from a library.
        /// </summary>
        public LibraryInfo()
            : base ()
        {
        }
    }
}
