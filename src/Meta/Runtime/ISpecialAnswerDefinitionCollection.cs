namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of special answer definitions
    /// </summary>
    public interface ISpecialAnswerDefinitionCollection : IEnumerable<ISpecialAnswerDefinition>
    {
        /// <summary>
        /// Returns the number of special answers in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets special answer at the specified index
        /// </summary>
        /// <param name="index">Index of the special answer in collection</param>
        ISpecialAnswerDefinition this[int index] { get; }

        /// <summary>
        /// Find the index of the specified special answer
        /// </summary>
        /// <param name="name">Name of the special answer definition to find</param>
        int IndexOf(string name);
    }
}
