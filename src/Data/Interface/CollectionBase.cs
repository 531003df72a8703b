using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Keyed collection of the objects of a data interface, kept in the order they were added. Keys
    /// of type string are matched without regard to case; an item added without a key is found by
    /// its (current) name.
    /// </summary>
    [Serializable]
    public class CollectionBase<TKey, TValue> : LinkObject, IEnumerable<TValue> where TValue : class
    {
        #region Private fields

        private readonly List<TKey> _keys = new List<TKey>();

        private readonly List<TValue> _values = new List<TValue>();

        private readonly IEqualityComparer<TKey> _comparer = typeof(TKey) == typeof(string)
            ? (IEqualityComparer<TKey>)StringComparer.OrdinalIgnoreCase
            : EqualityComparer<TKey>.Default;

        #endregion Private fields

        #region Properties

        public int Count
        {
            get { return _values.Count; }
        }

        public IList<TValue> Values
        {
            get { return _values.AsReadOnly(); }
        }

        public TValue this[int index]
        {
            get { return _values[index]; }
        }

        /// <summary>
        /// Returns null for a key that is not in the collection.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                int index = IndexOf(key);
                return (index < 0) ? null : _values[index];
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds the item under its name; the item joins this collection's data interface unless it
        /// already has an owner.
        /// </summary>
        public void Add(TValue value)
        {
            Add(default(TKey), value);
        }

        /// <summary>
        /// Adds the item under the given key, or under its name when the key is null. The item
        /// joins this collection's owner unless it already has one; a collection without an owner
        /// (a plain list of columns) only refers to its items.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            LinkObject link = value as LinkObject;
            if (link != null && link._parent == null && _parent != null)
            {
                link._dataInterface = _dataInterface;
                link._parent = this;
            }
            _keys.Add(key);
            _values.Add(value);
        }

        public bool Contains(TKey key)
        {
            return IndexOf(key) >= 0;
        }

        public int IndexOf(TKey key)
        {
            for (int i = 0; i < _keys.Count; i++)
            {
                if (_comparer.Equals(GetKey(i), key))
                {
                    return i;
                }
            }
            return -1;
        }

        private TKey GetKey(int index)
        {
            if (_keys[index] == null && _values[index] is INamedLinkObject)
            {
                return (TKey)(object)(_values[index] as INamedLinkObject).Name;
            }
            return _keys[index];
        }

        public bool Remove(TKey key)
        {
            int index = IndexOf(key);
            if (index < 0)
            {
                return false;
            }
            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        #endregion Methods
    }
}
