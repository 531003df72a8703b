using System;

namespace PritaNor.Blaise.Shared.Sort
{
    /// <summary>
    /// Provides the sorted record and record number with each RecordSorted event.
    /// </summary>
    public class RecordSortedEventArgs<T> : EventArgs
    {
        public T SortedRecord { get; set; }

        /// <summary>
        /// This is the number of records already reported when the event for this one was built, so
        /// the first record gets 0.
        /// </summary>
        public int ProgressNumber { get; set; }

        public RecordSortedEventArgs(T record, int progressNumber)
        {
            this.SortedRecord = record;
            this.ProgressNumber = progressNumber;
        }
    }
}
