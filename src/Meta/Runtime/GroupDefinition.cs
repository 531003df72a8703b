/*
 * Holds one group's prepared runtime metadata: its child objects, statements, route paths and role
 * texts, each of the last three optionally kept per mode. A GroupDefinition is filled from a model
 * group by calling InitObjects, then AddTexts and InitStatements. InitObjects must come first
 * because it stores the source group that the other two read. It can also be rebuilt from XML
 * through the read and write overrides, which handle the child collections in one fixed order. A
 * GroupDefinitionView pairs a definition with a datamodel view and returns the role texts and
 * route paths for that view's mode, falling back to the mode-independent ones.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Statements;
using IModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IModeRoleTextsCollection;
using IRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleTextsCollection;
using IStatementCollection = PritaNor.Blaise.Meta.Runtime.Statements.IStatementCollection;
using ModeRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.ModeRoleTextsCollection;
using RoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsCollection;
using RoutePathCollection = PritaNor.Blaise.Meta.Runtime.RoutePaths.RoutePathCollection;
using StatementCollection = PritaNor.Blaise.Meta.Runtime.Statements.StatementCollection;
using RoleTextsOwner = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsOwner;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The group is the object scope of its own objects, statements and route path collections, but
    /// its role text collections take the group's enclosing scope through the ObjectScope setter.
    /// </summary>
    internal class GroupDefinition : ObjectDefinition, IMultiModeGroupDefinition
    {
        private string _hierarchicalName;
        private ObjectCollection _objects;
        private IObjectScope _objectScope;
        private StatementCollection _statements;
        private RoutePathCollection _routepaths;
        private ModeRoutePathsCollection _modeRoutePaths;
        private RoleTextsCollection _roleTexts;
        private ModeRoleTextsCollection _modeRoleTexts;

        internal GroupDefinition()
        {
            // Both role text collections are tagged with the Group owner kind; the other four
            // collections get this instance as scope right away.
            _roleTexts = new RoleTextsCollection(RoleTextsOwner.Group);
            _modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Group);
            _objects = new ObjectCollection(false) { ObjectScope = this };
            _statements = new StatementCollection() { ObjectScope = this };
            _routepaths = new RoutePathCollection() { ObjectScope = this };
            _modeRoutePaths = new ModeRoutePathsCollection() { ObjectScope = this };
        }

        /// <summary>
        /// Source model group. It is set only by InitObjects and read by AddTexts and
        /// InitStatements, so it stays null for a group read from XML.
        /// </summary>
        private PritaNor.Blaise.Meta.Model.IGroupDefinition _oldGroup;

        /// <summary>
        /// The name and role text settings are copied before any child is added, and special answer
        /// settings are applied before the source's definitions are passed to the object
        /// collection.
        /// </summary>
        internal void InitObjects(PritaNor.Blaise.Meta.Model.IGroupDefinition groupDef)
        {
            _oldGroup = groupDef;

            _hierarchicalName = groupDef.HierarchicalName;
            _roleTexts.MetaEntity = MetaEntity;
            _roleTexts.ObjectScope = ObjectScope;

            _objects.SetSpecialAnswerSettings(groupDef);
            _objects.Add(groupDef.Definitions);
        }

        /// <summary>
        /// A group gets either its mode role texts or its plain role texts initialized, never both.
        /// Mode texts win when the source has at least one mode entry, and the plain texts are then
        /// passed along to them. Nothing happens when InitObjects has not run.
        /// </summary>
        internal void AddTexts()
        {
            if (_oldGroup != null)
            {
                IHasModeRoleTextsCollection hasModeRoleTextsCollection = _oldGroup as IHasModeRoleTextsCollection;
                if ((hasModeRoleTextsCollection != null) && (hasModeRoleTextsCollection.ModeRoleTextsCollection.Count > 0))
                {
                    _modeRoleTexts.Init(hasModeRoleTextsCollection.ModeRoleTextsCollection, _oldGroup.RoleTextsCollection);
                }
                else
                {
                    _roleTexts.Init(_oldGroup.RoleTextsCollection, false);
                }
            }
        }

        /// <summary>
        /// Needs InitObjects to have run, because _oldGroup is used without a null check. The
        /// explicit cast throws if the source is not an IMetaNameScope. Mode route paths are loaded
        /// only when the source exposes them, and child objects are initialized last.
        /// </summary>
        internal void InitStatements()
        {
            _statements.Add((IMetaNameScope) _oldGroup);
            _routepaths.Init(_oldGroup.GetRoutePath(false));

            IHasGetModeLocalRoutePaths hasGetModeLocalRoutePaths = _oldGroup as IHasGetModeLocalRoutePaths;
            if (hasGetModeLocalRoutePaths != null)
            {
                _modeRoutePaths.Init(hasGetModeLocalRoutePaths.GetModeLocalRoutePaths());
            }
            _objects.InitStatements();
        }

        /// <summary>
        /// Returns the mode-independent route paths; GroupDefinitionView picks a mode-specific set
        /// when one exists.
        /// </summary>
        public IRoutePathCollection GetRoutePaths()
        {
            return _routepaths;
        }

        public override ObjectStructure ObjectStructure
        {
            get { return ObjectStructure.Group; }
        }

        /// <summary>
        /// The same attribute name is used by both ReadXmlAttributes and WriteXmlAttributes, so the
        /// two must stay in step.
        /// </summary>
        private const string xmlHierarchicalName = "HierarchicalName";
        public string HierarchicalName
        {
            get { return _hierarchicalName; }
            internal set { _hierarchicalName = value; }
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            // GetAttribute returns null when the attribute is absent, so HierarchicalName can end
            // up null.
            HierarchicalName = reader.GetAttribute(xmlHierarchicalName);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(xmlHierarchicalName, HierarchicalName);
        }

        public ObjectScopeKind Kind
        {
            get { return ObjectScopeKind.Group; }
        }

        public IObjectCollection Objects
        {
            get { return _objects; }
        }

        public IStatementCollection Statements
        {
            get { return _statements; }
        }

        /// <summary>
        /// The setter pushes the entity into all six child collections so every part of the group
        /// refers to the same prepared entity.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                base.MetaEntity = value;
                _roleTexts.MetaEntity = value;
                _modeRoleTexts.MetaEntity = value;
                _objects.MetaEntity = value;
                _statements.MetaEntity = value;
                _routepaths.MetaEntity = value;
                _modeRoutePaths.MetaEntity = value;
            }
        }


        /// <summary>
        /// An ArgumentException from any part is rethrown with this group's name added in front and
        /// the original kept as inner exception; other exception types pass through unchanged. The
        /// element order here must match ReadXmlElements.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            try
            {
                base.WriteXmlElements(writer);
                _roleTexts.WriteXml(writer);
                _modeRoleTexts.WriteXml(writer);
                _objects.WriteXml(writer);
                _statements.WriteXml(writer);
                _routepaths.WriteXml(writer);
                _modeRoutePaths.WriteXml(writer);
            }
            catch (ArgumentException ex)
            {
                throw new ArgumentException("Error in Group " + Name + ": " + ex.Message, ex);
            }
        }

        /// <summary>
        /// The collections are read in exactly the order WriteXmlElements wrote them, since each
        /// one reads from the reader's current position.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            _roleTexts.ReadXml(reader);
            _modeRoleTexts.ReadXml(reader);
            _objects.ReadXml(reader);
            _statements.ReadXml(reader);
            _routepaths.ReadXml(reader);
            _modeRoutePaths.ReadXml(reader);
        }

        /// <summary>
        /// The enclosing scope, not this group. Only the role text collections receive it, because
        /// the other child collections keep the group itself as their scope.
        /// </summary>
        public IObjectScope ObjectScope
        {
            get
            {
                return _objectScope;
            }
            internal set
            {
                _objectScope = value;
                _roleTexts.ObjectScope = value;
                _modeRoleTexts.ObjectScope = value;
            }
        }

        public IRoleTextsCollection RoleTexts
        {
            get { return _roleTexts; }
        }

        public IModeRoleTextsCollection ModeRoleTexts
        {
            get { return _modeRoleTexts; }
        }

        /// <summary>
        /// Climbs through nested groups to the first enclosing scope that is not a GroupDefinition.
        /// For example, group B inside group A inside scope X gives X. If there is no enclosing
        /// scope, the result is null.
        /// </summary>
        internal IObjectScope ParameterScope
        {
            get
            {
                if (this.ObjectScope is GroupDefinition)
                {
                    return (this.ObjectScope as GroupDefinition).ParameterScope;
                }
                else
                {
                    return this.ObjectScope;
                }
            }
        }

        /// <summary>
        /// Only the plain role texts are added after the base data; mode role texts, objects,
        /// statements and route paths do not enter this checksum.
        /// </summary>
        public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, Types.IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            _roleTexts.UpdateChecksum(checksum);
        }

        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
          return this.Objects.GetObject(kind, name);
        }

        public IModeRoutePathsCollection ModeRoutePaths
        {
            get { return _modeRoutePaths; }
        }
    }

    /// <summary>
    /// A read-only projection of one GroupDefinition for the mode of a datamodel view; several
    /// views can share one definition, and each keeps its own scope.
    /// </summary>
    internal class GroupDefinitionView : IGroupDefinition, IObjectScope, PritaNor.Blaise.Shared.Collections.IIdentifiableObject
    {
        private GroupDefinition _definition;
        private PreparedDatamodelView _datamodelView;
        private IObjectScope _scope;
        private ObjectCollectionView _objects;
        private RoutePathCollectionView _routePathsView;

        internal GroupDefinitionView(GroupDefinition definition, PreparedDatamodelView datamodelView, IObjectScope scope)
        {
            _definition = definition;
            _datamodelView = datamodelView;
            _scope = scope;
        }

        public IRoleTextsCollection RoleTexts
        {
            get
            {
                // Looks up the view's mode by name. For example, if the mode has an entry at index
                // 2, that entry's texts are returned; an index of -1 falls back to the plain role
                // texts.
                int index = _definition.ModeRoleTexts.IndexOf(_datamodelView.Mode.Name);
                if (index >= 0)
                {
                    return _definition.ModeRoleTexts[index].RoleTexts;
                }
                else
                {
                    return _definition.RoleTexts;
                }
            }
        }

        public IObjectScope ObjectScope
        {
            get { return _scope; }
        }

        public string Name
        {
            get { return _definition.Name; }
        }

        public ObjectStructure ObjectStructure
        {
            get { return _definition.ObjectStructure; }
        }

        public IBasePreparedMetaEntity MetaEntity
        {
            get { return _datamodelView; }
        }

        /// <summary>
        /// Uses the same mode lookup and fallback as RoleTexts. The as-cast yields null if the
        /// chosen collection is not a RoutePathCollection.
        /// </summary>
        internal RoutePathCollection GetRoutePathCollection()
        {
            int index = this._definition.ModeRoutePaths.IndexOf(this._datamodelView.Mode.Name);
            if (index >= 0)
                return this._definition.ModeRoutePaths[index].RoutePaths as RoutePathCollection;
            else
                return this._definition.GetRoutePaths() as RoutePathCollection;
        }

        /// <summary>
        /// Built on first call and cached, so the collection chosen then is kept for the life of
        /// the view.
        /// </summary>
        public IRoutePathCollection GetRoutePaths()
        {
            if (_routePathsView == null)
                _routePathsView = new RoutePathCollectionView(GetRoutePathCollection(), this._datamodelView, this);

            return _routePathsView;
        }

        public string HierarchicalName
        {
            get { return _definition.HierarchicalName; }
        }

        public ObjectScopeKind Kind
        {
            get { return _definition.Kind; }
        }

        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
            return this.Objects.GetObject(kind, name);
        }

        /// <summary>
        /// Cached on first use; the child views get this view as their scope, so lookups through
        /// them stay in this mode.
        /// </summary>
        public IObjectCollection Objects
        {
            get
            {
                if (_objects == null)
                _objects = new ObjectCollectionView(_definition.Objects as ObjectCollection, _datamodelView, this);

                return _objects;
            }
        }

        /// <summary>
        /// Statements have no per-mode variant and come straight from the definition.
        /// </summary>
        public PritaNor.Blaise.Meta.Runtime.Statements.IStatementCollection Statements
        {
            get { return _definition.Statements; }
        }

        /// <summary>
        /// Does the same climb as GroupDefinition.ParameterScope, but through enclosing group
        /// views.
        /// </summary>
        internal IObjectScope ParameterScope
        {
            get
            {
                if (this.ObjectScope is GroupDefinitionView)
                {
                    return (this.ObjectScope as GroupDefinitionView).ParameterScope;
                }
                else
                {
                    return this.ObjectScope;
                }
            }
        }

        /// <summary>
        /// The key is the group name, which the identifiable collections use for lookups by name.
        /// </summary>
        public string Key
        {
            get { return Name; }
        }

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds the name and then the role texts chosen for this view's mode, so two modes with
        /// different texts give different checksums.
        /// </summary>
        public void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        {
            checksum.Next(Name);
            (this.RoleTexts as RoleTextsCollection).UpdateChecksum(checksum);
        }
    }

}
