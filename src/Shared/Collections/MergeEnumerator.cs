using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes an enumerator capable of merging other enumerators of the same type.
    /// </summary>
    /// <typeparam name="T">The type of the underlying enumerators</typeparam>
    public class MergeEnumerator<T> : IEnumerator<T>
    {
        #region Private Fields (2)

        private List<IEnumerator<T>> _enumerators;
        /// <summary>
        /// Position within _enumerators of the one currently being read; it only moves forward
        /// until Reset.
        /// </summary>
        private int _index;

        #endregion Private Fields

        #region Constructors (3)

        /// <summary>
        /// Initializes the fields of the MergeEnumerator class.
        /// </summary>
        private void Init()
        {
            _index = 0;
            _enumerators = new List<IEnumerator<T>>();
        }

        /// <summary>
        /// Adds an enumerator to the merger.
        /// </summary>
        /// <param name="item">The enumerator to add</param>
        private void Add(IEnumerator<T> item)
        {
            _enumerators.Add(item);
        }

        /// <summary>
        /// Initializes a new instance of the MergeEnumerator class.
        /// </summary>
        /// <param name="enumerators">The underlying enumerators</param>
        public MergeEnumerator(IEnumerable<IEnumerator<T>> enumerators)
        {
            Init();
            foreach (IEnumerator<T> enumerator in enumerators)
            {
                Add(enumerator);
            }
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Gets the current item.
        /// </summary>
        public T Current
        {
            // Reads from the current enumerator; this fails on an empty merger because there is no
            // enumerator at index 0.
            get { return CurrentEnumerator.Current; }
        }

        /// <summary>
        /// Gets the underlying enumerator currently being used.
        /// </summary>
        private IEnumerator<T> CurrentEnumerator
        {
            get { return _enumerators[_index]; }
        }

        #endregion Properties

        #region Methods (4)

        /// <summary>
        /// Disposes the enumerator.
        /// </summary>
        public void Dispose()
        {
            foreach (IEnumerator<T> enumerator in _enumerators)
            {
                enumerator.Dispose();
            }
            // After Dispose the list is empty, so MoveNext returns false from then on.
            _enumerators.Clear();
        }

        /// <summary>
        /// Gets a non generic current item.
        /// </summary>
        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Makes the enumerator goto the next item.
        /// </summary>
        /// <returns>Wether a next item indeed was found</returns>
        public bool MoveNext()
        {
            if (_enumerators.Count == 0)
                return false;
            // When a source runs out, the loop moves on to the next source and reads its first
            // item; empty sources are skipped.
            bool gotNext = CurrentEnumerator.MoveNext();
            while (!gotNext && _index < _enumerators.Count - 1)
            {
                _index++;
                gotNext = CurrentEnumerator.MoveNext();
            }
            return gotNext;
        }

        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public void Reset()
        {
            // Every source is reset here, since MoveNext moves on to the next source without
            // resetting it (an iterator or query source cannot be reset).
            _index = 0;
            foreach (IEnumerator<T> enumerator in _enumerators)
            {
                enumerator.Reset();
            }
        }

        #endregion Methods
    }
}
