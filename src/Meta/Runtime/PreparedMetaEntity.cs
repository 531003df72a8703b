namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;
    using PritaNor.Blaise.Shared.Collections;
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using ILanguageCollection = PritaNor.Blaise.Meta.Runtime.Texts.ILanguageCollection;
    using IRoleCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleCollection;
    using ITextCollection = PritaNor.Blaise.Meta.Runtime.Texts.ITextCollection;
    using LanguageCollection = PritaNor.Blaise.Meta.Runtime.Texts.LanguageCollection;
    using IEnumerationType = PritaNor.Blaise.Meta.Model.IEnumerationType;
    /// <summary>
    /// Base class for prepared meta entities: Primary objects, Library and Datamodel
    /// </summary>
    public abstract class PreparedMetaEntity : BasePreparedMetaEntity, IPreparedMetaEntity, IHasFilePath
    {
        /// <summary>Collection of all Languages defined in the meta entity</summary>
        private LanguageCollection _languages;
        /// <summary>
        /// Path of the file this entity was loaded from or saved to; it starts as an empty string
        /// rather than null.
        /// </summary>
        private string _filePath;

        #region constructors/initialization

        /// <summary>
        /// Constructor for PreparedMetaEntity
        /// </summary>
        internal PreparedMetaEntity()
        {
            _languages = new LanguageCollection();
            _filePath = String.Empty;
        }

        /// <summary>
        /// Each derived entity copies the texts of the source meta entity in its own way.
        /// </summary>
        internal abstract void AddTexts(IMetaEntity oldMetaEntity);

        /// <summary>
        /// performs all actions defined after initializing the properties
        /// </summary>
        /// <param name="oldMetaEntity">meta entity on which this is based</param>
        internal void Init(IMetaEntity oldMetaEntity)
        {
            // The name is copied first; the languages are optional and may be null on the source
            // entity.
            Name = oldMetaEntity.Name;
            if (oldMetaEntity.Languages != null)
            {
                // The language type is registered under the fixed name "TLanguage" so the types
                // section can refer to it by that name.
                _languages.Add(oldMetaEntity.Languages);
                IEnumerationType type = oldMetaEntity.Languages.LanguageType;
                if (type != null)
                {
                    GetTypes().AddNonNameType(type, "TLanguage");
                }
            }
        }

        /// <summary>
        /// Writes the languages before the types
        /// </summary>
        /// <param name="writer">the xmlwriter</param>
        protected override void BeforeWriteTypes(XmlWriter writer)
        {
            // Languages are written after the base content and before the types; ReadXml must
            // consume them in the same order or the reader lands on the wrong element.
            base.BeforeWriteTypes(writer);
            _languages.WriteXml(writer);
        }

        /// <summary>
        /// Reads the languages before the types
        /// </summary>
        /// <param name="reader">the xmlreader</param>
        protected override void BeforeReadTypes(XmlReader reader)
        {
            // Mirrors BeforeWriteTypes: the base part is read first, then the languages, before
            // any type is read.
            base.BeforeReadTypes(reader);
            _languages.ReadXml(reader);
        }

        #endregion

        /// <summary>
        /// Gets all languages defined in the meta entity.
        /// </summary>
        public ILanguageCollection Languages
        {
            get { return _languages; }
        }

        /// <summary>
        /// Exposed through IHasFilePath; the setter accepts any value, null included.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public abstract ITextCollection Texts
        {
            get;
        }

        public abstract IRoleCollection Roles
        {
            get;
        }
    }
}
