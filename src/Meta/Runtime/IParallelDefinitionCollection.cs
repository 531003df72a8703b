namespace PritaNor.Blaise.Meta.Runtime
{ 
    using System.Collections.Generic;

    /// <summary>
    /// Collection of parallel definitions
    /// </summary>
    public interface IParallelDefinitionCollection : IEnumerable<IParallelDefinition>
    {
        /// <summary>
        /// Returns the number of parallels in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets parallel definition at the specified index
        /// </summary>
        /// <param name="index">Index of the parallel definition in collection</param>
        IParallelDefinition this[int index] { get; }
    }
}
