namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Reference to a file
    /// </summary>
    public interface IFileReference
    {
        /// <summary>
        /// Name of the referenced item
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Name of the referenced file
        /// </summary>
        string FileName { get; }
    }
}
