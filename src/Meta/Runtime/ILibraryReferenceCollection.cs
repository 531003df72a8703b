namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;
   
    /// <summary>
    /// Collection of library references.
    /// </summary>
    public interface ILibraryReferenceCollection : IEnumerable<ILibraryReference>
    {
        /// <summary>
        /// Returns the number of library references in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets library reference at the specified index
        /// </summary>
        /// <param name="index">Index of the library reference in collection</param>
        ILibraryReference this[int index] { get; }

        /// <summary>
        /// Find the index of the specified keylibrary reference
        /// </summary>
        /// <param name="name">Name of the library reference to find</param>
        int IndexOf(string name);
    }
}
