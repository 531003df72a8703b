namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of datamodel references.
    /// </summary>
    public interface IDatamodelReferenceCollection : IEnumerable<IDatamodelReference>
    {
        /// <summary>
        /// Returns the number of datamodel references in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets datamodel reference at the specified index
        /// </summary>
        /// <param name="index">Index of the datamodel reference in collection</param>
        IDatamodelReference this[int index] { get; }

        /// <summary>
        /// Find the index of the specified datamodel reference
        /// </summary>
        /// <param name="name">Name of the datamodel reference to find</param>
        int IndexOf(string name);
    }
}
