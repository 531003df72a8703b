namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// Component for providing datamodel and libraries.
    /// </summary>
    public interface IMetaEntityProvider
    {
        /// <summary>
        /// Load a datamodel.
        /// </summary>
        /// <param name="fileName">Filename with or without path</param>
        /// <returns>the prepared datamodel</returns>
        IPreparedDatamodel GetDatamodel(string fileName);

        /// <summary>
        /// Loads a library.
        /// </summary>
        /// <param name="fileName">Filename with or without path</param>
        /// <returns>The prepared library.</returns>
        IPreparedLibrary GetLibrary(string fileName);
    }
}
