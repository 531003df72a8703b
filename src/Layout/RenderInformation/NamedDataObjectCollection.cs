/*
 * Keeps items in an ordered list, with a case-insensitive map from name to list position kept in
 * step with it. Add and Insert reject null items and duplicate names, and call the InitItem hook
 * before storing. IndexOf and GetItem look names up through the map. The rule is that each item's
 * map entry equals its list position. Names are read only at insertion, so an item renamed later
 * stays indexed under its old name.
 */
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{

    /// <summary>
    /// Base class for collections of NamedDataObjects. This collection keeps an internal dictionary that can
    /// lookup objects in this collection by name. The name is case-insensitive.
    /// </summary>
    public abstract class NamedDataObjectCollection<T> : IEnumerable<T> where T : NamedDataObject
    {
        private List<T> _items;
        /// <summary>
        /// Maps each item name, ignoring case, to its position in _items.
        /// </summary>
        private Dictionary<string, int> _indexes;

        public NamedDataObjectCollection()
        {
            _indexes = new Dictionary<string, int>(System.StringComparer.OrdinalIgnoreCase);
            _items = new List<T>();
        }

        public void Add(T item) 
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            // The duplicate check ignores case, so "Age" and "AGE" collide. A null Name passes
            // this check, because IndexOf returns -1 for null, and then the dictionary assignment
            // below throws ArgumentNullException.
            if (IndexOf(item.Name) >= 0)
            {
                throw new System.ArgumentException("item " + item.Name + " already in collection");
            }
            InitItem(item);
            // The position is recorded before the list add, so it equals the new item's index.
            _indexes[item.Name] = _items.Count;
            _items.Add(item);
        }

        /// <summary>
        /// Hook called for each item before it is stored; subclasses override it to attach to the
        /// item.
        /// </summary>
        protected virtual void InitItem(T item)
        {

        }

        public void Insert(int index, T item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            if (IndexOf(item.Name) >= 0)
            {
                throw new System.ArgumentException("item " + item.Name + " already in collection");
            }
            if (index < 0 || index > Count)
            {
                throw new System.ArgumentException("invalid index");
            }
            // Items at or after the insert point move up by one. For example, with A at 0, B at 1
            // and C at 2, inserting X at 1 moves B to 2 and C to 3, and X takes 1.
            if (index < Count)
            {
                // The keys are gathered first because changing dictionary values while enumerating
                // its Keys throws InvalidOperationException.
                List<string> keys = new List<string>();
                // increment the indexes of the items after the inserted item
                foreach (string key in _indexes.Keys)
                {
                    if (_indexes[key] >= index)
                        keys.Add(key);
                }
                foreach (string key in keys)
                {
                    _indexes[key] = _indexes[key] + 1;
                }
                // set index of new item and insert it
                _indexes[item.Name] = index;

                InitItem(item);
                _items.Insert(index, item);
            }
            else
            {      // Insert(index, item) with index is Count works like Add(item)
                // With index equal to Count, nothing needs to shift, so the call is the same as
                // Add.
                this.Add(item);
            }       
        }

        public int Count 
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Get item from collection with specific index
        /// </summary>
        [DisallowInExpressionAttribute()]
        public T this[int index]
        {
            get { return _items[index]; }
        }

        public void Clear()
        {
            _items.Clear();
            _indexes.Clear();
        }

        public int IndexOf(string name)
        {
            // A null or unknown name gives -1 instead of throwing.
            if ((name != null) && _indexes.ContainsKey(name))
            {
                return _indexes[name];
            }
            return -1;
        }

        public virtual T GetItem(string name)
        {
            int index = IndexOf(name);
            if (index < 0)
            {
                return null;
            }
            return _items[index];
        }


        #region IEnumerable Members

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

    }

}
