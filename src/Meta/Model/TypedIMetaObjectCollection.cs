/*
 * Implements a list of metaobjects, typed by an interface, that stores the concrete objects in the
 * object's own children container. Add, Insert and the indexer first attach each item to the
 * collection's data model context and node id collection, and optionally to its definitions and
 * settings contexts. Removal and Clear detach items with ClearContext first. Context changes,
 * change-event switching, XML writing and validation are passed on to each item in index order.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
using System;
using System.Collections.Generic;
using System.Xml;
using SysGlobal = System.Globalization;

namespace PritaNor.Blaise.Meta.Model
{
    internal abstract class TypedIMetaObjectCollection<T, IT> : MetaObject, IList<IT>, IMetaObjectCollection
        where T : MetaObject, IT
        where IT : IMetaObject
    {
        private InterfaceCollection<T, IT> _list;

        /// <summary>
        /// Set once by the constructor; they decide whether definitions and settings contexts are
        /// copied to items, both on insertion and when the collection's own context changes.
        /// </summary>
        private bool _copyDefinitionsContext;
        private bool _copySettingsContext;

        protected TypedIMetaObjectCollection() : this( true, true ) { }

        protected TypedIMetaObjectCollection(bool copyDefinitionsContext, bool CopySettingsContext)
        {
            // InitChildren must run first, so that CreateChildren has produced the container that
            // the list wraps.
            InitChildren();
            _list = new InterfaceCollection<T, IT>(ContainerChildren);
            _copyDefinitionsContext = copyDefinitionsContext;
            _copySettingsContext = CopySettingsContext;

        }

        /// <summary>
        /// ContainerChildren casts the children to this type, so overrides must keep returning a
        /// MetaObjectContainer&lt;T&gt;.
        /// </summary>
        protected override MetaObjectCollection CreateChildren()
        {
            return new MetaObjectContainer<T>();
        }

        /// <summary>
        /// With unlessIsEmpty true, an empty collection writes no element at all rather than an
        /// empty one.
        /// </summary>
        protected internal virtual void WriteXml(XmlWriter writer, IDocumentSettings settings, bool unlessIsEmpty)
        {
            if (!unlessIsEmpty || Count > 0)
            {
                WriteXml(writer, settings);
            }
        }

        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            for (Int32 i = 0; i < Count; i++)
            {
                GetItem(i).WriteXml(writer, settings);
            }
        }

        protected internal override void InitXmlElements()
        {
            base.InitXmlElements();

            // Clear detaches the existing items before the collection is read anew.
            Clear();
        }

        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);

            if (_copyDefinitionsContext)
            {
                for (Int32 i = 0; i < Count; i++)
                {
                    GetItem(i).SetDefinitionsContext(value);
                }
            }
        }

        /// <summary>
        /// Function SetSettingsContext() may only be used by the framework; internal for testing.
        /// </summary>
        internal override void SetSettingsContext(ISettingsContext value)
        {
            base.SetSettingsContext(value);

            // MetaObject.SetSettingsContext() zet nu ook children in collections.
            if (_copySettingsContext)
            {
                for (Int32 i = 0; i < Count; i++)
                {
                    GetItem(i).SetSettingsContext(value);
                }
            }
        }

        /// <summary>
        /// Gets/sets whether events should be fired when changes are made to properties (if any) of this collection.
        /// </summary>
        internal override bool IsChangeEventEnabled
        {
            get
            {
                return base.IsChangeEventEnabled;
            }
            set
            {
                // Passes the flag to every current item; items added afterwards are not switched
                // by this setter.
                base.IsChangeEventEnabled = value;

                for (int i = 0; i < Count; i++)
                {
                    GetItem(i).IsChangeEventEnabled = value;
                }
            }
        }

        internal T GetItem(Int32 index)
        {
            return Items[index];
        }

        internal IList<T> Items
        {
            get
            {
                return _list.Items;
            }
        }

        /// <summary>
        /// Items that are not T are stored without any context. The data model context and node id
        /// collection are always copied, and the definitions and settings contexts only when the
        /// constructor flags allow it.
        /// </summary>
        internal virtual void SetContext(IT item)
        {
            T meta = item as T;
            if (meta != null)
            {
                meta.SetDataModelContext(MainContext);
                meta.SetNodeIdObjectCollection(NodeIdObjectCollection as INodeIdObjectCollection);
                if (_copyDefinitionsContext)
                {
                    meta.SetDefinitionsContext(DefinitionsContext);
                }
                if (_copySettingsContext)
                {
                    meta.SetSettingsContext(SettingsContext);
                }
            }
        }

        #region IList<IT> Members

        private static string GetItemName(int index)
        {
            return '[' + index.ToString(SysGlobal.CultureInfo.InvariantCulture) + ']';
        }


        public virtual void RemoveAt(Int32 index)
        {
            Int32 countBefore = Count;
            // The item is detached only for an in-range index, and the removal itself is left to
            // the underlying list; Debug.Assert then checks that the count dropped.
            if (index >= 0 && index < Count)
            {
                if (GetItem(index) != null)
                {
                    GetItem(index).ClearContext();
                }
            }

            _list.RemoveAt(index);

            Int32 countAfter = Count;
            System.Diagnostics.Debug.Assert(countAfter < countBefore || countBefore == 0);
        }

        public virtual IT this[Int32 index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                // The replaced item is detached before the new one receives this collection's
                // contexts and takes its slot.
                if (index >= 0 && index < Count)
                {
                    if (GetItem(index) != null)
                    {
                        GetItem(index).ClearContext();
                    }
                }

                SetContext(value);

                _list[index] = value;
            }
        }
        public virtual Int32 IndexOf(IT item)
        {
            // Items that are not T are looked up as null.
            return _list.IndexOf(item as T);
        }

        public virtual void Insert(Int32 index, IT item)
        {
            SetContext(item);

            _list.Insert(index, item);
        }

        #endregion

        #region ICollection<IT> Members

        public virtual void Add(IT item)
        {
            SetContext(item);

            _list.Add(item);
        }

        public virtual void Clear()
        {
            Int32 countBefore = Count;
            // Every item is detached before the underlying list is emptied.
            for (int i = 0; i < Count; i++)
            {
                T meta = GetItem(i);
                if (meta != null)
                {
                    meta.ClearContext();
                }
            }

            _list.Clear();
        }

        public Boolean Contains(IT item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(IT[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public Int32 Count
        {
            get { return _list.Count; }
        }

        public Boolean IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        public virtual Boolean Remove(IT item)
        {
            // The item is detached before the underlying list removes it.
            T meta = item as T;
            if (meta != null)
            {
                meta.ClearContext();
            }

            return _list.Remove(item);
        }

        #endregion
        #region IEnumerable<IT> Members

        public IEnumerator<IT> GetEnumerator()
        {
            // Enumerates the stored T items, which the wrapper converts to IT.
            return new EnumeratorConvertor<T, IT>(_list.Items.GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion


        /// <summary>
        /// Function Validate() SHOULD be defined by objects that implement IValidatable.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            for (Int32 i = 0; i < Count; i++)
            {
                // Each item is validated as a child named by its index, formatted in the current
                // culture.
                ValidateChild(this[i], i.ToString(SysGlobal.CultureInfo.CurrentCulture), i);
            }
        }

        internal void AddChildNotValidError(Int32 childIndex)
        {
            AddChildNotValidError(childIndex, childIndex.ToString(SysGlobal.CultureInfo.CurrentCulture));
        }

        internal void AddValidationError(String message, Int32 childIndex)
        {
            // An out-of-range index is ignored; otherwise the message goes to the item, and the
            // collection records that the child is not valid.
            if (childIndex >= 0 && childIndex < Count)
            {
                GetItem(childIndex).AddValidationError(message);
                AddChildNotValidError(childIndex);
            }
        }

        internal MetaObjectContainer<T> ContainerChildren
        {
            get { return _children as MetaObjectContainer<T>; }
        }

        /// <summary>
        /// Child navigation is delegated to the children container.
        /// </summary>
        public override IMetaObject FirstChild
        {
            get
            {
                return ContainerChildren.FirstChild;
            }
        }

        public IMetaObject NextChild(IMetaObject current)
        {
            return ContainerChildren.NextChild(current);
        }

        public IMetaObject PreviousChild(IMetaObject current)
        {
            return ContainerChildren.PreviousChild(current);
        }
    }
}
