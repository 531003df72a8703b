namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;


    /// <summary>
    /// Collection of key definitions
    /// </summary>
    public interface IKeyDefinitionCollection : IEnumerable<IKeyDefinition>
    {
        /// <summary>
        /// Returns the number of keys in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets key definition at the specified index
        /// </summary>
        /// <param name="index">Index of the key definition in collection</param>
        IKeyDefinition this[int index] { get; }

        /// <summary>
        /// Find the index of the specified key definition
        /// </summary>
        /// <param name="name">Name of the key definition to find</param>
        int IndexOf(string name);

        /// <summary>
        /// Adds a key with the given name and field names and returns the new definition.
        /// </summary>
        IKeyDefinition Add(string keyname, List<string> fieldNames);
    }
}
