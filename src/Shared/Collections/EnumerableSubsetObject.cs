using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a collection that only gives access to a subset of the wrapped collection.
    /// </summary>
    /// <typeparam name="T">The type of the items in the wrapped collection</typeparam>
    public class EnumerableSubsetObject<T> : IEnumerable<T>
    {
        #region Private Fields (1)

        private SubsetEnumerator<T> _enumerator;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the EnumerableSubsetObject class.
        /// </summary>
        /// <param name="enumerator">The enumerator of the original collection</param>
        public EnumerableSubsetObject(IEnumerator<T> enumerator)
        {
            // The subset enumerator is created once and shared by all callers, so StartIndex and
            // the position are common to every loop.
            _enumerator = new SubsetEnumerator<T>(enumerator);
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets or sets the startindex of the enumaration.
        /// </summary>
        public int StartIndex
        {
            // Reads from the shared enumerator, so a change affects every loop currently in
            // progress.
            get { return _enumerator.StartIndex; }
            set { _enumerator.StartIndex = value; }
        }

        #endregion Properties

        #region Methods (2)

        /// <summary>
        /// Gets the converting enumerator.
        /// </summary>
        /// <returns>The subset enumerator</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Resets the shared enumerator before handing it out; a loop already running over it
            // restarts too.
            _enumerator.Reset();
            return _enumerator;
        }

        /// <summary>
        /// Gets a nongeneric enumerator.
        /// </summary>
        /// <returns>The subset enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            _enumerator.Reset();
            return _enumerator;
        }

        #endregion Methods
    }
}
