/*
 * Builds and holds a prepared, XML-serializable form of a datamodel as a set of collections:
 * objects, statements, procedures, route paths, keys, parallels, library and datamodel references,
 * settings, roles, texts, special answers, field properties and constants. Init copies a source
 * IDataModel into these collections in a fixed order, and subclasses then use ComputeChecksum to
 * derive data and rules checksums. GetType resolves a type name in one of four places: local
 * types, the system type context, a referenced library, or a used datamodel. Libraries and used
 * datamodels are loaded through MetaEntityProvider and checked against their stored checksums.
 * Writing and reading XML visit the collections in the same sequence.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Alien.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Shared.Collections;
using IComposedType = PritaNor.Blaise.Meta.Runtime.Types.IComposedType;
using ISpecialAnswerSettingCollection = PritaNor.Blaise.Meta.Runtime.Types.ISpecialAnswerSettingCollection;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;
using IArrayType = PritaNor.Blaise.Meta.Runtime.Types.IArrayType;
using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;
using IValueType = PritaNor.Blaise.Meta.Runtime.Types.IValueType;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Abstract base that leaves the special-answer settings store, its provider and the mode
    /// behaviour to subclasses.
    /// </summary>
    internal abstract class BasePreparedDatamodel : PreparedMetaEntity, IPreparedDatamodel
    {
        ObjectCollection _objects;
        Statements.StatementCollection _statements;
        Procedures.ProcedureDefinitionCollection _procedures;
        RoutePaths.RoutePathCollection _routepaths;
        KeyDefinitionCollection _keys;
        ParallelDefinitionCollection _parallels;
        LibraryReferenceCollection _libraries;
        DatamodelReferenceCollection _usedDatamodels;
        DataEntrySettingsCollection _dataEntrySettings;
        Texts.RoleCollection _roles;
        Texts.RoleTextsCollection _roleTexts;
        FieldPropertyDefinitionCollection _fieldProperties;
        
        /// <summary>
        /// Must be set before GetLibrary or GetDatamodel is called, and so before GetType resolves
        /// a library or external name; otherwise those calls throw NullReferenceException. Init
        /// also passes it to the library and used-datamodel collections.
        /// </summary>
        IMetaEntityProvider _metaEntityProvider;
        /// <summary>
        /// The checksum strings are filled either by a subclass after Init or from attributes in
        /// ReadXmlAttributes.
        /// </summary>
        string _dataChecksum;
        string _rulesChecksum;
        string _instrumentId;

        private SpecialAnswerDefinitionCollection _specialAnswers;

        private ConstantDefinitionCollection _constants;

        private IWcfServiceClientProxyProvider _wcfServiceClientProvider;

        /// <summary>
        /// This element name is shared by XmlStartElementName and PreparedDatamodelAhead.
        /// </summary>
        private const string xmlPreparedDatamodel = "PreparedDatamodel";

        internal PreparedDatamodelCreator Creator { get; set; }
        /// <summary>
        /// Warnings reach the creator only when Creator is set; with no creator they are dropped.
        /// </summary>
        internal void IssueWarning(WarningEventArgs args)
        {
            if (Creator != null)
                Creator.IssueWarning(args);
        }

        /// <summary>
        /// These are the attribute names used by WriteXmlAttributes and ReadXmlAttributes.
        /// </summary>
        readonly string xmlDataChecksum = "DataChecksum";
        readonly string xmlRulesChecksum = "RulesChecksum";
        readonly string xmlInstrumentId = "InstrumentId";

        /// <summary>
        /// Every collection is created empty here, so Init and the XML read and write methods never
        /// meet a null collection. Most of the collections are bound to this entity as MetaEntity,
        /// and several also use it as ObjectScope.
        /// </summary>
        internal BasePreparedDatamodel()
        {
            _roleTexts = new Texts.RoleTextsCollection(PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsOwner.Datamodel) { MetaEntity = this, ObjectScope = this };

            _libraries = new LibraryReferenceCollection();
            _usedDatamodels = new DatamodelReferenceCollection();
            _dataEntrySettings = new DataEntrySettingsCollection();
            _roles = new Texts.RoleCollection();
            _specialAnswers = new SpecialAnswerDefinitionCollection { MetaEntity = this };
            _constants = new ConstantDefinitionCollection { MetaEntity = this };

            _objects = new ObjectCollection(true) { MetaEntity = this, ObjectScope = this };
            _statements = new Statements.StatementCollection() { MetaEntity = this, ObjectScope = this };
            _procedures = new Procedures.ProcedureDefinitionCollection { MetaEntity = this };
            _routepaths = new RoutePaths.RoutePathCollection() { MetaEntity = this, ObjectScope = this };
            _keys = new KeyDefinitionCollection() { MetaEntity = this, ObjectScope = this };
            _parallels = new ParallelDefinitionCollection() { MetaEntity = this, ObjectScope = this };
            _fieldProperties = new FieldPropertyDefinitionCollection { MetaEntity = this };
        }

        /// <summary>
        /// This overload passes no data entry settings and no instrument id, so InstrumentId ends
        /// up null.
        /// </summary>
        internal void Init(IDataModel datamodel)
        {
            Init(datamodel, null);
        }

        /// <summary>
        /// Copies the role texts of the source datamodel into _roleTexts; the source entity is read
        /// as an IDataModel.
        /// </summary>
        internal override void AddTexts(IMetaEntity oldMetaEntity)
        {
            _roleTexts.Init((oldMetaEntity as IDataModel).RoleTexts, false);
        }

        /// <summary>
        /// Subclass hook. Init calls it after roles and special answers are loaded and before the
        /// library references are initialised.
        /// </summary>
        internal abstract void InitSpecialAnswerSettingsDictionary(ISpecialAnswerSettingCollectionDefinitionCollection old);
        /// <summary>
        /// The steps run in a fixed order. Roles, special answers, special-answer settings,
        /// references, settings, constants and field properties come first. Objects receive their
        /// special-answer settings before their definitions are added, and procedures are added
        /// next. Only after all object and procedure definitions exist are statements initialised,
        /// for local types, objects, the datamodel and procedures in that order. Route paths, keys,
        /// parallels and texts follow.
        /// </summary>
        internal virtual void Init(IDataModel datamodel, Instrument.Settings.DataEntrySettingsCollection settings, string instrumentId = null)
        {
            base.Init(datamodel);

            _roles.Init(datamodel.Roles);
            _specialAnswers.Init(datamodel.SpecialAnswers);

            InitSpecialAnswerSettingsDictionary(datamodel.SpecialAnswerSettingCollectionDefinitions);

            _libraries.Init(datamodel.Libraries, MetaEntityProvider);
            _usedDatamodels.Init(datamodel.UsedDataModels, MetaEntityProvider);
            // With null settings the data entry settings collection stays empty.
            if (settings != null)
                _dataEntrySettings.Init(settings);
            _constants.Add(datamodel.Definitions);
            _fieldProperties.Init(datamodel.FieldProperties);

            _objects.SetSpecialAnswerSettings(datamodel);
            _objects.Add(datamodel.Definitions);
            _procedures.Add(datamodel.Definitions);
            ((TypeCollection)LocalTypes).InitStatements();
            _objects.InitStatements();
            _statements.Add(datamodel);
            _procedures.InitStatements();
            _routepaths.Init(datamodel.GetRoutePath(false));
            _keys.Init(datamodel.KeyDefinitions);
            _parallels.Init(datamodel.ParallelDefinitions);
            AddTexts(datamodel);

            // The instrument id is assigned last and is null when the caller omits it.
            InstrumentId = instrumentId;
        }

        /// <summary>
        /// Feeds the content of several collections into one Checksum and returns its string form.
        /// For Data the content is libraries, keys, field properties, constants and objects. Rules
        /// adds used datamodels, composed texts and route paths on top of that. The kind and the
        /// special-answer source are passed on to the collections that take them, so those
        /// collections can contribute differently for each kind.
        /// </summary>
        internal string ComputeChecksum(ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            var checksum = new Checksum();

            _libraries.UpdateChecksum(checksum, kind);
            // Used datamodels count towards the rules checksum only, never the data checksum.
            if (kind == ChecksumKind.Rules)
                _usedDatamodels.UpdateChecksum(checksum);

            _keys.UpdateChecksum(checksum);
            _fieldProperties.UpdateChecksum(checksum, kind, hasSpecialAnswers);

            _constants.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            _objects.UpdateChecksum(checksum, kind, hasSpecialAnswers);

            if (kind == ChecksumKind.Rules)
            {   
                // Texts are included only when they contain composed texts; plain texts leave the
                // rules checksum unchanged.
                if (GetTexts().ContainsComposedTexts)
                    GetTexts().UpdateChecksum(checksum);

                _routepaths.UpdateChecksum(checksum);
            }

            return checksum.ToString();
        }

        public IObjectCollection Objects
        {
            get
            {
                return _objects;
            }
        }

        public Statements.IStatementCollection Statements
        {
            get
            {
                return _statements;
            }
        }

        public override Texts.IRoleCollection Roles
        {
            get
            {
                return _roles;
            }
        }

        /// <summary>
        /// Returns the concrete role texts collection for internal use, while the Texts property
        /// exposes only its text collection.
        /// </summary>
        internal Texts.RoleTextsCollection GetTexts()
        {
            return this._roleTexts;
        }
        public override Texts.ITextCollection Texts
        {
            get
            {
                return this._roleTexts.GetTextCollection();
            }
        }

        /// <summary>
        /// The datamodel is the root of the naming hierarchy, so its own hierarchical name is
        /// empty.
        /// </summary>
        public string HierarchicalName
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// The check is skipped when either checksum is null or empty. Otherwise an exact string
        /// mismatch throws a translatable exception that names the library.
        /// </summary>
        private void VerifyLibraryCheckSum(string expected, string actual, string name)
        {
            if (!String.IsNullOrEmpty(expected) && !String.IsNullOrEmpty(actual))
                if (!expected.Equals(actual))
                    throw new BlaiseTranslatableException(String.Format("Library {0} has changed", name), "msgLibraryChanged", name);
        }

        /// <summary>
        /// Looks the name up in Libraries and loads the library through the provider by the
        /// reference's file name. Its data and type checksums are then checked against those stored
        /// in the reference. If the provider returns null, no check runs and null is returned. A
        /// name that is not in Libraries throws msgInvalidLibraryName.
        /// </summary>
        internal IPreparedLibrary GetLibrary(String name)
        {
            if (MetaEntityProvider == null)
                throw new NullReferenceException("Meta Entity Provider is null");

            var index = Libraries.IndexOf(name);
            if (index >= 0)
            {
                var libraryReference = Libraries[index];
                IPreparedLibrary preparedLibrary = MetaEntityProvider.GetLibrary(libraryReference.FileName);
                if (preparedLibrary != null)
                {
                    VerifyLibraryCheckSum(libraryReference.DataChecksum, preparedLibrary.DataChecksum, name);
                    VerifyLibraryCheckSum(libraryReference.TypeChecksum, preparedLibrary.TypeChecksum, name);
                }
                return preparedLibrary;
            }

            throw new BlaiseTranslatableException("Library not found in referenced libraries", "msgInvalidLibraryName", name);
        }

        /// <summary>
        /// Works like GetLibrary, but for used datamodels, and checks only the data checksum
        /// through the reference's HasIdenticalDataChecksum. A null result from the provider is
        /// returned unchecked.
        /// </summary>
        internal IPreparedDatamodel GetDatamodel(String name)
        {
            if (MetaEntityProvider == null)
                throw new NullReferenceException("Meta Entity Provider is null");

            var index = UsedDatamodels.IndexOf(name);
            if (index >= 0)
            {
                var datamodelReference = UsedDatamodels[index];
                IPreparedDatamodel pd = MetaEntityProvider.GetDatamodel(datamodelReference.FileName);
                if (pd != null && !datamodelReference.HasIdenticalDataChecksum(pd))
                    throw new BlaiseTranslatableException(String.Format("Used datamodel {0} has changed", name), "msgUsedDatamodelChanged", name);
                return pd;
            }
            throw new BlaiseTranslatableException("DataModel not found in referenced datamodels", "msgInvalidUsedDatamodelName", name);
        }

        /// <summary>
        /// Dispatches on the structure of the type name. A null name, an unlisted structure, or a
        /// library or used datamodel that resolves to null all give null.
        /// </summary>
        public override Types.IBaseType GetType(IBaseTypeName typeName)
        {
            if (typeName != null)
                switch (typeName.TypeNameStructure)
                {
                    case TypeNameStructure.Datamodel:
                        // DatamodelTypeName instances made by CreateLocalTypeName are resolved
                        // here.
                        return LocalTypes.GetType(typeName as IDatamodelTypeName);
                    case TypeNameStructure.System:
                        return TypeContext.GetType(typeName as ISystemTypeName);
                    case TypeNameStructure.Library:
                        var libraryTypeName = typeName as ILibraryTypeName;
                        IPreparedLibrary library = GetLibrary(libraryTypeName.Library);
                        if(library != null)
                        {
                            IBaseType libraryType = library.GetType(libraryTypeName);
                            // Composed types from a library or used datamodel go through
                            // GetWrappedType; any other type is returned as found.
                            if (libraryType != null && libraryType is IComposedType)
                                return GetWrappedType(typeName, libraryType as IComposedType);
                            else
                                return libraryType;
                        }
                        break;
                    case TypeNameStructure.External:
                        var externalTypeName = typeName as IExternalTypeName;
                        IPreparedDatamodel datamodel = GetDatamodel(externalTypeName.DatamodelName);
                        if (datamodel != null)
                        {
                            IBaseType externalType = datamodel.GetType(externalTypeName.TypeName);
                            if (externalType != null && externalType is IComposedType)
                                return GetWrappedType(typeName, externalType as IComposedType);
                            else
                                return externalType;
                        }
                        break;
                    case TypeNameStructure.Extended:
                        var extTypeName = typeName as IExtendedTypeName;
                        // Extended names wrap an inner name, which is resolved recursively first.
                        IBaseType obtainedType = GetType(extTypeName.TypeName);
                        // The type is left unwrapped when it resolved to null or when the name
                        // carries neither settings nor a set name. For example, empty settings
                        // with set name "X" still get wrapped, and empty settings with a null set
                        // name do not.
                        if (obtainedType == null || (extTypeName.SpecialAnswerSettings.IsEmpty && String.IsNullOrEmpty(extTypeName.SpecialAnswerSetName)))
                            return obtainedType;
                        return GetExtendedType(obtainedType, extTypeName.SpecialAnswerSettings, extTypeName.SpecialAnswerSetName);
                }
            return null;
        }

        /// <summary>
        /// Arrays and sets are wrapped with the settings and set id, with no original name. Other
        /// value types go through WrappedValueType.Create, and anything else comes back unchanged.
        /// </summary>
        private IBaseType GetExtendedType(IBaseType obtainedType, ISpecialAnswerSettingCollection settings, string specialAnswerSetId)
        {
            switch (obtainedType.TypeStructure)
            {
                case TypeStructure.Array:
                    return new Types.WrappedArrayType(obtainedType as IArrayType, settings, null, this, specialAnswerSetId);
                case TypeStructure.Set:
                    return new Types.WrappedSetType(obtainedType as ISetType, settings, null, this, specialAnswerSetId);
                default:
                    if (obtainedType is IValueType)
                        return Types.WrappedValueType.Create(obtainedType as IValueType, settings, specialAnswerSetId);
                    else
                        return obtainedType;
            }
        }

        /// <summary>
        /// Wraps only when the member type is an IUserTypeName, or when an array's index type is
        /// one. The wrapper keeps the original name and this datamodel as scope and has no
        /// special-answer settings. For example, a library array with a user-named index type
        /// becomes a WrappedArrayType, while an array whose member and index types are both
        /// non-user names is returned as is. A flagged composed type that is neither an array nor a
        /// set is also returned unchanged.
        /// </summary>
        private IBaseType GetWrappedType(IBaseTypeName originalTypeName, IComposedType obtainedType)
        {
            var composedType = obtainedType as IComposedType;
            bool isMemberDatamodelTyped = composedType.MemberType is IUserTypeName;

            bool isArrayIndexDatamodelTyped = false;
            if (obtainedType.TypeStructure == TypeStructure.Array)
            {
                var arrayType = composedType as IArrayType;
                isArrayIndexDatamodelTyped = arrayType.IndexType is IUserTypeName;
            }

            if (isMemberDatamodelTyped || isArrayIndexDatamodelTyped)
            {
                switch (obtainedType.TypeStructure)
                {
                    case TypeStructure.Array:
                        return new Types.WrappedArrayType(obtainedType as IArrayType, null, originalTypeName, this, null);
                    case TypeStructure.Set:
                        return new Types.WrappedSetType(obtainedType as ISetType, null, originalTypeName, this, null);
                }
            }               
            return obtainedType;
        }

        /// <summary>
        /// Builds a new name in the style of the original. For library names it copies the library
        /// and name; for external names it pairs the given type name with the original datamodel
        /// name. Every other structure gives null.
        /// </summary>
        internal static IBaseTypeName GetWrappedTypeName(IBaseTypeName originalTypeName, IUserTypeName typeName)
        {
            switch (originalTypeName.TypeNameStructure)
            {
                case TypeNameStructure.Library:
                    var libraryTypeName = originalTypeName as ILibraryTypeName;
                    return new Types.LibraryTypeName(originalTypeName.TypeStructure) { Library = libraryTypeName.Library, Name = libraryTypeName.Name };
                case TypeNameStructure.External:
                    return new Types.ExternalTypeName() { TypeName = typeName, DatamodelName = (originalTypeName as IExternalTypeName).DatamodelName };
            }
            return null;
        }


        protected override string XmlStartElementName
        {
            get 
            {
                return xmlPreparedDatamodel;
            }
        }

        /// <summary>
        /// Elements are written in the same sequence that ReadXmlElements reads them. Since that
        /// read is sequential, reordering one side without the other breaks loading.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            _roleTexts.WriteXml(writer);

            _libraries.WriteXml(writer);
            _usedDatamodels.WriteXml(writer);
            _keys.WriteXml(writer);
            _parallels.WriteXml(writer);

            _objects.WriteXml(writer);
            _procedures.WriteXml(writer);
            _statements.WriteXml(writer);
            _routepaths.WriteXml(writer);
            _dataEntrySettings.WriteXml(writer);

            _roles.WriteXml(writer);
            _specialAnswers.WriteXml(writer);
            _fieldProperties.WriteXml(writer);
            _constants.WriteXml(writer);
        }
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _roleTexts.ReadXml(reader);

            _libraries.ReadXml(reader);
            _usedDatamodels.ReadXml(reader);
            _keys.ReadXml(reader);
            _parallels.ReadXml(reader);

            _objects.ReadXml(reader);
            _procedures.ReadXml(reader);
            _statements.ReadXml(reader, false);
            _routepaths.ReadXml(reader, false);
            _dataEntrySettings.ReadXml(reader);

            _roles.ReadXml(reader);
            _specialAnswers.ReadXml(reader);
            _fieldProperties.ReadXml(reader);
            _constants.ReadXml(reader);
        }

        /// <summary>
        /// Checksums are written only when they are non-empty, while the InstrumentId attribute is
        /// always written.
        /// </summary>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            if (!String.IsNullOrEmpty(DataChecksum))
                writer.WriteAttributeString(xmlDataChecksum, DataChecksum);
            if (!String.IsNullOrEmpty(RulesChecksum))
                writer.WriteAttributeString(xmlRulesChecksum, RulesChecksum);
            writer.WriteAttributeString(xmlInstrumentId, InstrumentId);
        }
        /// <summary>
        /// XmlReader.GetAttribute returns null for an attribute that is absent, so an omitted
        /// checksum reads back as null.
        /// </summary>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            DataChecksum = reader.GetAttribute(xmlDataChecksum);
            RulesChecksum = reader.GetAttribute(xmlRulesChecksum);
            InstrumentId = reader.GetAttribute(xmlInstrumentId);
        }
        /// <summary>
        /// Checks whether the next content element is a PreparedDatamodel start tag.
        /// XmlReader.IsStartElement first moves to content, so whitespace and comments ahead of it
        /// are skipped.
        /// </summary>
        internal static bool PreparedDatamodelAhead(XmlReader reader)
        {
            return (reader.IsStartElement(xmlPreparedDatamodel));
        }

        public override EntityStructure EntityStructure
        {
            get { return EntityStructure.Datamodel; }
        }

        /// <summary>
        /// Local names are DatamodelTypeName instances, which GetType resolves through LocalTypes.
        /// </summary>
        public override Types.UserTypeName CreateLocalTypeName(string typeName, TypeStructure typeStructure)
        {
            return new Types.DatamodelTypeName(typeStructure) { Name = typeName };
        }

        public Procedures.IProcedureDefinitionCollection Procedures
        {
            get 
            {
                return _procedures;
            }
        }

        public ObjectScopeKind Kind
        {
            get { return ObjectScopeKind.Datamodel; }
        }

        public RoutePaths.IRoutePathCollection GetRoutePaths()
        {
            return _routepaths;
        }


        public IKeyDefinitionCollection Keys
        {
            get 
            { 
                return _keys; 
            }
        }

        public IParallelDefinitionCollection Parallels
        {
            get 
            { 
                return _parallels; 
            }
        }

        public ILibraryReferenceCollection Libraries
        {
            get
            {
                return _libraries;
            }
        }

        public IDatamodelReferenceCollection UsedDatamodels
        {
            get
            {
                return _usedDatamodels;
            }
        }

        public IDataEntrySettingsCollection DataEntrySettings
        {
            get
            {
                return _dataEntrySettings;
            }
        }

        public IFieldPropertyDefinitionCollection FieldProperties
        {
            get
            {
                return _fieldProperties;
            }
        }

        public IConstantDefinitionCollection Constants
        {
            get 
            { 
                return _constants; 
            }
        }

        /// <summary>
        /// The provider is set from outside the class, and each Libraries and UsedDatamodels lookup
        /// depends on it.
        /// </summary>
        public IMetaEntityProvider MetaEntityProvider
        {
            get
            {
                return _metaEntityProvider;
            }
            set
            {
                _metaEntityProvider = value;
            }
        }

        /// <summary>
        /// Internal setters limit writes to the prepare step and to XML reading.
        /// </summary>
        public String DataChecksum
        {
            get
            {
                return _dataChecksum;
            }
            internal set
            {
                _dataChecksum = value;
            }
        }

        public String RulesChecksum
        {
            get
            {
                return _rulesChecksum;
            }
            internal set
            {
                _rulesChecksum = value;
            }
        }

        public String InstrumentId
        {
            get
            {
                return _instrumentId;
            }
            internal set
            {
                _instrumentId = value;
            }
        }

        public Texts.IRoleTextsCollection RoleTexts
        {
            get
            {
                return this._roleTexts;
            }
        }

        public IWcfServiceClientProxyProvider WcfServiceClientProvider
        {
            get { return _wcfServiceClientProvider; }
            set { _wcfServiceClientProvider = value; }
        }

        /// <summary>
        /// Delegates to the object collection's own lookup by kind and name.
        /// </summary>
        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
            return this.Objects.GetObject(kind, name);
        }

        public ISpecialAnswerDefinitionCollection SpecialAnswers
        {
            get
            {
                return _specialAnswers;
            }
        }

        /// <summary>
        /// Subclasses supply the mode behaviour and the object that provides special-answer
        /// settings.
        /// </summary>
        public abstract ModeBehaviour ModeBehaviour { get; }
        internal abstract Types.ISpecialAnswerSettingProvider SpecialAnswerSettingProvider { get; }
    }
}
