/*
 * Base for serializable, identifiable collections whose items belong to a prepared meta entity.
 * The collection remembers the owning entity and passes it to each item. Setting MetaEntity
 * updates every item already stored, and Add stamps each new item. As a result, items end up with
 * the same owner whether they were added before or after the owner was set.
 */
using System;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
    public abstract class IdentifiableSerializableMetaEntityCollection<T, IT> : IdentifiableSerializableObjectCollection<T, IT>
        where T : MetaEntityItem, IT, IIdentifiableObject
    {
        #region Private fields

        /// <summary>
        /// The owning entity that is copied into each item; it is null until someone sets it.
        /// </summary>
        BasePreparedMetaEntity _metaEntity;

        #endregion

        #region Object lifecycle methods

        internal IdentifiableSerializableMetaEntityCollection()
        {
        }

        internal IdentifiableSerializableMetaEntityCollection(bool isSorted)
            : base(isSorted)
        {
        }

        internal IdentifiableSerializableMetaEntityCollection(IdentifiableCollection<T> identifiableList)
            : base(identifiableList)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the value of the MetaEntity property.
        /// </summary>
        public BasePreparedMetaEntity MetaEntity
        {
            get { return _metaEntity; }
            set
            {
                _metaEntity = value;
                // Existing items are updated here, because Add only stamps items when they arrive.
                foreach (T item in Items)
                {
                    item.MetaEntity = value;
                }
            }
        }

        #endregion



        #region Collection type independent methods

        #region Add methods

        public override void Add(IT item)
        {
            // Items that are not T, null included, are dropped without any error; derived
            // collections that override Add may throw instead.
            T ctItem = item as T;
            if (ctItem != null)
            {
                ctItem.MetaEntity = this.MetaEntity;
                base.Add(ctItem);
            }
        }


        #endregion

        #endregion
    }
}
