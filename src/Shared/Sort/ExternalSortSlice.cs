using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Sort
{
    /// <summary>
    /// Represents the slice of each chunk.
    /// The slice consists of a single item at a time.
    /// </summary>
    internal class
        ExternalSortSlice<T>
    {
        private IComparer<T> Comparer
        {
            get;
            set;
        }

        private List<ExternalSortSliceItem<T>> _list = new List<ExternalSortSliceItem<T>>();
        public ExternalSortSlice(IComparer<T> comparer)
        {
            this.Comparer = comparer;
        }

        /// <summary>
        /// A null sourceFile marks an item taken from the in-memory chunk rather than from a file.
        /// </summary>
        public void Add(T item, ChunkFile<T> sourceFile)
        {
            _list.Add(new ExternalSortSliceItem<T>() { Item = item, Source = sourceFile });
        }

        /// <summary>
        /// Using the comparer, returns the smallest item of the _list.
        /// </summary>
        public ExternalSortSliceItem<T> GetFirst()
        {
            if (_list.Count > 0)
            {
                ExternalSortSliceItem<T> min = _list[0];
                for (int i = 1; i < _list.Count; ++i)
                {
                    if (Comparer.Compare(_list[i].Item, min.Item) < 0)
                    {
                        min = _list[i];
                    }
                }

                return min;
            }

            return null;
        }
    }

    /// <summary>
    /// Pairs a candidate record with the chunk it came from, so the winning chunk can be advanced.
    /// </summary>
    internal class ExternalSortSliceItem<T>
    {
        public T Item { get; set; }
        public ChunkFile<T> Source { get; set; }
    }
}
