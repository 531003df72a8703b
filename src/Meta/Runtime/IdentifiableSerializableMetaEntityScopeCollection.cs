/*
 * Adds an object scope on top of meta-entity ownership for collections whose items are
 * MetaEntityScopeItem. The ObjectScope setter pushes the scope into all stored items. Add sets the
 * scope on each new item and then hands it to the base Add, which also sets MetaEntity. Unlike the
 * base Add, an item that is not T throws ArgumentNullException. The collection also exposes its
 * MetaEntity through IMetaEntityItem.
 */
using System;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal abstract class IdentifiableSerializableMetaEntityScopeCollection<T, IT> : IdentifiableSerializableMetaEntityCollection<T, IT>, IMetaEntityScopeItem
        where T : MetaEntityScopeItem, IT, IIdentifiableObject
    {
        #region Private fields

        /// <summary>
        /// The scope given to every item; it is null until set.
        /// </summary>
        IObjectScope _objectScope;

        #endregion

        #region Object lifecycle methods

        internal IdentifiableSerializableMetaEntityScopeCollection()
        {
        }

        internal IdentifiableSerializableMetaEntityScopeCollection(bool isSorted)
            : base(isSorted)
        {
        }

        internal IdentifiableSerializableMetaEntityScopeCollection(IdentifiableCollection<T> identifiableList)
            : base(identifiableList)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the value of the ObjectScope property.
        /// </summary>
        public IObjectScope ObjectScope
        {
            get { return _objectScope; }
            // Only code in the same assembly can change the scope, and each change is pushed to
            // every stored item.
            internal set
            {
                _objectScope = value;
                foreach (T item in Items)
                {
                    item.ObjectScope = value;
                }
            }
        }

        #endregion

        #region Add methods

        public override void Add(IT item)
        {
            T ctItem = item as T;
            // A null item, or one that is not T, is reported as ArgumentNullException rather than
            // being ignored as in the base Add.
            if (ctItem == null)
            {
                throw new ArgumentNullException("item");
            }
            else
            {
                ctItem.ObjectScope = this.ObjectScope;
                base.Add(item);
            }
        }

        #endregion

        #region IMetaEntityScopeItem Members

        /// <summary>
        /// Explicit implementation that returns the MetaEntity property under the
        /// IBasePreparedMetaEntity type.
        /// </summary>
        IBasePreparedMetaEntity IMetaEntityItem.MetaEntity
        {
            get { return this.MetaEntity; }
        }


        #endregion
    }
}
