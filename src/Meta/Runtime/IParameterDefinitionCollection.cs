namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of parameter definitions
    /// </summary>
    public interface IParameterDefinitionCollection : IEnumerable<IParameterDefinition>
    {
        /// <summary>
        /// Returns the number of parameters in this collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets parameter definition at the specified index.
        /// </summary>
        /// <param name="index">Index of the parameter definition in collection.</param>
        IParameterDefinition this[int index] { get; }

        /// <summary>
        /// Find the index of the specified parameter.
        /// </summary>
        /// <param name="name">Name of the parameter definition to find.</param>
        int IndexOf(string name);
    }
}
