using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// A list of properties objects that is cloned item by item. Items take the list's type
    /// context provider, so their expressions see the owner's context.
    /// </summary>
    public class CloneablePropertiesObjectList<T> : List<T>, ICloneable
        where T : TypeContextPropertiesObject, ICloneable
    {
        private IProvideTypeContext _typeContextProvider;

        public IProvideTypeContext TypeContextProvider
        {
            get { return _typeContextProvider; }
            set
            {
                _typeContextProvider = value;
                foreach (T item in this)
                    item.TypeContextProvider = value;
            }
        }

        /// <summary>
        /// Items added while a provider is set take that provider.
        /// </summary>
        public new void Add(T item)
        {
            if (item != null && _typeContextProvider != null)
                item.TypeContextProvider = _typeContextProvider;
            base.Add(item);
        }

        /// <summary>
        /// Create an instance of the specific type of the cloneable object list.
        /// </summary>
        protected virtual CloneablePropertiesObjectList<T> Create()
        {
            return new CloneablePropertiesObjectList<T>();
        }

        public object Clone()
        {
            CloneablePropertiesObjectList<T> target = Create();
            target.TypeContextProvider = TypeContextProvider;
            foreach (T item in this)
                target.Add(item == null ? null : (T)item.Clone());
            return target;
        }
    }

    /// <summary>
    /// A property holding a list of the given list type; it starts with an empty list.
    /// </summary>
    public class CloneablePropertiesObjectListPropertyEx<T, TList> : Property<TList>
        where T : TypeContextPropertiesObject, ICloneable
        where TList : CloneablePropertiesObjectList<T>, new()
    {
        public CloneablePropertiesObjectListPropertyEx()
            : base(new TList())
        {
        }
    }

    /// <summary>
    /// A property holding a plain cloneable list of properties objects.
    /// </summary>
    public class CloneablePropertiesObjectListProperty<T> : CloneablePropertiesObjectListPropertyEx<T, CloneablePropertiesObjectList<T>>
        where T : TypeContextPropertiesObject, ICloneable
    {
    }
}
