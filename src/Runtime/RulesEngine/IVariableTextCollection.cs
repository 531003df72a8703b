namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface class of VariableTextCollection.
    /// Collection class of VariableTexts.
    /// </summary>
    public interface IVariableTextCollection : IEnumerable<IVariableText>
    {
        /// <summary>Gets number of items in this collection.</summary>
        int Count { get; }

        /// <summary>Gets item based in index.</summary>
        /// <param name="index"> The index.</param>
        IVariableText this[int index] { get; }
    }
}
