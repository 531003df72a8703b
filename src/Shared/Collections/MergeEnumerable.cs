using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes an enumerable implementation capable of merging multiple enumerators.
    /// </summary>
    /// <typeparam name="T">The type of both the enumerators</typeparam>
    public class MergeEnumerable<T> : IEnumerable<T>
    {
        #region Private Fields (1)

        private IEnumerable<IEnumerable<T>> _enumerables;

        #endregion Private Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the MergeEnumerable class with two enumerables to merge.
        /// </summary>
        /// <param name="first">The first enumerable</param>
        /// <param name="second">The second enumerable</param>
        public MergeEnumerable(IEnumerable<T> first, IEnumerable<T> second)
        {
            // The two enumerables are read in this order: all of first, then all of second.
            List<IEnumerable<T>> both = new List<IEnumerable<T>>();
            both.Add(first);
            both.Add(second);
            // The outer sequence is stored, not copied, and it is read again on each GetEnumerator
            // call.
            _enumerables = both;
        }

        /// <summary>
        /// Initializes a new instance of the MergeEnumerable class with multiple enumerables.
        /// </summary>
        /// <param name="enumerables">A list of enumerables to merge</param>
        public MergeEnumerable(IEnumerable<IEnumerable<T>> enumerables)
        {
            _enumerables = enumerables;
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Gets the merging enumerator.
        /// </summary>
        /// <returns>The enumerator of the converted type</returns>
        public IEnumerator<T> GetEnumerator()
        {
            List<IEnumerator<T>> enumerators = new List<IEnumerator<T>>();
            foreach (IEnumerable<T> enumerable in _enumerables)
            {
                // Fresh enumerators are made per call, so separate loops over the merge are
                // independent.
                enumerators.Add(enumerable.GetEnumerator());
            }
            return new MergeEnumerator<T>(enumerators);
        }

        /// <summary>
        /// Gets a nongeneric enumerator.
        /// </summary>
        /// <returns>The nongeneric enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion Methods
    }
}
