using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Abstract base class for collections of <see cref="IMetaEntityScopeItem" /> objects.
    /// </summary>
    /// <typeparam name="T">Type of the items in the collection</typeparam>
    /// <typeparam name="IT">Interface type of the items in the collection</typeparam>
    public abstract class SerializableMetaEntityScopeCollection<T, IT> : SerializableMetaEntityCollection<T, IT>, IMetaEntityScopeItem
        where T : MetaEntityScopeItem, IT
    {
        /// <summary>
        /// Scope shared by all items; it is set on each item both on assignment and on Add.
        /// </summary>
        private IObjectScope _objectScope;

        /// <summary>
        /// protected constructor to be called from derived classes
        /// </summary>
        protected SerializableMetaEntityScopeCollection()
            : base()
        {
        }

        /// <summary>
        /// The <see cref="IBlockType" /> or <see cref="IProcedureType" /> object this definition belong to
        /// if  this collection belongs to a prepared block or procedure definition,
        /// An <see cref="IObjectScope" /> otherwise.
        /// </summary>
        /// <remarks>
        /// Assiging a value to this properywill assign the same value to all items in this collection.
        /// </remarks>
        public IObjectScope ObjectScope
        {
            get { return _objectScope; }
            set
            {
                _objectScope = value;
                // Existing items are rescoped, so the scope may be assigned before or after items
                // are added.
                foreach (T item in Items)
                {
                    item.ObjectScope = value;
                }
            }
        }

        /// <summary>
        /// Adds the specified item to the end of the collection.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="item" /> is <c>null</c></exception>
        /// <param name="item">item to be added</param>
        public override void Add(IT item)
        {
            // Non-T items are reported as a null argument, as in the base Add.
            T tItem = item as T;
            if (tItem == null)
            {
                throw new System.ArgumentNullException("item");
            }
            // The scope is set before base.Add, which in turn sets the meta entity.
            tItem.ObjectScope = ObjectScope;
            base.Add(item);
        }
    }
}
