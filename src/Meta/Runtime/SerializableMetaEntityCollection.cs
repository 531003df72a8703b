using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Abstract base class for collections of <see cref="IMetaEntityItem" /> objects.
    /// </summary>
    /// <typeparam name="T">Type of the items in the collection</typeparam>
    /// <typeparam name="IT">Interface type of the items in the collection</typeparam>
    public abstract class SerializableMetaEntityCollection<T, IT> : SerializableObjectCollection<T, IT>, IMetaEntityItem where T : MetaEntityItem, IT
    {
        /// <summary>
        /// Owning entity; it is pushed onto every item when the property is set and onto each item
        /// as it is added.
        /// </summary>
        private BasePreparedMetaEntity _metaEntity;

        /// <summary>
        /// protected constructor to be called from derived classes.
        /// </summary>
        internal SerializableMetaEntityCollection()
            : base()
        {
        }

        /// <summary>
        /// The entity this object belongs to. Changing the value of this property 
        /// will cause all currently defined items to have the new value for this property. .
        /// </summary>
        public BasePreparedMetaEntity MetaEntity
        {
            get { return _metaEntity; }
            set
            {
                _metaEntity = value;
                // Items added before the entity was known receive it here, so assignment order
                // between items and entity does not matter.
                foreach (T item in Items)
                {
                    item.MetaEntity = value;
                }
            }
        }

        public override void Add(IT item)
        {
            // An item that is not of the concrete type T is rejected with the same exception as a
            // null item.
            T tItem = item as T;
            if (tItem == null)
            {
                throw new System.ArgumentNullException("item");
            }
            // The item takes the collection's current entity, which may still be null until
            // MetaEntity is set.
            tItem.MetaEntity = _metaEntity;
            base.Add(item);
        }

        IBasePreparedMetaEntity IMetaEntityItem.MetaEntity
        {
            get { return MetaEntity; }
        }
    }
}
