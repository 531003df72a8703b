/*
 * Keeps check definitions as index ranges in ascending order and answers which definition covers a
 * given check index. AddItem scans for the first entry that ends at or after the new range's start
 * and inserts there only if the new range ends before that entry begins. Find repeats the same
 * linear scan for a single index.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    internal class CheckDefinitionCollection : List<CheckDefinition2>
    {
        /// <summary>
        /// A range that shares any index with an existing entry is dropped without notice. For
        /// example, with [0-4] and [10-14] stored, adding [5-9] goes in at position 1, while adding
        /// [3-6] stops at [0-4] and is not added.
        /// </summary>
        public void AddItem(CheckDefinition2 definition)
        {
            int insertionPoint = 0;
            while (insertionPoint < Count)
            {
                if (this[insertionPoint].MaxIndex >= definition.MinIndex)
                {   // assume no overlap
                    break;
                }
                insertionPoint++;
            }
            bool insert = true;
            if (insertionPoint < Count)
            {   // assume no overlap, so it is safe to only test for < rather than <=
                insert = definition.MaxIndex < this[insertionPoint].MinIndex;
            }
            if (insert)
            {
                Insert(insertionPoint, definition);
            }
        }

        /// <summary>
        /// Returns the position of the range that holds the index, or -1; GetDefinition turns -1
        /// into null.
        /// </summary>
        private int Find(int index)
        {
            int insertionPoint = 0;
            while (insertionPoint < Count)
            {
                if (this[insertionPoint].MaxIndex >= index)
                {
                    break;
                }
                insertionPoint++;
            }
            if (insertionPoint < Count && this[insertionPoint].MinIndex <= index && index <= this[insertionPoint].MaxIndex)
            {
                return insertionPoint;
            }
            return -1;
        }

        public CheckDefinition2 GetDefinition(int checkIndex)
        {
            int insertionPoint = Find(checkIndex);
            if (insertionPoint >= 0)
            {
                return this[insertionPoint];
            }
            return null;
        }
    }
}
