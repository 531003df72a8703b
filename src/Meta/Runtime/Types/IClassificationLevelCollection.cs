using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface of a collection of classification levels.
    /// </summary>
    public interface IClassificationLevelCollection : IEnumerable<IClassificationLevel>
    {
        /// <summary>
        /// Gets the number of levels.
        /// </summary>
        /// <value>The number of levels.</value>
        int           Count                       { get; }

        /// <summary>
        /// Gets the <see cref="PritaNor.Blaise.Meta.Runtime.Types.IClassificationLevel"/> at the specified index.
        /// </summary>
        IClassificationLevel   this[int index]          { get; }

        /// <summary>
        /// Returns the index of the level with the given Name.
        /// </summary>
        /// <remarks>
        /// The name of a level must be unique, thus this method is the only way to
        /// get the index of level by its 'Name' on some place where it can't be resolved
        /// by the Parser in the parse tree (the datamodel) itself.
        /// </remarks>
        /// <param name="name"> Name of level.</param>
        /// <returns>Index of the requested level with the given name.</returns>
        int IndexOf(string name);

        /// <summary>
        /// Gets the string representation of the Classification Code for the given Item (value).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="levelIndex">Index of the level.</param>
        string GetSubCode(string value, int levelIndex);
    }
}
