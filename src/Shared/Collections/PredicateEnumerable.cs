using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Defines an enumerator capable of filtering the elements of the underlying enumerator.
    /// </summary>
    /// <typeparam name="T">The type of the items in the original enumerator</typeparam>
    public class PredicateEnumerable<T> : IEnumerable<T>
    {
        #region Private Fields (2)

        private IEnumerable<T> _enumerable;
        private Predicate<T> _filter;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the PredicateEnumerable class.
        /// </summary>
        /// <param name="filter">The predicate used for filtering</param>
        /// <param name="enumerable">The original enumerable being filtered</param>
        public PredicateEnumerable(Predicate<T> filter, IEnumerable<T> enumerable)
        {
            if (filter == null)
                throw new ArgumentNullException("filter");
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            _enumerable = enumerable;
            _filter = filter;
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Gets the filtering enumerator.
        /// </summary>
        /// <returns>The enumerator of the converted type</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // A new filtering enumerator is made per call, so loops over this enumerable stay
            // independent.
            return new PredicatorEnumerator<T>(_filter, _enumerable.GetEnumerator());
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
