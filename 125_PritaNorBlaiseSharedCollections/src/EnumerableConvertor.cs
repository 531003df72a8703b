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

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the EnumerableConvertor class.
        /// </summary>
        /// <param name="enumerable">The original enumerable</param>
        public EnumerableConvertor(IEnumerable<T> enumerable)
        {
            // One converting enumerator is created here and shared by every call to GetEnumerator,
            // so two loops over this enumerable at the same time move the same position.
            _enumerator = new EnumeratorConvertor<T, IT>(enumerable.GetEnumerator());
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Gets the converting enumerator.
        /// </summary>
        /// <returns>The enumerator of the converted type</returns>
        public IEnumerator<IT> GetEnumerator()
        {
            // Reset restarts the shared enumerator for each new loop; the source enumerator must
            // support Reset or this throws on every call.
            _enumerator.Reset();
            return _enumerator;
        }

        /// <summary>
        /// Gets a nongeneric enumerator.
        /// </summary>
        /// <returns>The nongeneric enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Same shared instance as the generic path, so mixing both kinds of loop still moves
            // one position.
            _enumerator.Reset();
            return _enumerator;
        }

        #endregion Methods
    }
}
