using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Defines an enumerable that allows conversion of the original collection to a collection of another type using a conversion function.
    /// </summary>
    /// <typeparam name="S">The original type</typeparam>
    /// <typeparam name="T">The final enumerator type</typeparam>
    public class ExplicitEnumerableConvertor<S, T> : IEnumerable<T>
    {
        #region Private Fields (1)

        private ExplicitEnumeratorConvertor<S, T> _enumerator;
        private Func<S, T> _function;
        private IEnumerable<S> _enumerable;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the ExplicitEnumerableConvertor class.
        /// </summary>
        /// <param name="function">The conversion function</param>
        /// <param name="enumerable">The original collection</param>
        public ExplicitEnumerableConvertor(Func<S, T> function, IEnumerable<S> enumerable)
        {
            // The conversion function and source are kept so each GetEnumerator call builds its own
            // enumerator.
            _function = function;
            _enumerable = enumerable;
            _enumerator = new ExplicitEnumeratorConvertor<S, T>(function, enumerable.GetEnumerator());
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Gets the converting enumerator.
        /// </summary>
        /// <returns>The enumerator of the converted type</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Each caller gets its own enumerator, so loops over this enumerable can run side by side.
            return new ExplicitEnumeratorConvertor<S, T>(_function, _enumerable.GetEnumerator());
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
