/*
 * Abstract base for datamodel entities, holding two XML byte arrays, a version number and two text
 * settings. Every property is virtual, so derived types can override how each one is stored or
 * read.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'Datamodel' table.
    /// Use the derived classes ModelInfo and LibraryInfo instead.
    /// </summary>
    public abstract class EntityInfo
    {

        // Fields

        private byte[] _metaXml;
        /// <summary>
        /// Kept apart from MetaXml; setting one never changes the other.
        /// </summary>
        private byte[] _preparedMetaXml;
        private int _version;
        private string _specialBuild;
        private string _configuration;

        // Constructors
        protected EntityInfo()
        {
            // These two start as empty strings, so unset values read as "". The byte arrays stay
            // null and Version stays 0.
            _specialBuild = string.Empty;
            _configuration = string.Empty;
        }

        // Properties

        public virtual byte[] MetaXml
        {
            get { return _metaXml; }
            set { _metaXml = value; }
        }

        public virtual byte[] PreparedMetaXml
        {
            get { return _preparedMetaXml; }
            set { _preparedMetaXml = value; }
        }
        public virtual int Version
        {
            get { return _version; }
            set { _version = value; }
        }
        public virtual string SpecialBuild
        {
            get { return _specialBuild; }
            set { _specialBuild = value; }
        }
        public virtual string Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }
    }
}
