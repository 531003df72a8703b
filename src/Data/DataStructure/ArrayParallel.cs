/*
 * Represents an array field as one parallel whose block items are created on demand. The indexer
 * delegates to a BlockParallelCollection, which calls back into CreateParallel to build a
 * BlockParallel for each BlockField element of the array the first time its index is read. Index
 * bounds come from the ArrayField, and the key is the field's full name. The route-status flag set
 * here is passed on to the items that already exist.
 */
using System;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    public class ArrayParallel : IDefinedArrayParallel, IArrayParallel
    {
        private readonly ArrayField _field;
        private readonly BlockParallelCollection _items;

        private readonly IParallelDefinition _definition;

        protected internal ArrayParallel(IParallelDefinition definition, ArrayField field)
        {
            _definition = definition;
            _field = field;
            // Passing this lets the collection call back into CreateParallel and read MinIndex and
            // MaxIndex through this parent.
            _items = new BlockParallelCollection(this);
        }

        public ArrayField Field
        {
            get { return _field; }
        }

        // create a new item without adding it to collection
        protected internal BlockParallel CreateParallel(int fieldIndex)
        {
            // fieldIndex is an array-field index that already includes the MinIndex offset, not a
            // zero-based item index; BlockParallelCollection.FieldIndex produces it.
            return CreateParallel(Field[fieldIndex] as BlockField);
        }
        
        // create a new item without adding it to collection
        protected internal virtual BlockParallel CreateParallel(BlockField field)
        {
            // Virtual so subclasses can create a different BlockParallel type; the BlockParallel
            // constructor also registers itself on the field as its related parallel.
            return new BlockParallel(field);
        }

        #region IRoutableParallelCollection<BlockParallel> Members

        /// <summary>
        /// The index is in array-field terms starting at MinIndex; reading an index past the items
        /// created so far first creates all the missing items.
        /// </summary>
        public IBlockParallel this[int index]
        {
            get { return _items[index]; }
        }

        public int MinIndex
        {
            get { return Field.MinIndex; }
        }

        public int? MaxIndex
        {
            get { return Field.MaxIndex; }
        }

        #endregion

        #region IRoutableParallelBase Members

        public IParallelDefinition Definition
        {
            get { return _definition; }
        }

        public string Key
        {
            get { return Field.FullName; }
        }

        public void SetKey(string value)
        {
            // The key is always the field's full name, so every attempt to set it throws.
            throw new NotSupportedException();
        }
        #endregion

        internal bool DeterminesRouteStatus
        {
            // Write-only; it reaches only the items already created by the indexer, so items
            // created later keep their own default.
            set { _items.DeterminesRouteStatus = value; }
        }
    }
}
