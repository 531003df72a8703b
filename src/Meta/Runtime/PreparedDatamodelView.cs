/*
 * Presents one mode of a MultiModePreparedDatamodel as a full prepared datamodel. Members with no
 * mode-specific data forward straight to the shared datamodel. Keys, parallels, special answers,
 * local types, objects, route paths and procedures are wrapped in view collections that take this
 * view as their owner or scope; each is created on first access and cached. Role texts and route
 * paths use the mode's own entry when the datamodel has one for this mode's name, and otherwise
 * fall back to the datamodel's. Checksums come from the Mode object. Setters write through to the
 * shared datamodel and so affect every mode, and all serialization members throw
 * NotSupportedException.
 */
using PritaNor.Blaise.Alien.Shared;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Procedures;
using System;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Class contains only views of properties of datamodels, used in modes
    /// Defined modes: this.Mode contains implementation of mode
    /// </summary>
    internal class PreparedDatamodelView : IPreparedDatamodel2, IPreparedDatamodel, IPreparedMetaEntity, IBasePreparedMetaEntity, IXmlSerializable, IRoutePathScope, IObjectScope, IMainDataOwnerDefinition, IHasUsedDatamodels, IHasLibraries, IHasProcedures, IHasSpecialAnswerDictionary
    {
        /// <summary>
        /// Shared by every view of the same datamodel. It is never modified here, except through
        /// the WcfServiceClientProvider and MetaEntityProvider setters.
        /// </summary>
        private MultiModePreparedDatamodel _datamodel;
        private ISpecialAnswerSettingCollectionDictionary _specialAnswerDictionary;
        /// <summary>
        /// The collection-view fields below stay null until their property is first read, and after
        /// that the same instance is always returned.
        /// </summary>
        private LocalTypeCollectionView _localTypesView;
        private ObjectCollectionView _objectsView;
        private RoutePathCollectionView _routePathsView;
        private ParallelDefinitionCollectionView _parallelsView;
        private SpecialAnswerDefinitionCollectionView _specialAnswersView;
        private KeyDefinitionCollectionView _keysView;
        private ProcedureDefinitionCollectionView _proceduresView;
        private Mode _mode;

        internal PreparedDatamodelView(MultiModePreparedDatamodel datamodel, Mode mode)
        {
            _datamodel = datamodel;
            _mode = mode;
            // Built eagerly: the datamodel's dictionary is cast to the mode-aware type and wrapped
            // together with this mode's name.
            _specialAnswerDictionary = new SpecialAnswerSettingsCollectionDictionaryView(datamodel.SpecialAnswerDictionary as ModeSpecialAnswerSettingsCollectionDictionary, mode.Name);
        }

        /// <summary>
        /// Forwards to the shared datamodel, so all modes report warnings through the same path.
        /// </summary>
        internal void IssueWarning(WarningEventArgs args)
        {
            _datamodel.IssueWarning(args);
        }

        public ISpecialAnswerSettingCollectionDictionary SpecialAnswerDictionary
        {
            get { return _specialAnswerDictionary; }
        }

        #region IDataModelContext Members

        public IKeyDefinitionCollection Keys
        {
            get
            {
                if (_keysView == null)
                {
                    _keysView = new KeyDefinitionCollectionView(_datamodel.Keys as KeyDefinitionCollection, this);
                }
                return _keysView;
            }
        }

        public IParallelDefinitionCollection Parallels
        {
            get 
            {
                if (_parallelsView == null)
                {
                    _parallelsView = new ParallelDefinitionCollectionView(_datamodel.Parallels as ParallelDefinitionCollection, this);
                }
                return _parallelsView;
            }
        }

        public IDataEntrySettingsCollection DataEntrySettings
        {
            get { return _datamodel.DataEntrySettings; }
        }

        public IFieldPropertyDefinitionCollection FieldProperties
        {
            get { return _datamodel.FieldProperties; }
        }

        public IConstantDefinitionCollection Constants
        {
            get { return _datamodel.Constants; }
        }

        public string DataChecksum
        {
            // Read from the mode, not computed here. ComputeChecksum is the internal routine that
            // derives such a value.
            get { return _mode.DataChecksum; }
        }

        public string RulesChecksum
        {
            get { return _mode.RulesChecksum; }
        }


        public string InstrumentId
        {
            get { return _datamodel.InstrumentId; }
        }

        /// <summary>
        /// Looked up by mode name on every read, not cached. IndexOf returns a negative value when
        /// this mode has no role texts of its own, and the datamodel-wide collection is used in
        /// that case.
        /// </summary>
        public IRoleTextsCollection RoleTexts
        {
            get
            {
                int index = _datamodel.ModeRoleTexts.IndexOf(this.Mode.Name);
                if(index >= 0)
                {
                    return _datamodel.ModeRoleTexts[index].RoleTexts;        
                }

                return _datamodel.RoleTexts;
            }
        }

        public ISpecialAnswerDefinitionCollection SpecialAnswers
        {
            get
            {
                if (_specialAnswersView == null)
                {
                    _specialAnswersView = new SpecialAnswerDefinitionCollectionView(_datamodel.SpecialAnswers as SpecialAnswerDefinitionCollection, this);
                }
                return _specialAnswersView;
            }
        }

        public IWcfServiceClientProxyProvider WcfServiceClientProvider
        {
            get
            {
                return _datamodel.WcfServiceClientProvider;
            }
            // Sets the provider on the shared datamodel, so every mode view sees the new provider.
            set
            {
                _datamodel.WcfServiceClientProvider = value;
            }
        }

        #endregion

        #region IBasePreparedMetaEntity Members

        public ILanguageCollection Languages
        {
            get { return _datamodel.Languages; }
        }

        public ITextCollection Texts
        {
            get { return _datamodel.Texts; }
        }

        public IRoleCollection Roles
        {
            get { return _datamodel.Roles; }
        }

        #endregion

        #region IPreparedMetaEntity Members

        public string Name
        {
            get { return _datamodel.Name; }
        }

        public ILocalTypeCollection LocalTypes
        {
            get
            {
                if (_localTypesView == null)
                {
                    _localTypesView = new LocalTypeCollectionView(_datamodel.LocalTypes as LocalTypeCollection, this);
                }
                return _localTypesView;
            }
        }

        public EntityStructure EntityStructure
        {
            get { return _datamodel.EntityStructure; }
        }

        /// <summary>
        /// Datamodel type names resolve only through this mode's LocalTypes view, with no fallback.
        /// Extended names resolve their inner name recursively, then are wrapped only when special
        /// answer settings or a set name are given; for example, empty settings and an empty set
        /// name return the inner type unchanged. Null and other name structures go to the
        /// datamodel.
        /// </summary>
        public IBaseType GetType(IBaseTypeName typeName)
        {
            if (typeName != null)
            {
                switch (typeName.TypeNameStructure)
                {
                    case TypeNameStructure.Datamodel:
                        return LocalTypes.GetType(typeName as IDatamodelTypeName);
                    case TypeNameStructure.Extended:
                        IExtendedTypeName name = typeName as IExtendedTypeName;

                        IBaseType obtainedType = GetType(name.TypeName);

                        if (obtainedType == null || (name.SpecialAnswerSettings.IsEmpty && String.IsNullOrEmpty(name.SpecialAnswerSetName)))
                        {
                            return obtainedType;
                        }
                        else
                        {
                            return GetExtendedType(obtainedType, name.SpecialAnswerSettings, name.SpecialAnswerSetName);
                        }
                }
            }

            return _datamodel.GetType(typeName);
        }

        /// <summary>
        /// Arrays and sets are wrapped with this view as their scope, and value types go through
        /// WrappedValueType.Create. Any other type is returned as is, so the settings and set id
        /// are not applied to it.
        /// </summary>
        private IBaseType GetExtendedType(IBaseType obtainedType, ISpecialAnswerSettingCollection settings,string specialAnswerSetId)
        {
            switch (obtainedType.TypeStructure)
            {
                case TypeStructure.Array:
                    return new WrappedArrayType(obtainedType as IArrayType, settings, null, this,specialAnswerSetId);

                case TypeStructure.Set:
                    return new WrappedSetType(obtainedType as ISetType, settings, null, this, specialAnswerSetId);

                default:
                    if (obtainedType is IValueType)
                    {
                        return WrappedValueType.Create(obtainedType as IValueType, settings, specialAnswerSetId);
                    }
                    else
                    {
                        return obtainedType;
                    }
            }
        }

        /// <summary>
        /// Serialization belongs to the owning datamodel; a mode view cannot be written or read on
        /// its own.
        /// </summary>
        public string WriteToString()
        {
            throw new NotSupportedException();
        }

        public void WriteCompressedToStream(Stream targetStream)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new NotSupportedException();
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IRoutePathScope Members

        /// <summary>
        /// in case of no mode-spec routepaths is found, use datamodel route paths 
        /// </summary>
        internal RoutePathCollection GetRoutePathCollection()
        {
            // Found by mode name; a negative index means there are no mode-specific route paths.
            int pathnmbr = _datamodel.ModeRoutePaths.IndexOf(_mode.Name);
            return (pathnmbr >= 0 ? _datamodel.ModeRoutePaths[pathnmbr].RoutePaths as RoutePathCollection : _datamodel.GetRoutePaths() as RoutePathCollection); 
        }

        /// <summary>
        /// The collection chosen on the first call is kept in the cached view for the lifetime of
        /// this object.
        /// </summary>
        public IRoutePathCollection GetRoutePaths()
        {
            if (_routePathsView == null)
            {
                _routePathsView = new RoutePathCollectionView(GetRoutePathCollection(), this, this);
            }
            return _routePathsView;
        }

        #endregion

        #region IObjectScope members

        public string HierarchicalName
        {
            get { return _datamodel.HierarchicalName; }
        }

        public ObjectScopeKind Kind
        {
            get { return _datamodel.Kind; }
        }

        /// <summary>
        /// Resolves through the mode-specific object view, not the datamodel's collection.
        /// </summary>
        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
            return Objects.GetObject(kind, name);
        }

        public IObjectCollection Objects
        {
            get
            {
                if (_objectsView == null)
                {
                    _objectsView = new ObjectCollectionView(_datamodel.Objects as ObjectCollection, this, this);
                }
                return _objectsView;
            }
        }

        #endregion

        public IStatementCollection Statements
        {
            get { return _datamodel.Statements; }
        }

        public IMetaEntityProvider MetaEntityProvider
        {
            get { return _datamodel.MetaEntityProvider; }
            set { _datamodel.MetaEntityProvider = value; }
        }

        public IDatamodelReferenceCollection UsedDatamodels
        {
            get { return _datamodel.UsedDatamodels; }
        }

        public ILibraryReferenceCollection Libraries
        {
            get { return _datamodel.Libraries; }
        }

        public IProcedureDefinitionCollection Procedures
        {
            get 
            {
                if (_proceduresView == null)
                {
                    _proceduresView = new ProcedureDefinitionCollectionView(_datamodel.Procedures as ProcedureDefinitionCollection, this);
                }
                return _proceduresView;
            }
        }

        /// <summary>
        /// Every update goes into one Checksum object, in a fixed order. Keys, field properties and
        /// constants come from the shared datamodel, with this view passed as context to the latter
        /// two; objects come from the mode view. Used datamodels, role texts and route paths are
        /// included only for ChecksumKind.Rules, and role texts only when they contain composed
        /// texts.
        /// </summary>
        internal string ComputeChecksum(ChecksumKind kind)
        {
            Checksum checksum = new Checksum();
            (Libraries as LibraryReferenceCollection).UpdateChecksum(checksum, kind);
            if (kind == ChecksumKind.Rules)
            {
                (UsedDatamodels as DatamodelReferenceCollection).UpdateChecksum(checksum);
            }
            (_datamodel.Keys as KeyDefinitionCollection).UpdateChecksum(checksum);
            (_datamodel.FieldProperties as FieldPropertyDefinitionCollection).UpdateChecksum(checksum, kind, this);
            (_datamodel.Constants as ConstantDefinitionCollection).UpdateChecksum(checksum, kind, this);
            (Objects as ObjectCollectionView).UpdateChecksum(checksum, kind);
            if (kind == ChecksumKind.Rules)
            {
                RoleTextsCollection roleTexts = RoleTexts as RoleTextsCollection;
                if (roleTexts.ContainsComposedTexts)
                {
                    roleTexts.UpdateChecksum(checksum);
                }
                // Uses the same mode-or-datamodel route path choice as GetRoutePaths, so the
                // checksum covers the paths this mode actually runs.
                GetRoutePathCollection().UpdateChecksum(checksum);
            }

            return checksum.ToString();
        }

        public ModeBehaviour ModeBehaviour
        {
            // Always ModeInstance, whatever the mode, which marks this object as a mode's view and
            // not the multi-mode datamodel itself.
            get { return ModeBehaviour.ModeInstance; }
        }

        public IMode Mode
        {
            get { return _mode; }
        }
    }
}
