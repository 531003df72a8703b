using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a base implementation of a collection of objects that have an identifier (defined in an interface) supports serialization and allows for access to an item by index or identification.
    /// Identification uses a string key where uppercase and lowercase are ignored. Currently limited implementation as the indexoperator and
    /// <see cref="IIdentifiableObject"/> does not define setter for the key.
    /// </summary>
    /// <typeparam name="T">The type of the concrete items this collection holds, must implement the interface <typeparamref name="IT"/></typeparam>
    /// <typeparam name="IT">The interface of the concrete items this collection holds which has <see cref="IIdentifiableObject.Key"/></typeparam>
    public abstract class IdentifiableSerializableObjectCollection<T, IT> : SerializableObjectCollection<T, IT>, IReplaceKey where T : SerializableObject, IT, IIdentifiableObject
    {
        #region Private Fields (1)

        /// <summary>
        /// The same instance is handed to the base class, so this reference and Items share one
        /// storage.
        /// </summary>
        private IdentifiableCollection<T> _identifiableList;

        #endregion Private Fields

        #region Constructors (4)

        /// <summary>
        /// Initializes a new instance of the IdentifiableSerializableObjectCollection class with a default sorted list.
        /// </summary>
        protected IdentifiableSerializableObjectCollection() : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentifiableSerializableObjectCollection class with a default list.
        /// </summary>
        /// <param name="isSorted">Set this to true if the collection is sorted, must maintain sorting afterwards</param>
        protected IdentifiableSerializableObjectCollection(bool isSorted)
            : this(new IdentifiableCollection<T>(new List<T>(), false, isSorted))
        {
        }

        /// <summary>
        /// Initializes a new instance of the IdentifiableSerializableObjectCollection class with a specified <see cref="IdentifiableCollection{T}"/>.
        /// </summary>
        /// <param name="identifiableList">The <see cref="IdentifiableCollection{T}"/> to use for storage</param>
        protected IdentifiableSerializableObjectCollection(IdentifiableCollection<T> identifiableList) : base(identifiableList)
        {
            _identifiableList = identifiableList;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets the underlying <see cref="IdentifiableCollection{T}"/>.
        /// </summary>
        protected IdentifiableCollection<T> IdentifiableItems
        {
            get { return _identifiableList; }
        }

        #endregion Properties

        #region Methods (6)

        // Public Methods (3) 

        /// <summary>
        /// Replaces a key in the collection.
        /// </summary>
        /// <param name="oldKey">Old key</param>
        /// <param name="newKey">New key</param>
        /// <returns>True if the key was found and replaced</returns>
        public bool ReplaceKey(string oldKey, string newKey)
        {
            return IdentifiableItems.ReplaceKey(oldKey, newKey);
        }

        /// <summary>
        /// Gets the index by identification.
        /// </summary>
        /// <param name="key">Identification on which the index is searched. Null always results in -1</param>
        /// <returns>The index if the item is found otherwise -1.</returns>
        public virtual int IndexOf(string key)
        {
            return IdentifiableItems.IndexOf(key);
        }

        // Protected Internal Methods (3) 

        /// <summary>
        /// Adds all the keys in the collection to an already sorted list.
        /// </summary>
        /// <param name="keys">The list containing the keys, sorted</param>
        protected internal void AddSortedKeys(List<string> keys)
        {
            foreach (T def in Items)
            {
                AddSortedKey(keys, def);
            }
        }

        /// <summary>
        /// Adds the key in the item to an already sorted list.
        /// </summary>
        /// <param name="keys">The list containing the keys, sorted</param>
        /// <param name="def">The item with a key to be added</param>
        protected internal void AddSortedKey(List<string> keys, T def)
        {
            // The list is searched and extended ignoring case, so the keys must already be sorted
            // with the same comparer for the binary search to hold.
            int index = keys.BinarySearch(def.Key, StringComparer.OrdinalIgnoreCase);
            // A key already present, in any case, is not added again, so the list holds each key
            // once.
            if (index < 0)
                keys.Insert(~index, def.Key);
        }

        // Protected Methods (1) 

        /// <summary>
        /// Gets a list of the keys in the defined items.
        /// </summary>
        /// <returns>The resulting list</returns>
        protected IEnumerable<string> GetSortedKeys()
        {
            List<string> keys = new List<string>();
            AddSortedKeys(keys);
            return keys;
        }

        #endregion Methods
    }
}
