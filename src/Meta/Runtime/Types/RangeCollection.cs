/*
 * Generic collection of ranges over one value type, serialized under a RangeCollection element,
 * that also exposes its indexer and count through the range collection interfaces.
 */
using PritaNor.Blaise.Shared.Collections;
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
        internal abstract class RangeCollection<R, T, IT> : SerializableObjectCollection<R, IT>, IRangeCollection<IT, T>
            where R : Range<T>, IT
            where T : IComparable<T>
            where IT : IRange<T>
    {
		#region Construction

		internal RangeCollection()
			: base()
		{
        }

		#endregion

		protected override string XmlStartElementName
		{
			get { return "RangeCollection"; }
		}

		/// <summary>
		/// Checks ranges until one compares equal, so no ordering is needed; an empty collection
		/// gives false.
		/// </summary>
		public bool Contains(T value)
		{
			int comparison = -1;
			for (int i = 0; comparison != 0 && i < this.Count; i++)
			{
				comparison = this.Items[i].CompareTo(value);
			}
			return comparison == 0;
		}

        #region IRangeCollection<IT,T> Members

        IT IRangeCollection<IT, T>.this[int index]
        {
            get { return this[index]; }
        }

        #endregion

        #region IRangeCollection Members

        int IRangeCollection.Count
        {
            get { return this.Count; }
        }

        #endregion

    }
}
