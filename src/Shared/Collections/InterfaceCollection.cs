using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a collection where a subset of members can be accessed with an interface type.
    /// </summary>
    /// <typeparam name="T">The concrete type of the actual collection <see cref="IClassCollection{T}"/></typeparam>
    /// <typeparam name="IT">The interface type of the collection members that can be accessed through this interface</typeparam>
    public class InterfaceCollection<T, IT> : IList<IT> where T : class, IT
    {
        #region Private Fields (1)

        /// <summary>
        /// The list is wrapped, not copied; changes made through either side are seen by both.
        /// </summary>
        private IList<T> _list;

        #endregion Private Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the InterfaceCollection class.
        /// </summary>
        /// <param name="list">The underlying list that will be wrapped</param>
        public InterfaceCollection(IList<T> list)
        {
            _list = list;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets the items of <typeparamref name="T"/> inderlying this <typeparamref name="IT"/> collection.
        /// </summary>
        public IList<T> Items
        {
            get { return _list; }
        }

        #endregion Properties

        #region IList<IT> Members

        /// <summary>
        /// Retrieves the index of the given item.
        /// </summary>
        /// <param name="item">The item being searched in the collection</param>
        /// <returns>The index of the found item, -1 if the item is not found or not of type <typeparamref name="T"/></returns>
        public int IndexOf(IT item)
        {
            // An item that is not a T becomes null, and the lookup then searches for null.
            return _list.IndexOf(item as T);
        }

        /// <summary>
        /// Inserts an item of interface type <typeparamref name="IT"/> if it is of type <typeparamref name="T"/>.
        /// </summary>
        /// <param name="index">The index at which to insert</param>
        /// <param name="item">The item of desired type to insert</param>
        public virtual void Insert(int index, IT item)
        {
            // An item that is not a T is dropped silently with no exception.
            T cItem = item as T;
            if (cItem != null)
                _list.Insert(index, cItem);
        }

        /// <summary>
        /// Removes the element at the given index.
        /// </summary>
        /// <param name="index">The index of the item to remove</param>
        public virtual void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        /// <summary>
        /// Gets an item of the desired interface type.
        /// </summary>
        /// <param name="index">The index of the item to retrieve</param>
        /// <returns>The item as <typeparamref name="IT"/></returns>
        public virtual IT this[int index]
        {
            get { return _list[index]; }
            set 
            {
                // A value that is not a T, or null, leaves the slot unchanged without any error.
                T cValue = value as T;
                if (cValue != null)
                    _list[index] = cValue;
            }
        }

        /// <summary>
        /// Adds a wrapped item of the desired item of interface type <typeparamref name="IT"/> if it is of type <typeparamref name="T"/>.
        /// </summary>
        /// <param name="item">The item to be added if it is of type <typeparamref name="T"/></param>
        public virtual void Add(IT item)
        {
            // Items that are not a T, and null, are skipped silently, so Count may not grow.
            T cItem = item as T;
            if (cItem!= null)
            {
                _list.Add(cItem);
            }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public virtual void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// Checks if the given item is present in the collection.
        /// </summary>
        /// <param name="item">The item to search as <typeparamref name="IT"/></param>
        /// <returns>True of the item is present as <typeparamref name="T"/></returns>
        /// <remarks>This is somewhat weird if somewhat coherent behaviour as an identical item defined as <typeparamref name="T"/> won't be found.</remarks>
        public bool Contains(IT item)
        {
            T cItem = item as T;
            return (cItem != null) && _list.Contains(cItem);
        }

        /// <summary>
        /// Copies the collection to the specified array.
        /// </summary>
        /// <param name="array">The destination array</param>
        /// <param name="arrayIndex">The startindex of the copy</param>
        public void CopyTo(IT[] array, int arrayIndex)
        {
            // The array must have room for Count items from arrayIndex, otherwise the copy fails
            // partway through with items already written.
            for (int i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        /// <summary>
        /// Gets the count of the underlying collection.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            // Read-only status comes from the wrapped list.
            get { return _list.IsReadOnly; }
        }

        /// <summary>
        /// Removes an item.
        /// </summary>
        /// <param name="item">The item to be removed</param>
        /// <returns>True of the item is present and removed</returns>
        /// <remarks>An identical item order <typeparamref name="T"/> will not be removed.</remarks>
        public virtual bool Remove(IT item)
        {
            T cItem = item as T;
            return (cItem != null) && _list.Remove(cItem);
        }

        /// <summary>
        /// Gets an enumerator.
        /// </summary>
        /// <returns>An enumerator over the collection that wraps the underlying enumerator</returns>
        public IEnumerator<IT> GetEnumerator()
        {
            // A new converting enumerator is made on each call, so loops over this collection stay
            // independent.
            return new EnumeratorConvertor<T, IT>(_list.GetEnumerator());
        }

        /// <summary>
        /// Gets a backwardly compatible enumerator.
        /// </summary>
        /// <returns>A backwardly compatible enumerator over the collection that wraps the underlying enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic path skips the converter because the items are already objects.
            return ((IEnumerable)_list).GetEnumerator();
        }
        #endregion
    }
}
