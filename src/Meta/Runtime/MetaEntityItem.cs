/*
 * Base classes for items that belong to a prepared meta entity. MetaEntityItem stores the owner,
 * and MetaEntity is virtual so that derived items can pass the owner on to their own parts, as
 * SpecialAnswerDefinition does. MetaEntityScopeItem adds an object scope in the same style.
 */
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;
using Model = PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime
{
    public abstract class MetaEntityItem : SerializableObject, IMetaEntityItem
    {
        #region Private fields

        /// <summary>
        /// The owner is set by collections in their Add methods and MetaEntity setters.
        /// </summary>
        BasePreparedMetaEntity _metaEntity;

        #endregion

        #region Public propertie

        /// <summary>
        /// Gets the value of the MetaEntity property.
        /// </summary>
        public virtual BasePreparedMetaEntity MetaEntity
        {
            get { return _metaEntity; }
            set { _metaEntity = value; }
        }

        #endregion

        #region Internal type specific properties

        /// <summary>
        /// Null when there is no owner or when the owner does not implement IHasUsedDatamodels.
        /// </summary>
        internal IHasUsedDatamodels HasUsedDatamodels
        {
            get { return MetaEntity as IHasUsedDatamodels; }
        }

        #endregion

        #region IMetaEntityItem Members

        /// <summary>
        /// Explicit interface implementation that exposes the same owner under the interface type.
        /// </summary>
        IBasePreparedMetaEntity IMetaEntityItem.MetaEntity
        {
            get { return this.MetaEntity; }
        }

        #endregion
    }

    /// <summary>
    /// Holds an object scope next to the owner; scope collections set it on Add and when their own
    /// scope changes.
    /// </summary>
    public abstract class MetaEntityScopeItem : MetaEntityItem, IMetaEntityScopeItem
    {
        private IObjectScope _objectScope;

        #region Public properties

        /// <summary>
        /// Gets the value of the ObjectScope property.
        /// </summary>
        public virtual IObjectScope ObjectScope
        {
            get { return _objectScope; }
            set { _objectScope = value; }
        }

        #endregion
    }
}
