/*
 * Holds a block's objects, statements, route paths, per-mode route paths and texts, and serializes
 * and checksums them. It is built in two steps: one InitObjects overload stores the block or
 * procedure definition as the name scope and fills the objects, then InitStatements fills
 * statements and route paths from that scope and clears it. Assigning MetaEntity pushes the same
 * entity into every child collection. XML reading and writing visit the children in one fixed
 * order that both sides must share.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using PritaNor.Blaise.Meta.Runtime.Statements;
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using IStatementCollection = PritaNor.Blaise.Meta.Runtime.Statements.IStatementCollection;
    using ITextCollection = PritaNor.Blaise.Meta.Runtime.Texts.ITextCollection;
    using RoutePathCollection = PritaNor.Blaise.Meta.Runtime.RoutePaths.RoutePathCollection;
    using StatementCollection = PritaNor.Blaise.Meta.Runtime.Statements.StatementCollection;
    using TextCollection = PritaNor.Blaise.Meta.Runtime.Texts.TextCollection;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;
    using ChecksumKind = PritaNor.Blaise.Meta.Runtime.ChecksumKind;

    /// <summary>
    /// This class encloses a list of headerdefinitions.
    /// </summary>
    /// <remarks>
    /// The std definition is self defined as block.
    /// </remarks>
    internal class BlockType : BaseType, IMultiModeBlockType
    {
        #region Instance Members

        private ObjectCollection _objects;
        private StatementCollection _statements;
        private string _hierarchicalName;
        private RoutePathCollection _routepaths;
        private ModeRoutePathsCollection _modeRoutePaths;
        /// <summary>
        /// Only holds a value between an InitObjects call and the following InitStatements call.
        /// </summary>
        private IMetaNameScope _nameScopeDef;
        private bool _wasProcedure;

        private TextCollection _texts;
        #endregion

        #region constructors/initialization

        /// <summary>
        /// Constructor for Blocktype
        /// </summary>
        internal BlockType()
        {
            // The object, statement and both route path collections get this block as their object
            // scope before any item is added; the text collection is given no scope.
            _objects = new ObjectCollection(true) { ObjectScope = this };
            _statements = new StatementCollection() { ObjectScope = this };
            _routepaths = new RoutePathCollection() { ObjectScope = this };
            _modeRoutePaths = new ModeRoutePathsCollection() { ObjectScope = this };
            _wasProcedure = false;
            _texts = new TextCollection();
        }

        /// <summary>
        /// Block variant: the block definition becomes the name scope for InitStatements, and its
        /// special answer settings are applied to the objects before its definitions are added.
        /// </summary>
        internal void InitObjects(IBlockDefinition blockDef)
        {
            _nameScopeDef = blockDef;
            _objects.SetSpecialAnswerSettings(blockDef);
            _objects.Add(blockDef.Definitions);
        }

        /// <summary>
        /// Procedure variant: the object collection gets no special answer settings before the
        /// procedure's definitions are added.
        /// </summary>
        internal void InitObjects(IProcedureDefinition procedureDef)
        {
            _nameScopeDef = procedureDef as IMetaNameScope;
            _objects.SetNoSpecialAnswerSettings();
            _objects.Add(procedureDef.Definitions);
        }

        /// <summary>
        /// Must follow an InitObjects call, because it reads the name scope saved there. Objects
        /// prepare their statements first, then block statements and the scope's route path
        /// (GetRoutePath(false)) are loaded.
        /// </summary>
        internal void InitStatements()
        {
            _objects.InitStatements();
            _statements.Add(_nameScopeDef);
            _routepaths.Init(_nameScopeDef.GetRoutePath(false));

            // Per-mode route paths are filled only when the scope can supply them; otherwise the
            // mode collection keeps whatever it already held.
            if (_nameScopeDef is IHasGetModeLocalRoutePaths hasModeRoutepaths)
            {
                _modeRoutePaths.Init(hasModeRoutepaths.GetModeLocalRoutePaths());
            }

            // After this, a second InitStatements without a new InitObjects would reach a null
            // scope.
            _nameScopeDef = null; //prevent mistakes
        }

        #endregion

        #region properties

        /// <summary>
        /// True if this blocktype was originally generated from a procedure (using the procedure keyword as a typedefinition, typefix in WISI 2)
        /// </summary>
        public bool WasProcedure
        {
            get { return _wasProcedure; }
            internal set { _wasProcedure = value; }
        }

        public ITextCollection Texts
        {
            get { return _texts; }
        }

        /// <summary>
        /// Gets the type of the structure.
        /// </summary>
        /// <returns>TypeStructure.BlockName</returns>
        public override TypeStructure TypeStructure
        {
            [ExcludeFromCodeCoverage]
            get { return TypeStructure.BlockName; }
        }

        /// <summary>
        /// Gets all Objects defined in this BlockType.
        /// </summary>
        public IObjectCollection Objects
        {
            get { return _objects; }
        }

        public IStatementCollection Statements
        {
            get { return _statements; }
        }

        /// <summary>
        /// The prepared meta entity this object belongs to. 
        /// It is assigned by the entity that owns this item.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get { return base.MetaEntity; }
            // Every child collection gets the same entity as the block itself, so type lookups
            // from objects, statements, route paths and texts resolve against one entity.
            set
            {
                base.MetaEntity = value;
                _objects.MetaEntity = value;
                _statements.MetaEntity = value;
                _routepaths.MetaEntity = value;
                _texts.MetaEntity = value;
                _modeRoutePaths.MetaEntity = value;
            }
        }

        public string HierarchicalName
        {
            get { return _hierarchicalName; }
            internal set { _hierarchicalName = value; }
        }

        #endregion

        #region (de)serialization

        private const string xmlHierarchicalName = "HierarchicalName";
        private const string xmlIsGenerated = "IsGenerated";

        /// <summary>
        /// The TypeStructure attribute written by the base was already used by
        /// BaseType.BaseTypeAhead to choose this class. A missing or empty IsGenerated reads as
        /// false, matching the writer, which omits it unless WasProcedure is true.
        /// </summary>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            HierarchicalName = reader.GetAttribute(xmlHierarchicalName);
            string value = reader.GetAttribute(xmlIsGenerated);
            if (String.IsNullOrEmpty(value))
            {
                _wasProcedure = false;
            }
            else
            {
                _wasProcedure = XmlConvert.ToBoolean(value);
            }
        }

        /// <summary>
        /// Ordinary blocks carry no IsGenerated attribute at all; only procedure-derived blocks
        /// write it, as "true".
        /// </summary>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlHierarchicalName, HierarchicalName);
            if (WasProcedure)
            {
                writer.WriteAttributeString(xmlIsGenerated, XmlConvert.ToString(WasProcedure));
            }
        }

        /// <summary>
        /// The children are written in the same order ReadXmlElements reads them; changing one
        /// order without the other breaks reading back.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            try
            {
                base.WriteXmlElements(writer);
                _objects.WriteXml(writer);
                _statements.WriteXml(writer);
                _routepaths.WriteXml(writer);
                _texts.WriteXml(writer);
                _modeRoutePaths.WriteXml(writer);
            }
            catch (ArgumentException ex)
            {
                // Any ArgumentException from a child is rethrown with this block's hierarchical
                // name prefixed and the original kept as inner exception, so the failing block can
                // be found.
                throw new ArgumentException("Error in Block " + HierarchicalName + ": " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Order must match WriteXmlElements: objects, statements, route paths, texts, then mode
        /// route paths.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _objects.ReadXml(reader);
            _statements.ReadXml(reader);
            _routepaths.ReadXml(reader);
            _texts.ReadXml(reader);
            _modeRoutePaths.ReadXml(reader);
        }

        #endregion

        #region IObjectScope Members
        /// <summary>
        /// Indicates the kind of scope of this block
        /// </summary>
        public ObjectScopeKind Kind
        {
            get { return ObjectScopeKind.Block; }
        }

        /// <summary>
        /// Returns all routepaths associated with the object scope.
        /// </summary>
        public IRoutePathCollection GetRoutePaths()
        {
            // Returns the mode-independent route paths; BlockTypeView uses these only when the
            // current mode has no entry in ModeRoutePaths.
            return _routepaths;
        }
        #endregion

        #region overrides

        /// <summary>
        /// Updates the checksum.
        /// </summary>
        /// <param name="checksum">The checksum.</param>
        /// <param name="kind">The kind.</param>
        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            // The base adds TypeStructure only for Data and Rules checksums, while objects
            // contribute for every kind. Texts and per-mode route paths never enter the checksum.
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);
            _objects.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            if (kind == ChecksumKind.Rules) //only rule generator cares about routepaths changing
            {
                _routepaths.UpdateChecksum(checksum);
            }
        }
        #endregion



        #region IBlockType Members

        /// <summary>
        /// Lookup by object kind and name goes to the object collection.
        /// </summary>
        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
            return Objects.GetObject(kind, name);
        }

        public IModeRoutePathsCollection ModeRoutePaths
        {
            get { return _modeRoutePaths; }
        }
        #endregion
    }
}
