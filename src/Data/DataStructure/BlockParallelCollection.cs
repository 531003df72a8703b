/*
 * Keeps a lazily growing list of BlockParallel items for one ArrayParallel. Items are stored
 * zero-based, while callers index from the parent's MinIndex. Reading an index past the end
 * creates every missing item in order up to that index. Bounds come from the parent, and new items
 * are built through the parent's CreateParallel.
 */
using System;
using System.Collections.Generic;
namespace PritaNor.Blaise.Data.DataStructure
{
    internal class BlockParallelCollection : IArrayParallel
    {
        private readonly ArrayParallel _parent;
        private readonly List<BlockParallel> _items;

        internal BlockParallelCollection(ArrayParallel parent)
        {
            _parent = parent;
            _items = new List<BlockParallel>();
        }

        // convert itemindex (base at MinIndex) to arrayfield index
        protected internal int FieldIndex(int itemIndex)
        {
            // Example: with MinIndex 1, item 0 maps to field index 1 and item 2 maps to field
            // index 3.
            return MinIndex + itemIndex;
        }

        public IBlockParallel this[int index]
        {
            get
            {
                // Example: with MinIndex 1, two items and index 4, parIndex is 3, so items for
                // field indices 3 and 4 are created and item 3 is returned.
                int parIndex = index - MinIndex;
                // Growth is skipped for an index above MaxIndex. In that case, or for an index
                // below MinIndex (which gives a negative parIndex), the List indexer throws
                // ArgumentOutOfRangeException.
                if ((parIndex >= _items.Count) && 
                    (!MaxIndex.HasValue||index <= MaxIndex.Value))
                { // extend collection with necessary items
                    do
                    {
                        int fieldIndex = FieldIndex(_items.Count);
                        BlockParallel p = _parent.CreateParallel(fieldIndex);
                        _items.Add(p);
                    } while (parIndex >= _items.Count);
                }
                return _items[parIndex];
            }
        }

        public int MinIndex
        {
            get { return _parent.MinIndex; }
        }

        public int? MaxIndex
        {
            get { return _parent.MaxIndex; }
        }

        internal bool DeterminesRouteStatus
        {
            set
            {
                // Only items created so far are updated.
                foreach (BlockParallel p in _items)
                    p.DeterminesRouteStatus = value;
            }
        }
    }
}
