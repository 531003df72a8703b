using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a collection of items with identifiers (defined in an interface) that allows for access to an item by index or identification.
    /// Identification uses a string key where uppercase and lowercase are ignored. Currently limited implementation as the indexoperator and
    /// <see cref="IIdentifiableObject"/> does not define setter for the key.
    /// </summary>
    /// <typeparam name="T">Any concrete type that implements <see cref="IIdentifiableObject"/></typeparam>
    public class IdentifiableCollection<T> : IList<T>, IReplaceKey where T : IIdentifiableObject
    {
        #region Private Fields (4)

        private bool _allowEmptyKey;
        private bool _isSorted;
        /// <summary>
        /// Maps each key, ignoring case, to its index in _list; it is null while the collection is
        /// sorted, when lookups use binary search instead.
        /// </summary>
        private Hashtable _keys;
        private IList<T> _list;

        #endregion Private Fields

        #region Constructors (4)

        /// <summary>
        /// Initializes a new instance of the IdentifiableCollection class.
        /// </summary>
        /// <param name="list">The underlying list</param>
        /// <param name="allowEmptyKey">Wether to allow empty keys to be inserted</param>
        /// <exception cref="System.ArgumentNullException">The underlying list may not be null</exception>
        public IdentifiableCollection(IList<T> list, bool allowEmptyKey, bool isSorted)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            _allowEmptyKey = allowEmptyKey;
            _list = list;
            // Only a list of zero or one item is trusted as sorted; a longer list passed with
            // isSorted true falls back to unsorted and indexed by hash.
            if (isSorted && list.Count <= 1)
            {
                // no need to build key hashtable if list is empty or only has 1 element as it is sorted
                _isSorted = true;
                return;
            }
            _isSorted = false;
            _keys = new Hashtable(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < _list.Count; i++)
            {
                // Each key is checked before it is added, so a duplicate or a disallowed empty key
                // makes the constructor throw.
                VerifyItem(_list[i]);
                _keys.Add(_list[i].Key, i);
            }
        }

        /// <summary>
        /// Initializes a new instance of the IdentifiableCollection class.
        /// </summary>
        /// <param name="list">The underlying list</param>
        /// <param name="allowEmptyKey">Wether to allow empty keys to be inserted</param>
        /// <exception cref="System.ArgumentNullException">The underlying list may not be null</exception>
        public IdentifiableCollection(IList<T> list, bool allowEmptyKey) : this(list, allowEmptyKey, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentifiableCollection class which does not allow empty keys.
        /// </summary>
        /// <param name="list">The underlying list</param>
        /// <exception cref="System.ArgumentNullException">The underlying list may not be null</exception>
        public IdentifiableCollection(IList<T> list) : this(list, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentifiableCollection class where the underlying list is a plain <c>List'T</c>.
        /// </summary>
        public IdentifiableCollection() : this(new List<T>())
        {
        }

        #endregion Constructors

        #region Properties (6)      

        /// <summary>
        /// Gets if this collection is sorted.
        /// </summary>
        public bool IsSorted 
        {
          get { return _isSorted; }
        }
      
        /// <summary>
        /// Gets the index by identification.
        /// </summary>
        /// <param name="key">Identification on which the index is searched. Null always results in -1</param>
        /// <returns>The index if the item is found otherwise -1.</returns>
        public virtual int IndexOf(string key)
        {
            if (key == null)
                return -1;
            // A sorted collection has no hashtable; BinarySearch returns a negative complement
            // when the key is missing, so every miss still comes back below zero.
            if (IsSorted)
                return BinarySearch(key);
            object index = _keys[key];
            if (index == null)
                return -1;
            else
                return (int)index;
        }

        /// <summary>
        /// Replaces the key of the item with the given old key.
        /// </summary>
        /// <param name="oldKey">The key to replace</param>
        /// <param name="newKey">The new key</param>
        /// <returns>True if the key was found and replaced</returns>
        public bool ReplaceKey(string oldKey, string newKey)
        {
            // The new key is checked before the old one is looked up, so a new key that already
            // exists throws even when oldKey is absent.
            VerifyKey(newKey);
            int index = IndexOf(oldKey);
            if (index > -1)
            {
                if (IsSorted)
                {
                    // In a sorted list the item is taken out and added again so that it lands at
                    // the position its new key belongs to.
                    T def = this[index];
                    RemoveAt(index);
                    def.SetKey(newKey);
                    Add(def);
                }
                else
                {
                    // The index stays the same; only the hashtable entry moves from the old key to
                    // the new one.
                    _keys.Remove(oldKey);
                    _list[index].SetKey(newKey);
                    _keys.Add(newKey, index);
                }
            }
            return index > -1;
        }

        /// <summary>
        /// Compares two strings ignoring case.
        /// </summary>
        /// <param name="key1">The first key</param>
        /// <param name="key2">The second key</param>
        /// <returns>True if the keys equals ignoring case</returns>
        public static bool Equals(string key1, string key2)
        {
            return StringComparer.OrdinalIgnoreCase.Equals(key1, key2);
        }
        #endregion Properties

        #region Methods (16)

        // Public Methods (14) 

        /// <summary>
        /// Gets the index by item.
        /// </summary>
        /// <param name="item">The item, null results in -1</param>
        /// <returns>The the index if found otherwise -1</returns>
        public int IndexOf(T item)
        {
            int retVal = -1;
            if (item != null)
            {
                retVal = IndexOf(item.Key);
            }
            return retVal;
        }

        /// <summary>
        /// Verifies the item, ensuring it is not already in the list.
        /// </summary>
        /// <param name="item">The item to verify</param>
        /// <param name="acceptableIndex">The index at which an item with the key exists, allows item to be replaced if it is on such spot</param>
        /// <returns>True if an item with the key already exists in the list at an index other than acceptableIndex</returns>
        /// <exception cref="System.ArgumentNullException">Item may not be null</exception>
        /// <exception cref="System.ArgumentException">Item may not already be defined in collection</exception>
        public bool VerifyItem(T item, int acceptableIndex)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return VerifyKey(item.Key, acceptableIndex);
        }

        /// <summary>
        /// Verifies an item.
        /// </summary>
        /// <param name="item">The item to verify</param>
        /// <exception cref="System.ArgumentNullException">Item may not be null</exception>
        /// <exception cref="System.ArgumentException">Item may not already be defined in collection</exception>
        public void VerifyItem(T item)
        {
            VerifyItem(item, -1);
        }

        /// <summary>
        /// Verifies a key.
        /// </summary>
        /// <param name="key">The key to verify</param>
        /// <exception cref="ArgumentNullException">Key may not be null</exception>
        /// <exception cref="System.ArgumentException">Key may not already be defined in collection</exception>
        public void VerifyKey(string key)
        {
            VerifyKey(key, -1);
        }

        /// <summary>
        /// Verifies the key, ensuring it is not already in the list.
        /// </summary>
        /// <param name="key">The key to verify</param>
        /// <param name="acceptableIndex">The index at which an item with the key exists, allows key to be at such spot</param>
        /// <returns>True if an item with the key already exists in the list at an index other than acceptableIndex</returns>
        /// <exception cref="System.ArgumentNullException">Key may not be null</exception>
        /// <exception cref="System.ArgumentException">Key may not already be defined in collection or is empty while empty keys not allowed</exception>
        public virtual bool VerifyKey(string key, int acceptableIndex)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            // An empty key is rejected unless allowed, while a null key is rejected in every case.
            if (!_allowEmptyKey && string.IsNullOrEmpty(key))
                throw new ArgumentException("Empty key not allowed");
            int index = IndexOf(key);
            if (index >= 0 && index != acceptableIndex)
                throw new ArgumentException(string.Format("Key {0} already in collection", key));
            // True means the key already sits at acceptableIndex, which is the only spot where a
            // duplicate is tolerated.
            return (index >= 0);
        }

        /// <summary>
        /// Gets the index of the given key or if not found the ones it would have.
        /// </summary>
        /// <param name="key">The key to search</param>
        /// <returns>The index if the object is found else the object it would be if not found in bitwise complement form</returns>
        public int BinarySearch(string key)
        {
            // An empty collection returns -1, which is ~0, the insert position for the first item.
            if (Count > 0)
                return BinarySearch(key, 0, Count - 1);
            else
                return -1;
        }

        // Private Methods (2) 

        private int Compare(string key, int index)
        {
            return StringComparer.OrdinalIgnoreCase.Compare(key, this[index].Key);
        }

        /// <summary>
        /// Recursive search over the inclusive range startIndex..endIndex; a miss returns the
        /// complement of the insert position. For keys A,C,E and key D: middle 1 (C) is smaller,
        /// then the range 2..2 finds E larger, so the result is ~2.
        /// </summary>
        private int BinarySearch(string key, int startIndex, int endIndex)
        {
            int middle = (startIndex + endIndex) / 2;
            int diff = Compare(key, middle);
            if (diff == 0)
                return middle;
            else if (diff < 0)
            {
                if (startIndex < middle)
                    return BinarySearch(key, startIndex, middle - 1);
                else
                    return ~middle;
            }
            else
            {
                if (middle < endIndex)
                    return BinarySearch(key, middle + 1, endIndex);
                else
                    return ~(middle + 1);
            }
        }

        /// <summary>
        /// Inserts a definition at the specified index. If list is sorted the item is added.
        /// </summary>
        /// <param name="index">The index at which to insert</param>
        /// <param name="item">The item to insert</param>
        public virtual void Insert(int index, T item)
        {
            // In a sorted collection the given index is ignored and the item goes where its key
            // sorts.
            if (IsSorted)
            {
                Add(item);
                return;
            }
            VerifyItem(item);
            _list.Insert(index, item);
            // Items from the insert position onwards shift up by one before the new key is
            // recorded, so the new entry is not shifted with them.
            UpdateIndexes(index, 1);
            _keys.Add(item.Key, index);
        }

        /// <summary>
        /// Removes an item at the given index.
        /// </summary>
        /// <param name="index">The index at which the removal must occur</param>
        public virtual void RemoveAt(int index)
        {
            // An index out of range is ignored silently instead of throwing.
            if (index >= 0 && index < Count)
            {
                string key = this[index].Key;
                _list.RemoveAt(index);
                if (!IsSorted)
                {
                    _keys.Remove(key);
                    // Items after the removed one move down by one; the removed key is already
                    // gone from the hashtable.
                    UpdateIndexes(index + 1, -1);
                }
            }
        }

        /// <summary>
        /// Adds difference to every recorded index at or above minIndex. The keys are collected
        /// first because the hashtable cannot be changed while it is being enumerated.
        /// </summary>
        private void UpdateIndexes(int minIndex, int difference)
        {
            if (_keys != null)
            {
                IDictionaryEnumerator enumerator = _keys.GetEnumerator();
                List<string> updateKeys = new List<string>();
                enumerator.Reset();
                while (enumerator.MoveNext())
                {
                    if ((int)enumerator.Value >= minIndex)
                        updateKeys.Add((string)enumerator.Key);
                }
                for (int i = 0; i < updateKeys.Count; i++)
                {
                    // IndexOf reads the old stored index from the hashtable, since the collection
                    // is unsorted whenever the hashtable exists.
                    int oldIndex = IndexOf(updateKeys[i]);
                    if (oldIndex > -1)
                    {
                        _keys.Remove(updateKeys[i]);
                        _keys.Add(updateKeys[i], oldIndex + difference);
                    }
                }
            }
        }

        #endregion Methods

        #region IList<T> Members

        /// <summary>
        /// Gets the item at the given index.
        /// </summary>
        /// <param name="index">The index at which to retrieve the item</param>
        /// <returns>The item of interest</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The index must be within range of the collection</exception>
        public virtual T this[int index]
        {
            get{ return _list[index]; }
            set 
            {
                // Throws when the new key already exists at another index; true means the same key
                // is at this index, so the item is replaced in place.
                if (VerifyItem(value, index))
                {
                    //if item exists in collection at index it may be replaced
                    _list[index] = value;
                }
                else
                {
                    // An out-of-range index is ignored silently instead of throwing.
                    if (index >= 0 && index < Count)
                    {
                        // In a sorted list the replacement is re-added where its key sorts, so it
                        // may not end up at this index.
                        if (IsSorted)
                        {
                            RemoveAt(index);
                            Add(value);
                        }
                        else
                        {
                            _keys.Remove(_list[index].Key);
                            _keys.Add(value.Key, index);
                            _list[index] = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an item at the end of the list.
        /// </summary>
        /// <param name="item">The item to add</param>
        public virtual void Add(T item)
        {
            // VerifyItem already throws on a duplicate, so the later duplicate check in the sorted
            // branch is a second guard.
            VerifyItem(item);
            if (IsSorted)
            {
                int index = BinarySearch(item.Key);
                if (index >= 0)
                    throw new ArgumentException(string.Format("Key {0} already in collection", item.Key));
                // BinarySearch gives the complement of the insert position when the key is
                // missing, and this keeps the list in order.
                _list.Insert(~index, item);
            }
            else
            {
                _list.Add(item);
                // The new item is last, so its index is Count - 1 once it has been added.
                _keys.Add(item.Key, Count - 1);
            }
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public virtual void Clear()
        {
            _list.Clear();
            // _keys is null in a sorted collection.
            if (_keys != null)
                _keys.Clear();
        }

        /// <summary>
        /// Checks if the list contains the given item.
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True if the item is found</returns>
        public bool Contains(T item)
        {
            return (IndexOf(item) >= 0);
        }

        /// <summary>
        /// Copies the list to an array.
        /// </summary>
        /// <param name="array">The destination list</param>
        /// <param name="arrayIndex">The startindex of the destination array</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // Items are copied straight from the underlying list with no conversion.
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Gets a value indicating if the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the given item from the collection.
        /// </summary>
        /// <param name="item">The item to remove</param>
        /// <returns>True if the item is found and removed</returns>
        public virtual bool Remove(T item)
        {
            if (item != null)
            {
                int index = IndexOf(item.Key);
                if (index >= 0)
                    RemoveAt(index);
                return index >= 0;
            }
            return false;
        }

        /// <summary>
        /// Removes an item from the collection with control over triggering events.
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="fireEvent">Set to true will trigger the event - this parameter is ignored</param>
        /// <returns>True if the item is found and removed otherwise false</returns>
        public virtual bool Remove(T item, bool fireEvent)
        {
            // fireEvent is never used; this behaves exactly like Remove(T).
            if (item != null)
            {
                int index = IndexOf(item.Key);
                if (index >= 0)
                    RemoveAt(index);
                return index >= 0;
            }
            return false;
        }

        /// <summary>
        /// Gets the strongly typed enumerator.
        /// </summary>
        /// <returns>The enumerator to use</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The underlying list's own enumerator is returned, so changing the collection during
            // a loop follows that list's rules.
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Gets the generic enumerator.
        /// </summary>
        /// <returns>The enumerator to use</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        #endregion
    }
}
