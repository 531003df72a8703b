using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// This interface describes all kinds of ranges in the BKP metadata model
    /// </summary>
    public interface IRangeCollection<R, T> : IRangeCollection, IEnumerable<R> where T : IComparable<T>
                                                                                          where R : IRange<T>
    {
        /// <summary>
        /// The range at the given position.
        /// </summary>
        R    this[int index]     { get; }

        /// <summary>
        /// Whether the value falls in any range of the collection; T must be IComparable so the
        /// bounds can be compared.
        /// </summary>
        bool Contains(T value);
    }
}
