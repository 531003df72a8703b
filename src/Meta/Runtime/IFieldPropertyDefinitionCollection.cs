namespace PritaNor.Blaise.Meta.Runtime 
{
    using System.Collections.Generic;


    /// <summary>
    /// Collection of field property definitions
    /// </summary>
    public interface IFieldPropertyDefinitionCollection : IEnumerable<IFieldPropertyDefinition>
    {
        /// <summary>
        /// Returns the number of field property in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets field property at the specified index
        /// </summary>
        /// <param name="index">Index of the field property in collection</param>
        IFieldPropertyDefinition this[int index] { get; }

        /// <summary>
        /// Find the index of the specified  field property
        /// </summary>
        /// <param name="name">Name of the field property to find</param>
        int IndexOf(string name);

        /// <summary>
        /// Returns true if collection contain user defined field properties.
        /// </summary>
        bool IsUserDefined { get; }
     }
}
