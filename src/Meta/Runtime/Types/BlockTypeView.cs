/*
 * Presents a BlockType as seen through one datamodel view. MetaEntity reports the view, not the
 * block's own entity, and objects and route paths are wrapped in view collections bound to the
 * view and to this block. Texts, statements, name and kind come straight from the underlying
 * block. The checksum follows the steps of BlockType.UpdateChecksum, but goes through the view's
 * collections.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using System;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Runtime.Statements;
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;

    internal class BlockTypeView : IBlockType, IUpdateChecksum
    {
        private BlockType _blockType;
        private PreparedDatamodelView _datamodelView;
        private ObjectCollectionView _objects;
        private RoutePathCollectionView _routePathsView;

        internal BlockTypeView(BlockType blockType, PreparedDatamodelView datamodelView)
        {
            _blockType = blockType;
            _datamodelView = datamodelView;
        }

        #region IBlockType members

        public bool WasProcedure
        {
            get { return _blockType.WasProcedure; }
        }

        public ITextCollection Texts
        {
            get { return _blockType.Texts; }
        }

        #endregion

        #region IBaseType Members

        public TypeStructure TypeStructure
        {
            get { return _blockType.TypeStructure; }
        }

        #endregion

        #region IMetaEntityItem Members

        public IBasePreparedMetaEntity MetaEntity
        {
            get { return _datamodelView; }
        }

        #endregion

        #region IRoutePathScope Members

        internal RoutePathCollection GetRoutePathCollection()
        {
            // When the view's mode name has an entry in ModeRoutePaths, that mode's route paths
            // are used; otherwise IndexOf returns a negative value and the block's default route
            // paths are used.
            int ix = _blockType.ModeRoutePaths.IndexOf(_datamodelView.Mode.Name);
            return ((ix >= 0) ? _blockType.ModeRoutePaths[ix].RoutePaths : _blockType.GetRoutePaths()) as RoutePathCollection;
        }

        public IRoutePathCollection GetRoutePaths()
        {
            // The wrapper is built once from the collection chosen for the mode at that moment;
            // UpdateChecksum, by contrast, selects again on every call.
            if (_routePathsView == null) 
            {
                _routePathsView = new RoutePathCollectionView(GetRoutePathCollection(), _datamodelView, this);
            }
            return _routePathsView;
        }

        #endregion

        #region IObjectScope Members
        public string HierarchicalName
        {
            get { return _blockType.HierarchicalName; }
        }

        public ObjectScopeKind Kind
        {
            get { return _blockType.Kind; }
        }

        #endregion

        #region IBlockType Members


        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
            return Objects.GetObject(kind, name);
        }

        public IObjectCollection Objects
        {
            get
            {
                // Built lazily and cached; UpdateChecksum depends on Objects returning this
                // ObjectCollectionView.
                if (_objects == null)
                {
                    _objects = new ObjectCollectionView(_blockType.Objects as ObjectCollection, _datamodelView, this);
                }
                return _objects;
            }
        }

        public IStatementCollection Statements
        {
            get { return _blockType.Statements; }
        }

        #endregion

        /// <summary>
        /// TypeStructure is added only for Data and Rules, as in BaseType. The special answer
        /// argument is not passed on to the object view.
        /// </summary>
        public void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            if (kind == ChecksumKind.Data || kind == ChecksumKind.Rules)
            {
                checksum.Next((uint)TypeStructure);
            }
            (Objects as ObjectCollectionView).UpdateChecksum(checksum, kind);
            if (kind == ChecksumKind.Rules) //only rule generator cares about routepaths changing
            {
                GetRoutePathCollection().UpdateChecksum(checksum);
            }
        }
    }

}
