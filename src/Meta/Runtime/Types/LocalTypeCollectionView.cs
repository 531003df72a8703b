/*
 * Wraps a LocalTypeCollection for one PreparedDatamodelView. Collections for blocks, arrays,
 * enumerations and sets are handed out as views built from the wrapped collection together with
 * the datamodel view. Every other structure, enumeration, definition lookup, field type name and
 * statement initialisation goes straight to the wrapped collection. The four view fields stay null
 * until GetCollection first asks for them. From then on, GetType for those structures resolves
 * names through the cached views rather than through the raw collection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Runtime;
using RuntimeDefinitions = PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// A view over a local type collection. Block, array, enumeration and set collections are
    /// wrapped once in views tied to the datamodel view and cached; other structures pass straight
    /// through.
    /// </summary>
    internal class LocalTypeCollectionView : ILocalTypeCollection
    {
        /// <summary>
        /// The wrapped collection; every member that does not use a cached view delegates to it.
        /// </summary>
        LocalTypeCollection _localtypes;
        private PreparedDatamodelView _datamodelView;
        /// <summary>
        /// Each view is built at most once per structure by GetCollection and then reused for as
        /// long as this object lives.
        /// </summary>
        private IdentifiableBlockTypeCollectionView _blockTypesView;
        private IdentifiableArrayTypeCollectionView _arrayTypesView;
        private IdentifiableEnumerationTypeCollectionView _enumerationTypesView;
        private IdentifiableSetTypeCollectionView _setTypesView;

        internal LocalTypeCollectionView(LocalTypeCollection localTypes, PreparedDatamodelView datamodelView)
        {
            _localtypes = localTypes;
            _datamodelView = datamodelView;
        }

        #region ILocalTypeCollection Members

        /// <summary>
        /// Answers from the wrapped collection, not from the cached views.
        /// </summary>
        public bool Contains(RuntimeDefinitions.TypeStructure typeStructure)
        {
            return _localtypes.Contains(typeStructure);
        }

        /// <summary>
        /// Routes through the internal overload below, so a missing name throws and block, array,
        /// enumeration and set names resolve through their views.
        /// </summary>
        public IBaseType GetType(IUserTypeName typeName)
        {
            return GetType(typeName.TypeStructure, typeName.Name);
        }

        /// <summary>
        /// Throws when the structure is unknown and also when the name is missing, so callers never
        /// get null.
        /// </summary>
        internal IBaseType GetType(RuntimeDefinitions.TypeStructure typeStructure, string typeName)
        {
            if (!Contains(typeStructure))
            {
                // The exception carries the structure's enum name and the requested type name as
                // its two message arguments.
                string blaiseTypeName = Enum.GetName(typeof(RuntimeDefinitions.TypeStructure), typeStructure);
                throw new BlaiseTranslatableException("Type not found in mapping.", "msgInvalidTypeName", blaiseTypeName, typeName);
            }
            else
            {
                // A name absent from the collection gives a null definition, which falls through
                // to the same exception as an unknown structure.
                ITypeDefinition definition = GetCollection(typeStructure)[typeName];
                if (definition != null)
                    return definition.BaseType;
            }

            string blaiseTypeName1 = Enum.GetName(typeof(RuntimeDefinitions.TypeStructure), typeStructure);
            throw new BlaiseTranslatableException("Type not found in mapping.", "msgInvalidTypeName", blaiseTypeName1, typeName);
        }

        public IIdentifiableTypeCollection GetCollection(RuntimeDefinitions.TypeStructure typeStructure)
        {
            switch (typeStructure)
            {
                case TypeStructure.BlockName:
                    // The view is built on first use; when the collection cannot be cast, null is
                    // returned and the next call tries again.
                    if (_blockTypesView == null)
                    {
                        IdentifiableTypeCollection collection = _localtypes.GetCollection(typeStructure) as IdentifiableTypeCollection;
                        if (collection != null)
                            _blockTypesView = new IdentifiableBlockTypeCollectionView(collection, _datamodelView);
                    }
                    return _blockTypesView;

                // Arrays, enumerations and sets follow the same build-once pattern as blocks, each
                // with its own view class bound to the datamodel view.
                case TypeStructure.Array:
                    if (_arrayTypesView == null)
                    {
                        IdentifiableTypeCollection collection = _localtypes.GetCollection(typeStructure) as IdentifiableTypeCollection;
                        if (collection != null)
                            _arrayTypesView = new IdentifiableArrayTypeCollectionView(collection, _datamodelView);
                    }
                    return _arrayTypesView;

                case TypeStructure.Enumeration:
                    if (_enumerationTypesView == null)
                    {
                        IdentifiableTypeCollection collection = _localtypes.GetCollection(typeStructure) as IdentifiableTypeCollection;
                        if (collection != null)
                            _enumerationTypesView = new IdentifiableEnumerationTypeCollectionView(collection, _datamodelView);
                    }
                    return _enumerationTypesView;

                case TypeStructure.Set:
                    if (_setTypesView == null)
                    {
                        IdentifiableTypeCollection collection = _localtypes.GetCollection(typeStructure) as IdentifiableTypeCollection;
                        if (collection != null)
                            _setTypesView = new IdentifiableSetTypeCollectionView(collection, _datamodelView);
                    }
                    return _setTypesView;

                // Any other structure returns the wrapped collection itself, unwrapped and not
                // cached here.
                default:
                    return _localtypes.GetCollection(typeStructure);
            }

        }

        #endregion

        #region IEnumerable<TypeStructure> Members

        /// <summary>
        /// Yields the type structures of the wrapped collection, not views of them.
        /// </summary>
        public IEnumerator<RuntimeDefinitions.TypeStructure> GetEnumerator()
        {
            return _localtypes.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (_localtypes as IEnumerable).GetEnumerator();
        }

        #endregion

        #region ITypeManager Members

        /// <summary>
        /// Definitions and field type names come from the wrapped collection directly, without
        /// passing through the datamodel view.
        /// </summary>
        public ITypeDefinition GetTypeDefinition(IUserTypeName typeName)
        {
            return _localtypes.GetTypeDefinition(typeName);
        }

        public IBaseTypeName GetFieldTypeName(IBaseTypeName blockTypeName, string blockChildName)
        {
            return _localtypes.GetFieldTypeName(blockTypeName, blockChildName);
        }

        /// <summary>
        /// Initialisation runs on the wrapped collection; the cached views are neither rebuilt nor
        /// cleared.
        /// </summary>
        public void InitStatements()
        {
            _localtypes.InitStatements();
        }

        #endregion
    }
}
