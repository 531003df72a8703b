using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes an enumerator capable of filtering the elements of the underlying enumerator.
    /// </summary>
    /// <typeparam name="T">The type of the items in the original enumerator</typeparam>
    public class PredicatorEnumerator<T> : IEnumerator<T>
    {
        #region Private Fields (2)

        private IEnumerator<T> _enumerator;
        private Predicate<T> _filter;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the PredicatorEnumerator class.
        /// </summary>
        /// <param name="filter">The predicate used for filtering</param>
        /// <param name="enumerator">The original enumerator being filtered</param>
        public PredicatorEnumerator(Predicate<T> filter, IEnumerator<T> enumerator)
        {
            if (filter == null)
                throw new ArgumentNullException("filter");
            if (enumerator == null)
                throw new ArgumentNullException("enumerator");
            _filter = filter;
            _enumerator = enumerator;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets the current item.
        /// </summary>
        public T Current
        {
            get { return _enumerator.Current; }
        }

        #endregion Properties

        #region Methods (4)

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose()
        {
            _enumerator.Dispose();
        }

        /// <summary>
        /// Gets a non generic current item.
        /// </summary>
        object IEnumerator.Current
        {
            get { return _enumerator.Current; }
        }

        /// <summary>
        /// Makes the enumerator goto the next item.
        /// </summary>
        /// <returns>Wether a next item indeed was found</returns>
        public bool MoveNext()
        {
            bool foundIt = false;
            // Items are pulled until one passes the filter or the source is used up; the filter
            // runs once per item visited.
            while (!foundIt && _enumerator.MoveNext())
            {
                foundIt = _filter(_enumerator.Current);
            }
            return foundIt;
        }

        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public void Reset()
        {
            // Passing Reset through restarts the filtering, since no filter state is kept between
            // items.
            _enumerator.Reset();
        }

        #endregion Methods
    }
}
