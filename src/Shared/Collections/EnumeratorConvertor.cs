using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes an enumerator that can convert the original collection to one of another type.
    /// </summary>
    /// <typeparam name="T">The original type defining the collections</typeparam>
    /// <typeparam name="IT">The type requested by the caller</typeparam>
    public class EnumeratorConvertor<T, IT> : IEnumerator<IT> where T : IT
    {
        #region Private Fields (1)

        private IEnumerator<T> _enumerator;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the EnumeratorConvertor class.
        /// </summary>
        /// <param name="enumerator">The original enumerator</param>
        public EnumeratorConvertor(IEnumerator<T> enumerator)
        {
            // The wrapped enumerator is kept as given, not copied, so advancing either one
            // advances both.
            _enumerator = enumerator;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets the current item.
        /// </summary>
        public IT Current
        {
            // No cast is needed because T derives from IT, so the conversion only widens the type.
            get { return _enumerator.Current; }
        }

        #endregion Properties

        #region Methods (4)

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose()
        {
            // Disposing this wrapper also disposes the wrapped enumerator, which cannot then be
            // reused by whoever created it.
            System.GC.SuppressFinalize(this);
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
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public void Reset()
        {
            // Reset goes straight through, so it throws whenever the wrapped enumerator does not
            // support Reset.
            _enumerator.Reset();
        }

        #endregion Methods
    }
}
