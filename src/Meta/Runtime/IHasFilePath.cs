namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Indicates that a meta object can be found at the specified file path
    /// </summary>
    public interface IHasFilePath
    {
        /// <summary>
        /// Absolute path to the file containing the expression
        /// </summary>
        string FilePath { get; set; }

    }
}
