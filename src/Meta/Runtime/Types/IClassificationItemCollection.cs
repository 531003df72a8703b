using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface of a collection of Classification items.
    /// </summary>
    public interface IClassificationItemCollection : IEnumerable<IClassificationItem>
    {
        /// <summary>
        /// Gets the number of items.
        /// </summary>
        /// <value>The number of items.</value>
        int               Count         { get; }

        /// <summary>
        /// Gets the <see cref="PritaNor.Blaise.Meta.Runtime.Types.IClassificationItem"/> at the specified index.
        /// </summary>
        IClassificationItem   this[int index]   { get; }

        /// <summary>
        /// Returns the index of the item with the given name.
        /// </summary>
        /// <param name="name"> Name of the category.</param>
        /// <returns>Index of the requested category with the given name.</returns>
        int IndexOf(string name);
    }
}
