namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of constant definitions
    /// </summary>
    public interface IConstantDefinitionCollection : IEnumerable<IConstantDefinition>
    {
        /// <summary>
        /// Returns the number of constants in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets constant definition at the specified index
        /// </summary>
        /// <param name="index">Index of the constant definition in collection</param>
        IConstantDefinition this[int index] { get; }

        /// <summary>
        /// Find the index of the specified constant
        /// </summary>
        /// <param name="name">Name of the constant definition to find</param>
        int IndexOf(string name);
    }
}
