using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a collection that can convert an enumerator to an enumerator of another type.
    /// </summary>
    /// <typeparam name="T">The original type defining the enumerator</typeparam>
    /// <typeparam name="IT">The type requested by the client</typeparam>
    public class EnumerableConvertor<T, IT> : IEnumerable<IT> where T : IT
    {
        #region Private Fields (1)

        private EnumeratorConvertor<T, IT> _enumerator;

        private IEnumerable<T> _enumerable;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the EnumerableConvertor class.
        /// </summary>
        /// <param name="enumerable">The original enumerable</param>
        public EnumerableConvertor(IEnumerable<T> enumerable)
        {
            // The original enumerable is kept so that every call to GetEnumerator gets its own position.
            _enumerable = enumerable;
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Gets the converting enumerator.
        /// </summary>
        /// <returns>The enumerator of the converted type</returns>
        public IEnumerator<IT> GetEnumerator()
        {
            // Each loop gets a new converting enumerator over a new source enumerator.
            return new EnumeratorConvertor<T, IT>(_enumerable.GetEnumerator());
        }

        /// <summary>
        /// Gets a nongeneric enumerator.
        /// </summary>
        /// <returns>The nongeneric enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Same as the generic path: each loop gets its own enumerator.
            return GetEnumerator();
        }

        #endregion Methods
    }
}
