/*
 * Keeps a data model's child collections in fixed numbered slots of _children and links every
 * collection that needs name lookup to the shared definitions collection when the model is built.
 * XML serialization writes the children in one fixed order, writes route path data only on
 * request, and skips that data and runtime definitions when reading. Validate checks each child,
 * then derives and caches the local, recursive and mode-specific route paths from the statements,
 * rejects a model that asks no data field, and builds the fields-to-keep manager. BeginValidate
 * clears those caches so they are rebuilt. Two helper types at the end produce indexed collection
 * member names for a parallel definition's index range.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// The slot numbers used by the children properties below are the same numbers passed to
    /// ValidateChild and AddChildNotValidError in Validate, so a slot number must stay tied to one
    /// collection or errors get reported against the wrong child.
    /// </summary>
    internal class DataModel : MetaEntity, IDataModel
    {
        #region fields

        /// <summary>
        /// These three lists start empty in the constructor and are handed out as live collections
        /// through the SearchPaths properties, so callers fill them in place rather than through
        /// setters.
        /// </summary>
        private ICollection<string> _librarySearchPath;
        private ICollection<string> _datamodelSearchPath;
        private ICollection<string> _externalSearchPath;

        internal const string XmlElementName = "DataModel";
        internal const string XmlRuntimeDefinitions = "RuntimeDefinitions";
        internal const string XmlCollectionName = "Collection";

        /// <summary>
        /// These caches are filled lazily by route path requests and by Validate. BeginValidate
        /// resets all four to null, so they are rebuilt from the current statements and
        /// definitions.
        /// </summary>
        private AtomicRoutePathCollection _localRoutePath;
        private RoutePathCollection _routePath;
        private ModeAtomicRoutePathsCollection _modeLocalRoutePaths;
        /// <summary>
        /// This stays null until a validation run reaches GenerateFieldsToKeep with no errors, and
        /// GetGeneratedStatements depends on that.
        /// </summary>
        private FieldsToKeepManager _fieldsToKeepManager;

        #endregion

        #region children references
        /// <summary>
        /// Slot 7. The constructor passes this collection as the definitions context to role texts,
        /// parallel definitions, key definitions and field properties, and statements get the same
        /// link when they are read or created.
        /// </summary>
        private MetaDefinitionCollection definitions
        {
            get { return _children.GetItem(7) as MetaDefinitionCollection; }
            set { _children.SetItem(7, value); }
        }

        /// <summary>
        /// Slot 8 is not filled by the constructor. It stays null until statements are read from
        /// XML or created through GetStatements(true), and serialization, validation and route path
        /// code all branch on that null.
        /// </summary>
        private StatementCollection statements
        {
            get { return _children.GetItem(8) as StatementCollection; }
            set { _children.SetItem(8, value); }
        }

        private SpecialAnswerSettingCollection specialAnswerSettings
        {
            get { return _children.GetItem(2) as SpecialAnswerSettingCollection; }
            set { _children.SetItem(2, value); }
        }

        private LibraryReferenceCollection libraries
        {
            get { return _children.GetItem(3) as LibraryReferenceCollection; }
            set { _children.SetItem(3, value); }
        }

        private DataModelReferenceCollection usedDataModels
        {
            get { return _children.GetItem(4) as DataModelReferenceCollection; }
            set { _children.SetItem(4, value); }
        }

        private ParallelDefinitionCollection parallelDefinitions
        {
            get { return _children.GetItem(5) as ParallelDefinitionCollection; }
            set { _children.SetItem(5, value); }
        }

        private KeyDefinitionCollection keyDefinitions
        {
            get { return _children.GetItem(6) as KeyDefinitionCollection; }
            set { _children.SetItem(6, value); }
        }

        private RoleCollection roles
        {
            get { return _children.GetItem(9) as RoleCollection; }
            set { _children.SetItem(9, value); }
        }

        private SpecialAnswerCollection specialAnswers
        {
            get { return _children.GetItem(10) as SpecialAnswerCollection; }
            set { _children.SetItem(10, value); }
        }

        private SpecialAnswerSettingCollectionDefinitionCollection specialAnswerSettingCollectionDefinitions
        {
            get { return _children.GetItem(11) as SpecialAnswerSettingCollectionDefinitionCollection; }
            set { _children.SetItem(11, value); }
        }

        private ModeCollection modes
        {
            get { return _children.GetItem(12) as ModeCollection; }
            set { _children.SetItem(12, value); }
        }

        private FieldPropertyDefinitionCollection fieldProperties
        {
            get { return _children.GetItem(14) as FieldPropertyDefinitionCollection; }
            set { _children.SetItem(14, value); }
        }
        #endregion

        #region constructor
        /// <summary>
        /// The order matters here. specialAnswerSettings must exist before definitions receives it
        /// as its settings context, and definitions must exist before any SetDefinitionsContext
        /// call below, or those collections would be handed a null context.
        /// </summary>
        public DataModel()
        {
            roleTexts = new RoleTextsCollection(RoleTextsOwner.Datamodel);
            modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Datamodel);
            libraries = new LibraryReferenceCollection();
            usedDataModels = new DataModelReferenceCollection();
            specialAnswerSettings = new SpecialAnswerSettingCollection();
            definitions = new MetaDefinitionCollection();
            definitions.SetSettingsContext(specialAnswerSettings);
            definitions.DemandsImportParameters = true;
            roleTexts.SetDefinitionsContext(definitions);
            modeRoleTexts.SetDefinitionsContext(definitions);
            parallelDefinitions = new ParallelDefinitionCollection();
            parallelDefinitions.SetDefinitionsContext(definitions);
            keyDefinitions = new KeyDefinitionCollection();
            keyDefinitions.SetDefinitionsContext(definitions);
            roles = new RoleCollection();
            specialAnswers = new SpecialAnswerCollection();
            specialAnswerSettingCollectionDefinitions = new SpecialAnswerSettingCollectionDefinitionCollection();
            modes = new ModeCollection();
            fieldProperties = new FieldPropertyDefinitionCollection();
            fieldProperties.SetDefinitionsContext(definitions);
            _librarySearchPath = new List<string>();
            _datamodelSearchPath = new List<string>();
            _externalSearchPath = new List<string>();
        }
        #endregion

        #region text-based serialization helpers
        protected internal override string XmlStartElementName
        {
            get { return XmlElementName; }
        }

        /// <summary>
        /// Returns whether the reader is at a DataModel start element without consuming it. When
        /// the element is missing and not optional, XmlReader.ReadStartElement throws an
        /// XmlException, so a required element that is absent stops the read.
        /// </summary>
        protected internal static bool ReadStartElement(XmlReader reader, bool isOptional)
        {
            // read start element
            bool ok = reader.IsStartElement(XmlElementName);

            if (!ok && !isOptional)
            {
                reader.ReadStartElement(XmlElementName);
            }
            return ok;
        }
        #endregion

        #region IDataModel Members
        private RoleTextsCollection roleTexts
        {
            get { return _children.GetItem(0) as RoleTextsCollection; }
            set { _children.SetItem(0, value); }
        }
        public IRoleTextsCollection RoleTexts { get { return roleTexts; } }
        /// <summary>
        /// The model's texts are not a collection of their own; they are the default entry of the
        /// role texts in slot 0.
        /// </summary>
        public override ITextCollection Texts { get { return roleTexts.GetDefaultTexts(); } }

        private ModeRoleTextsCollection modeRoleTexts
        {
            get { return _children.GetItem(13) as ModeRoleTextsCollection; }
            set { _children.SetItem(13, value); }
        }
        public IModeRoleTextsCollection ModeRoleTextsCollection { get { return modeRoleTexts; } }

        public ISpecialAnswerCollection SpecialAnswers { get { return specialAnswers; } }
        public ISpecialAnswerSettingCollectionDefinitionCollection SpecialAnswerSettingCollectionDefinitions { get { return specialAnswerSettingCollectionDefinitions; } }
        public IModeCollection Modes { get { return modes; } }
        public IFieldPropertyDefinitionCollection FieldProperties { get { return fieldProperties; } }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "The identity writer is allowed to be null.")]
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            // Children are written in the same order in which ReadXmlElements reads them. Changing
            // one sequence without the other changes which element each read call meets.
            base.WriteXmlElements(writer, settings);
            roleTexts.WriteXml(writer, settings, true);
            modeRoleTexts.WriteXml(writer, settings, true);
            languages.WriteXml(writer, settings, true);
            specialAnswerSettings.WriteXml(writer, settings, true);
            libraries.WriteXml(writer, settings, true);
            usedDataModels.WriteXml(writer, settings, true);
            parallelDefinitions.WriteXml(writer, settings, true);
            keyDefinitions.WriteXml(writer, settings, true);
            definitions.WriteXml(writer, settings, true);

            if (statements != null)
            {
                statements.WriteXml(writer, settings);
            }
            // GetRoutePath(false) passes through GetRoutePath(false, true), so writing with
            // IncludeRoutePathInfo runs Validate first on a model that is not yet validated. The
            // second null check skips the element when no local path was produced.
            if (settings != null && settings.IncludeRoutePathInfo)
            {
                if (_localRoutePath == null)
                    GetRoutePath(false); // only the local routepath is required and therefore GetRoutePath only collects the local routepath

                if (_localRoutePath != null)
                {
                    _localRoutePath.WriteXml(writer);
                }
            }
            roles.WriteXml(writer, settings, true);
            specialAnswers.WriteXml(writer, settings, true);
            specialAnswerSettingCollectionDefinitions.WriteXml(writer, settings, true);
            modes.WriteXml(writer, settings, true);
            fieldProperties.WriteXml(writer, settings, true);
        }

        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            // Marks the model as not validated, so the next route path request that demands
            // validation runs Validate again against the newly loaded children.
            _isValidated = false;
            base.ReadXmlElements(reader);
            roleTexts.ReadXml(reader, true, true);
            modeRoleTexts.ReadXml(reader, true);
            languages.ReadXml(reader, true);
            specialAnswerSettings.ReadXml(reader, true);
            libraries.ReadXml(reader, true);
            usedDataModels.ReadXml(reader, true);
            parallelDefinitions.ReadXml(reader, true);
            keyDefinitions.ReadXml(reader, true);
            definitions.ReadXml(reader, true);
            // Any existing statements are replaced by whatever is read, which may be null.
            // Statements that are read get linked to the definitions, just as GetStatements does
            // for a new collection.
            statements = MetaFactory.ReadStatements(reader) ;
            if (statements != null)
            {
                statements.SetDefinitionsContext(definitions);
            }
            // Stored route path and runtime definitions elements are passed over. Route paths are
            // therefore always recomputed from the statements and never loaded from the file.
            SkipXmlElement(reader, "RoutePathCollection");
            SkipXmlElement(reader, XmlRuntimeDefinitions);
            roles.ReadXml(reader, true);
            specialAnswers.ReadXml(reader, true);
            specialAnswerSettingCollectionDefinitions.ReadXml(reader, true);
            modes.ReadXml(reader, true);
            fieldProperties.ReadXml(reader, true);

            return true;
        }
        #endregion

        #region IDefinitionsContext Members

        public IMetaDefinitionCollection Definitions
        {
            get { return definitions; }
        }

        /// <summary>
        /// Returns null when there are no statements and allowCreate is false. When allowCreate is
        /// true, an empty collection is created once, stored in slot 8 and linked to the
        /// definitions, and later calls return that same instance.
        /// </summary>
        public IStatementCollection GetStatements(bool allowCreate)
        {
            if (statements == null & allowCreate)
            {
                statements = new StatementCollection();
                statements.SetDefinitionsContext(definitions);
            }
            return statements;
        }
        #endregion

        #region IDataModel Members

        public ISpecialAnswerSettingCollection SpecialAnswerSettings { get { return specialAnswerSettings; } }

        public ILibraryReferenceCollection Libraries { get { return libraries; } }

        public IDataModelReferenceCollection UsedDataModels { get { return usedDataModels; } }

        public IParallelDefinitionCollection ParallelDefinitions { get { return parallelDefinitions; } }

        public IKeyDefinitionCollection KeyDefinitions { get { return keyDefinitions; } }

        #endregion

        #region validate

        /// <summary>
        /// Clears every derived route path and the fields-to-keep manager, so a new validation run
        /// cannot reuse results computed from earlier content.
        /// </summary>
        protected internal override void BeginValidate()
        {
            base.BeginValidate();
            _localRoutePath = null;
            _routePath = null;
            _modeLocalRoutePaths = null;
            _fieldsToKeepManager = null;
        }

        /// <summary>
        /// Errors accumulate as validation goes on. Each later stage runs only while
        /// ValidationErrors is still empty, and _isValidated becomes true at the end even when
        /// errors were found.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            #region validate how children
            
            ValidateChild(this.RoleTexts, "RoleTexts", 0);
            ValidateChild(Languages, "Languages", 1);
            ValidateChild(SpecialAnswerSettings, "SpecialAnswerSettings", 2);
            ValidateChild(Libraries, "Libraries", 3);
            ValidateChild(UsedDataModels, "UsedDataModels", 4);
            ValidateChild(Definitions, "Definitions", 7);
            ValidateChild(parallelDefinitions, "ParallelDefinitions", 5);
            ValidateChild(keyDefinitions, "KeyDefinitions", 6);
            ValidateChild(roles, "Roles", 9);
            ValidateChild(SpecialAnswers, "SpecialAnswers", 10);
            ValidateChild(specialAnswerSettingCollectionDefinitions, "SpecialAnswerSettingCollectionDefinitions", 11);
            ValidateChild(modes, "Modes", 12);
            ValidateChild(this.ModeRoleTextsCollection, "ModeRoleTextsCollection", 13);
            ValidateChild(FieldProperties, "FieldProperties", 14);
          
            // Route paths are derived only when the statements themselves validated. If they did
            // not, the local path would not be a valid value to build mode paths from.
            if (statements != null)
            {
                ValidateChild(statements, "Statements", 8);

                if (ValidationErrors.Count == 0) // only if subvalidation succeeds localroutepattern will return a valid value and can we generate modelocalroutepaths
                {
                    // need local routepaths 
                     bool isModeSpecific;
                    // The local path is built in SearchMode when any mode is defined, otherwise in
                    // Default mode. isModeSpecific is only set to true when this call builds the
                    // cache; a local path that was already cached comes back with false.
                    GetLocalRoutePath( modes.Count > 0 ? RoutePathMode.SearchMode : RoutePathMode.Default ,out isModeSpecific);
                     if (isModeSpecific) // mode specific routepaths are only required when there are modes with specificaaly defined mode paths
                     {
                         _modeLocalRoutePaths = statements.GetModeLocalRoutePaths(null, modes);
                     }
                     CheckChildIsValid(statements, "Statements", 8);
                }
            }
            
            #endregion
          
          #region validate if there is something asked in the datamodel
            // demandValidation is false here because _isValidated is still false, and demanding
            // validation would enter Validate again. When no data field is asked, the error is
            // attached to the statements, together with a child-not-valid error for slot 8; a
            // model without statements gets the error itself.
            if (ValidationErrors.Count == 0 && !(GetRoutePath(true, false) as RoutePathCollection).ContainsDataField(true) )
            {
                if (statements!= null)
                {
                    ValidationError ve_noFieldAsked = new ValidationError(">No Data Fields are asked.", "msgNoFieldAsked"); 
                    statements.ValidationErrors.Add(ve_noFieldAsked);
                    AddChildNotValidError(8, "Statements");
                }
                else 
                {
                    ValidationError ve_noFieldAsked = new ValidationError(">No Data Fields are asked.", "msgNoFieldAsked");
                    ValidationErrors.Add(ve_noFieldAsked);
                }
            }
            #endregion
            
            #region validate fieldstokeep
            // Fields to keep are only generated for a model with no errors. Definitions is checked
            // again afterwards so that any errors left in it after generation are reported on the
            // model.
            if (ValidationErrors.Count == 0)
            {
                GenerateFieldsToKeep();
                CheckChildIsValid(Definitions, "Definitions", 7);
            }
            #endregion
            
            _isValidated = true;
        }
        #endregion

        #region generate fieldstokeep
        /// <summary>
        /// generates fieldstokeepmanager as a result of FieldsToKeepProcessor and runs the generate
        /// </summary>
        private void GenerateFieldsToKeep()
        {
            // statements may be null here for a model without statements. The manager gets this
            // model and the definitions as its contexts before Generate runs.
            _fieldsToKeepManager = new FieldsToKeepManager(definitions, statements);
            _fieldsToKeepManager.SetDataModelContext(this, false);
            _fieldsToKeepManager.SetDefinitionsContext(Definitions);
            _fieldsToKeepManager.Generate();
        }
        #endregion

        #region IMetaEntity Members

        public override MetaEntityStructure EntityStructure
        {
            get
            {
                return MetaEntityStructure.DataModel;
            }
        }

        #endregion

        #region IDataModel Members

        /// <summary>
        /// This form always uses RoutePathMode.Default, and the mode only has an effect when this
        /// call is the one that builds the cache.
        /// </summary>
        internal AtomicRoutePathCollection GetLocalRoutePath()
        {
            bool isModeSpecific;
            return GetLocalRoutePath(RoutePathMode.Default, out isModeSpecific); // default mode has to link all modepaths
        }

        /// <summary>
        /// The result is built once and cached until BeginValidate: from the statements when they
        /// exist, otherwise directly from the definitions. Later calls ignore pathMode and return
        /// the cached collection, with isModeSpecific left false.
        /// </summary>
        internal AtomicRoutePathCollection GetLocalRoutePath(RoutePathMode pathMode, out bool isModeSpecific)
        {
            isModeSpecific = false;
            if (_localRoutePath == null)
            {
                if (statements != null)
                {
                    _localRoutePath = statements.GetLocalRoutePath(null, pathMode, out isModeSpecific, ""); // in case of the datamodel there is no currentpath so there can not be indexedmode-paths
                }
                else
                {
                     _localRoutePath = definitions.GetLocalRoutePath(null);
                }
            }
            return _localRoutePath;
        }

        public IAtomicRoutePathCollection GetRoutePath()
        {
            return GetRoutePath(true);
        }

        public IAtomicRoutePathCollection GetRoutePath(bool recursively)
        {
            return GetRoutePath(recursively, true);
        }

        /// <summary>
        /// The result can be null. The mode paths are only built by Validate when statements exist,
        /// validation has found no errors so far, and the local path reports mode-specific content.
        /// </summary>
        public IModeAtomicRoutePathsCollection GetModeLocalRoutePaths()
        {
            GetRoutePath(false); // make sure _modeLocalRoutePaths is generated.
            return _modeLocalRoutePaths;
        }

        /// <summary>
        /// Example: GetRoutePath() calls GetRoutePath(true), which calls GetRoutePath(true, true).
        /// That validates the model if needed, then wraps the local path in a RoutePathCollection
        /// that is cached in _routePath. Passing recursively as false returns the cached local path
        /// instead.
        /// </summary>
        internal IAtomicRoutePathCollection GetRoutePath(bool recursively, bool demandValidation)
        {
            if (demandValidation && !IsValidated)
                Validate();
            
            if (recursively)
            {
                if (_routePath == null)
                {
                    _routePath = new RoutePathCollection(GetLocalRoutePath());
                }
                return _routePath;
            }
            else
                return GetLocalRoutePath();
        }
       

        #endregion

        #region IDataModel Members


        public ICollection<string> LibrarySearchPaths
        {
            get { return _librarySearchPath; }
        }

        public ICollection<string> DataModelSearchPaths
        {
            get { return _datamodelSearchPath; }
        }

        /// <summary>
        /// Returns null unless the last validation ran without errors up to GenerateFieldsToKeep.
        /// </summary>
        public virtual IEnumerable<IStatement> GetGeneratedStatements()
        {
            if (_fieldsToKeepManager != null)
            {
                return _fieldsToKeepManager.GeneratedStatements;
            }
            return null;
        }

        public ICollection<string> ExternalSearchPaths
        {
            get { return _externalSearchPath; }
        }

        #endregion
        #region IRolesList Members

        public override IRoleCollection Roles
        {
            get { return roles; }
        }

        #endregion
        #region IIssueWarning Members

        public event EventHandler<WarningEventArgs> Warning;

        /// <summary>
        /// The warning is raised synchronously to the attached handlers; when no handler is
        /// attached it is dropped.
        /// </summary>
        internal void IssueWarning(WarningEventArgs args)
        {
            if (Warning != null)
                Warning(this, args);
        }

        #endregion
    }
    /// <summary>
    /// this enumerable overides the IParallelNamesCollectionField IEnumerator and fills it with the arrayparallelnamesenumerator
    /// </summary>
    internal class ArrayParallelNamesEnumerable : IEnumerable<INameExpression>
    {
        /// <summary>
        /// A single enumerator instance is shared. Each GetEnumerator call resets it and returns it
        /// again, so two enumerations of the same enumerable move the same position.
        /// </summary>
        private ArrayParallelNamesEnumerator _enumerator;

        #region constructors
        internal ArrayParallelNamesEnumerable(ParallelDefinition parent)
        {
            _enumerator = new ArrayParallelNamesEnumerator(parent);
        }
        #endregion
        #region
        public IEnumerator<INameExpression> GetEnumerator()
        {
            _enumerator.Reset();
            return _enumerator;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            _enumerator.Reset();
            return _enumerator;
        }
        #endregion
    }
    /// <summary>
    /// this enumerator builds the collectionfield name and returns the collectionfield expression
    /// </summary>
    internal class ArrayParallelNamesEnumerator : IEnumerator<INameExpression>
    {
        private ParallelDefinition _parent;
        private int _index;
        private INameExpression _current;

        #region
        internal ArrayParallelNamesEnumerator(ParallelDefinition parent)
        {
            _parent = parent;
        }
        #endregion
        #region
        public INameExpression Current
        {
            get { return _current; }
        }

        public void Dispose()
        {
        }

        object System.Collections.IEnumerator.Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Example: with MinIndex 1 and MaxIndex 3, the enumerator yields FieldName[1],
        /// FieldName[2] and FieldName[3], and the fourth call returns false. When FieldName is
        /// null, the first call returns false and Current stays null.
        /// </summary>
        public bool MoveNext()
        {
            _current = null;
            _index++;
            if (_parent.FieldName == null)
            {
                return false; // the ParallelName Equals the Collectionfield name, there are no individual parallelnames
            }

            // When no MaxIndex is set there is no upper bound, and MoveNext keeps returning true
            // with the next index.
            if (_parent.IndexType.MaxIndex != null)
            {
                if (_index > _parent.IndexType.MaxIndex.Value)
                {
                    return false;
                }
            }
            _current = ExpressionUtil.CreateCollectionMember(_parent.FieldName, ExpressionUtil.CreateConstExpression(_index), true, false);
            return true;
        }

        public void Reset()
        {
            // Starts one below MinIndex so that the first MoveNext moves onto MinIndex itself.
            _index = _parent.IndexType.MinIndex - 1;
            _current = null;
        }
        #endregion
    }
}
