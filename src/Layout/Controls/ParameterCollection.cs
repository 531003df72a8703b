/*
 * Wraps a list of parameters behind both the generic and non-generic list interfaces for one
 * template. Items added through Add, Insert, the indexer, CopyFrom and their non-generic forms
 * pass through InitItem. InitItem rejects null, replaces an empty or already-used name with a
 * generated one, and attaches the collection's template. Add, Insert, the indexer, RemoveAt,
 * Remove, Clear and CopyFrom raise PropertyChanged with the name "Count" when they change the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ParameterCollection : IList<Parameter>, ICollection<Parameter>, IEnumerable<Parameter>, IEnumerable, IList, ICollection
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        
        internal ParameterCollection(Template parent)
        {
            _parent = parent;
            _list = new List<Parameter>();
        }

      
        /// <summary>
        /// Setting the parent also hands it to every parameter already held, so their checks and
        /// lookups use the new template.
        /// </summary>
        internal Template Parent
        {
            get { return _parent; }
            set 
            {
                _parent = value;
                foreach (Parameter p in this)
                {
                    p.Parent = _parent;
                }
            }
        }

        List<Parameter> _list;
        Template _parent;

        /// <summary>
        /// An empty name, or one already used in the collection (compared case-insensitively), is
        /// replaced by the first free "param" name counting from one past the current count. For
        /// example, adding to a list of two tries "param3" first.
        /// </summary>
        private void InitItem(Parameter item)
        {
            if (item == null) throw new ArgumentNullException("item");
            
            if (!IsValidName(item.Name.TypedValue))
            {
                item.Name.TypedValue = GetValidName(1 + Count);
            }

            if (_parent != null) item.Parent = _parent;
        }

        /// <summary>
        /// Tries the prefix plus the index and recurses upward until a name passes IsValidName; if
        /// "param3" is taken it tries "param4", and so on.
        /// </summary>
        private string GetValidName(int index)
        {
            string prefix = "param";
            string name = prefix + index.ToString();
            if (IsValidName(name)) return name;
            return GetValidName(index + 1);
        }

        /// <summary>
        /// Check if a name is valid in the context of this collection
        /// </summary>
        public bool IsValidName(string name)
        {
            // Names are compared ordinally ignoring case, so "Param1" clashes with "param1"; null
            // or empty is never valid.
            if (string.IsNullOrEmpty(name)) return false;
            foreach (Parameter p in this)
            {
                if (StringComparer.OrdinalIgnoreCase.Equals(name, p.Name.TypedValue))
                {
                    return false;
                }
            }
            return true;
        }

        #region IList<Parameter> Members

        /// <summary>
        /// Get the index of a parameter in this collection
        /// </summary>
        public int IndexOf(Parameter item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, Parameter item)
        {
            InitItem(item);

            _list.Insert(index, item);

            NotifyChangeIfNeeded(true);
        }

        public void RemoveAt(int index)
        {
            int count = Count;
            _list.RemoveAt(index);
            NotifyChangeIfNeeded(Count != count);
        }

        public Parameter this[int index]
        {
            get
            {
                return _list[index];
            }
            // Replacing an item raises the Count notification even though the count is unchanged.
            set
            {
                InitItem(value);

                _list[index] = value;

                NotifyChangeIfNeeded(true);
            }
        }

        #endregion

        #region ICollection<Parameter> Members

        public void Add(Parameter item)
        {
            InitItem(item);

            _list.Add(item);

            NotifyChangeIfNeeded(true);
        }

        public void Clear()
        {
            int count = _list.Count;
            _list.Clear();
            NotifyChangeIfNeeded(count > 0);
        }

        /// <summary>
        /// Every caller leaves the property name at its default, so listeners always see "Count";
        /// nothing is raised when changed is false or no handler is attached.
        /// </summary>
        private void NotifyChangeIfNeeded(bool changed = true, string propertyName = "Count")
        {
            if (changed && PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool Contains(Parameter item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(Parameter[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Parameter item)
        {
            bool b = _list.Remove(item);
            NotifyChangeIfNeeded(b);
            return b;
        }

        #endregion

        #region IEnumerable<Parameter> Members

        public IEnumerator<Parameter> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_list).GetEnumerator();
        }

        #endregion

        #region IList Members

        int IList.Add(object value)
        {
            // The count before adding is the index the appended item takes.
            int i = Count;
            Add(AsParameter(value));
            return i;
        }

        bool IList.Contains(object value)
        {
            return AsIList.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return AsIList.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, AsParameter(value));
        }

        bool IList.IsFixedSize
        {
            get { return AsIList.IsFixedSize; }
        }

        void IList.Remove(object value)
        {
            AsIList.Remove(value);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = AsParameter(value);
            }
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            AsIList.CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return AsIList.IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return AsIList.SyncRoot; }
        }

        #endregion

        private IList AsIList
        {
            get { return _list; }
        }

        private static Parameter AsParameter(object value)
        {
            Parameter r = value as Parameter;
            
            // Null also fails the type test, so it throws ArgumentException here rather than
            // reaching InitItem.
            if (!(value is Parameter))
            {
                throw new ArgumentException("Parameter expected");
            }
            
            return r;
        }

        /// <summary>
        /// Clears the target, then adds clones through its Add, so the copies are attached to the
        /// target's template and follow its naming rules.
        /// </summary>
        public void CopyTo(ParameterCollection target)
        {
            target.Clear();
            foreach (Parameter p in this)
            {
                target.Add(p.Clone() as Parameter);
            }
        }

        /// <summary>
        /// Recreate the elements of this collection from another list
        /// </summary>
        public void CopyFrom(IEnumerable<Parameter> source)
        {
            // Takes the given parameter objects themselves rather than copies, initialising each
            // as Add does. A single notification is raised at the end when the list was or becomes
            // non-empty, and a null source just empties the collection.
            int count = Count;
            _list.Clear();
            if (source != null)
            {
                foreach (Parameter item in source)
                {
                    InitItem(item);
                    _list.Add(item);
                }
            }
            NotifyChangeIfNeeded(count > 0 || Count > 0);
        }
    }
}
