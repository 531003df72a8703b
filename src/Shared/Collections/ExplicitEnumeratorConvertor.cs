using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes an enumerator that converts the original collection to a collection of another type using a conversion function.
    /// </summary>
    /// <typeparam name="S">The original type</typeparam>
    /// <typeparam name="T">The final enumerator type</typeparam>
    public class ExplicitEnumeratorConvertor<S, T> : IEnumerator<T>
    {
        private Func<S, T> _function;
        private IEnumerator<S> _enumerator;

        /// <summary>
        /// Initializes a new instance of the ExplicitEnumeratorConvertor class.
        /// </summary>
        /// <param name="function">The conversion function</param>
        /// <param name="enumerator">The enumerator of the original collection</param>
        public ExplicitEnumeratorConvertor(Func<S, T> function, IEnumerator<S> enumerator)
        {
            _function = function;
            _enumerator = enumerator;
        }

        /// <summary>
        /// Gets the current item.
        /// </summary>
        public T Current
        {
            get 
            {
                // A null source item gives default(T) without calling the function, so the
                // function never receives null; a value-type S is never null, so it always reaches
                // the function.
                if (_enumerator.Current != null)
                    return _function(_enumerator.Current);
                else
                    return default(T);
            }
        }

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose()
        {
            // Disposing also disposes the source enumerator.
            _enumerator.Dispose();
        }

        /// <summary>
        /// Gets a non generic current item.
        /// </summary>
        object IEnumerator.Current
        {
            // Goes through the converting Current, so the function runs once per read of either
            // Current.
            get { return Current; }
        }

        /// <summary>
        /// Makes the enumerator goto the next item.
        /// </summary>
        /// <returns>Wether a next item indeed was found</returns>
        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public void Reset()
        {
            _enumerator.Reset();
        }
    }
}
