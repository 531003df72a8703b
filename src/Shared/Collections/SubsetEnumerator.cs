using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
	/// <summary>
	/// Wrapper around an enumerator to provide custom behaviour while enumerating.
	/// </summary>
	public class SubsetEnumerator<T> : IEnumerator<T>
	{
		/// <summary>
		/// Base enumerator; required by NextInSubset.
		/// </summary>
		private IEnumerator<T> _enumerator;
		/// <summary>
		/// Starting index for the first iteration.
		/// </summary>
		private int _startIndex;
		/// <summary>
		/// Count of elements to be skipped in the next NextInSubset call.
		/// </summary>
		private int _skipCount;

		/// <summary>
		/// Constructor requires a base enumerator to work with.
		/// </summary>
		public SubsetEnumerator(IEnumerator<T> enumerator)
		{
			_enumerator = enumerator;
			_skipCount = 0;
			_startIndex = 0;
		}

		/// <summary>
		/// Index that NextInSubset will start at of the next call to this enumerator.
		/// </summary>
		public int StartIndex
		{
			get { return _startIndex; }
			set { if (value >= 0) { _startIndex = value; } }
		}

		#region IEnumerator<T> Members

		/// <summary>
		/// Move to the next element in the subset.
		/// </summary>
		public bool MoveNext()
		{
			bool moved = true;
			do 
			{
				moved = _enumerator.MoveNext();
				_skipCount--;
			} while (moved && _skipCount >= 0);

			return moved;
		}

		/// <summary>
		/// Reset the parent enumerator and set the skip count to the start index.
		/// </summary>
		public void Reset()
		{
			_enumerator.Reset();
			_skipCount = _startIndex;
		}

		/// <summary>
		/// Current elemet.
		/// </summary>
		public T Current
		{
			get { return _enumerator.Current; }
		}

		/// <summary>
		/// Dispose parent enumerator.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			_enumerator.Dispose();
		}
		#endregion

		#region IEnumerator Members

		/// <summary>
		/// Object representing current element.
		/// </summary>
		object IEnumerator.Current
		{
			get { return _enumerator.Current; }
		}

		#endregion
	}
}
