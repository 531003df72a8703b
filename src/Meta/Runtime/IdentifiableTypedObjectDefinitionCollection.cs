/*
 * Object definition collection that accepts only items of type T, which also carry an object
 * scope. Add sets both MetaEntity and ObjectScope before handing the item to
 * IdentifiableObjectCollection.Add, which sets MetaEntity again and stores the item. Setting
 * ObjectScope pushes the new scope to every stored item.
 */
using System;
using Model = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class IdentifiableTypedObjectDefinitionCollection<T> : IdentifiableObjectCollection
            where T : TypedObjectScopeDefinition
            , IObjectDefinition
    {
        /// <summary>
        /// A scope separate from any scope the base classes hold; items receive it through Add and
        /// through the setter below.
        /// </summary>
        private IObjectScope _objectScope;

        /// <summary>
        /// Object lifecycle methods
        /// </summary>
        internal IdentifiableTypedObjectDefinitionCollection(ObjectStructure objectStructure)
            : base(objectStructure)
        {
        }

        #region Public properties

        /// <summary>
        /// Gets the value of the ObjectScope property.
        /// </summary>
        internal virtual IObjectScope ObjectScope
        {
            // Virtual so that derived collections can supply the scope differently.
            get { return _objectScope; }
            set
            {
                _objectScope = value;
                // Each stored item is cast to T; items that came in through this Add are always T.
                foreach (ObjectDefinition item in Items)
                {
                    ((T)item).ObjectScope = value;
                }
            }
        }

        #endregion

        #region Add methods

        public override void Add(IObjectDefinition item)
        {
            // Anything that is not T, null included, throws ArgumentNullException before anything
            // is changed.
            T ctItem = item as T;
            if (ctItem == null)
            {
                throw new ArgumentNullException("item");
            }
            else
            {
                ctItem.MetaEntity = this.MetaEntity;
                ctItem.ObjectScope = this.ObjectScope;
                base.Add(item);
            }
        }

        #endregion
    }
}
