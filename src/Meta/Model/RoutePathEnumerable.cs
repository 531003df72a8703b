using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Enumerable for a collection of StatnamePaths.
    /// </summary>
    internal class RoutePathEnumerable : IEnumerable<IAtomicRoutePath>
    {
        /// <summary>
        /// Local instance used for caching.
        /// </summary>
        private RoutePathEnumerator _enumerator;

        /// <summary>
        /// Enumerable this enumerable is used for.
        /// </summary>
        private IEnumerable<IAtomicRoutePath> _localEnumerable;

        /// <summary>
        /// Initializes a new instance of the RoutePathEnumerable class.
        /// </summary>
        internal RoutePathEnumerable(IEnumerable<IAtomicRoutePath> localEnumerable)
        {
            _localEnumerable = localEnumerable;
        }

        /// <summary>
        /// Gets a local enumerator.
        /// </summary>
        internal RoutePathEnumerator RoutePathEnumerator
        {
            get
            {
                if (_enumerator == null)
                {
                    // The enumerator is made once and cached, so Count reports the last run of
                    // this one shared enumerator, not of others got from GetEnumerator.
                    _enumerator = GetEnumerator() as RoutePathEnumerator;
                }
                return _enumerator;
            }
        }

        /// <summary>
        /// Enumerator to use for this collection.
        /// </summary>
        public IEnumerator<IAtomicRoutePath> GetEnumerator()
        {
            // Each call wraps a fresh enumerator of the local path, so separate enumerations do
            // not share position.
            return new RoutePathEnumerator(_localEnumerable.GetEnumerator());
        }

        /// <summary>
        /// Enumerator to use for this collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
