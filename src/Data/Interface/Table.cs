/*
 * Describes one database table or view of a data interface and stores it as XML. The constructors
 * create the table's Columns and Indexes collections with the table itself as their parent. Each
 * property setter stores its value and then calls OnPropertyChanged. Schema and Catalog are not
 * stored in the table; they are found by walking up the parent chain, and FullyQualifiedName is
 * built from them. ReadXml reads the attributes, then the Columns element, then the Indexes
 * element, in the same order WriteXml writes them, so the two methods must change together.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// A table of a data interface: its kind, its columns and its indexes. Stored as a "Table" XML
    /// element holding a Columns and an Indexes element.
    /// </summary>
    [Serializable]
    public class Table : NamedLinkObject, IXmlSerializable
    {
        /// <summary>
        /// The role of a table in the data interface.
        /// </summary>
        public enum TableTypeEnum
        {
            Unknown = 0,
            FormInfo,
            CaseInfo,
            KeyInfo,
            IDInfo,
            Dml,
            DataModelInfo,
            FlatData,
            FlatBlockData,
            InDepth,
            Text,
            Trigram,
            TrigramNumber,
            TrigramSearch,
            CheckInfo,
            FieldProperty,

            // Kinds the data provider (Data.Provider) tells apart from the ones above
            Audit,
            AuxFields,
            AuxiliaryFieldsMemberTable,
            AuxiliaryFieldsTable,
            Blocks,
            Blocks_Instances,
            Data,
            DataEntryTable,
            DataRow,
            Dataset,
            Fields,
            FormInfoTableView,
            KeyInfoMemberTable,
            LBO,
            Metadata,
            ParaData,
            PreloadTable,
            SingleData,
            Subfields,
            XDIData,
            Xml
        }

        /// <summary>
        /// The kind of Blaise object a table was made for, with BlaiseObjectName.
        /// </summary>
        public enum BlaiseObjectTypeEnum
        {
            Unknown = 0,
            Block,
            KeyDefinition,
            Index,
            Trigram
        }

        /// <summary>
        /// What the table is in the database.
        /// </summary>
        public enum DatabaseObjectTypeEnum
        {
            Table = 0,
            View
        }

        #region Private fields

        private DatabaseObjectTypeEnum _databaseObjectType = DatabaseObjectTypeEnum.Table;
        private string _baseTableName;
        private TableTypeEnum _tableType = TableTypeEnum.Unknown;
        private BlaiseObjectTypeEnum _blaiseObjectType = BlaiseObjectTypeEnum.Unknown;
        private string _blaiseObjectName;
        private string _specialAnswerFieldNames;
        private string _openFieldNames;
        private string _blockFieldNames;
        private Columns _columns;
        private Indexes _indexes;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor for an IXmlSerializable type.
        /// With this one, the collections get no data interface, only this table as their parent.
        /// </summary>
        public Table()
        {
            _columns = new Columns(null, this);
            _indexes = new Indexes(null, this);
        }

        /// <summary>
        /// Passes the data interface both to the base and to the two collections, so the
        /// collections do not have to look it up through the table.
        /// </summary>
        internal Table(DataInterface dataInterface, object parent)
            : base(dataInterface, parent)
        {
            _columns = new Columns(dataInterface, this);
            _indexes = new Indexes(dataInterface, this);
        }

        /// <summary>
        /// Writes the backing fields directly, so building a table this way raises no
        /// property-change notification.
        /// </summary>
        public Table(string name, TableTypeEnum tableType)
            : this()
        {
            _name = name;
            _tableType = tableType;
        }

        #endregion Constructors

        #region Properties

        public TableTypeEnum TableType
        {
            get { return _tableType; }
            // The setter does not compare with the old value, so assigning an unchanged value
            // still raises a notification. The other setters below work the same way.
            set
            {
                _tableType = value;
                OnPropertyChanged("TableType");
            }
        }

        public BlaiseObjectTypeEnum BlaiseObjectType
        {
            get { return _blaiseObjectType; }
            set
            {
                _blaiseObjectType = value;
                OnPropertyChanged("BlaiseObjectType");
            }
        }

        public DatabaseObjectTypeEnum DatabaseObjectType
        {
            get { return _databaseObjectType; }
            set
            {
                _databaseObjectType = value;
                OnPropertyChanged("DatabaseObjectType");
            }
        }

        /// <summary>
        /// The database table this table (a view or a copy) is based on, if any.
        /// </summary>
        public string BaseTableName
        {
            get { return _baseTableName; }
            set
            {
                _baseTableName = value;
                OnPropertyChanged("BaseTableName");
            }
        }

        /// <summary>
        /// The name of the Blaise object (block, key) the table was made for.
        /// </summary>
        public string BlaiseObjectName
        {
            get { return _blaiseObjectName; }
            set
            {
                _blaiseObjectName = value;
                OnPropertyChanged("BlaiseObjectName");
            }
        }

        /// <summary>
        /// The fields with special answers that the table stores, as one text.
        /// </summary>
        public string SpecialAnswerFieldNames
        {
            get { return _specialAnswerFieldNames; }
            set
            {
                _specialAnswerFieldNames = value;
                OnPropertyChanged("SpecialAnswerFieldNames");
            }
        }

        /// <summary>
        /// The open (text) fields that the table stores, as one text.
        /// </summary>
        public string OpenFieldNames
        {
            get { return _openFieldNames; }
            set
            {
                _openFieldNames = value;
                OnPropertyChanged("OpenFieldNames");
            }
        }

        /// <summary>
        /// The block fields (separated by ';') whose rows a flat block table stores.
        /// </summary>
        public string BlockFieldNames
        {
            get { return _blockFieldNames; }
            set
            {
                _blockFieldNames = value;
                OnPropertyChanged("BlockFieldNames");
            }
        }

        public Columns Columns
        {
            get { return _columns; }
        }

        public Indexes Indexes
        {
            get { return _indexes; }
        }

        /// <summary>
        /// Returns the nearest Schema in the parent chain, or null when the chain has none.
        /// </summary>
        public Schema Schema
        {
            get { return GetOwner<Schema>(); }
        }

        public Catalog Catalog
        {
            get { return GetOwner<Catalog>(); }
        }

        /// <summary>
        /// The table name preceded by the names of its catalog and schema, where these have one.
        /// </summary>
        public string FullyQualifiedName
        {
            get
            {
                // Example: table "T" in schema "dbo" and catalog "Survey" gives "Survey.dbo.T".
                // With an unnamed schema it gives "Survey.T", and with neither it gives "T".
                string fullName = Name;
                Schema schema = this.Schema;
                if (schema != null && !String.IsNullOrEmpty(schema.Name))
                {
                    fullName = string.Format("{0}.{1}", schema.Name, fullName);
                }
                // The catalog is added after the schema and is put in front of the result, so the
                // catalog name ends up leftmost.
                Catalog catalog = this.Catalog;
                if (catalog != null && !String.IsNullOrEmpty(catalog.Name))
                {
                    fullName = string.Format("{0}.{1}", catalog.Name, fullName);
                }
                return fullName;
            }
        }

        /// <summary>
        /// The first column marked as identifier column, or null.
        /// </summary>
        public Column IdentifierColumn
        {
            get
            {
                // Which column counts as "first" depends on the order in which Columns.Values
                // enumerates.
                foreach (Column column in _columns.Values)
                {
                    if (column.IsIdentifierColumn)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The first index of type Primary, or null.
        /// </summary>
        public Index GetPrimaryKey()
        {
            // Returns null when the table has no Primary index, so callers must check for null
            // before they use the result.
            foreach (Index index in _indexes.Values)
            {
                if (index.IndexType == Index.IndexTypeEnum.Primary)
                {
                    return index;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetPrimaryKey but accepts any index type. It returns the first match in
        /// Indexes.Values order, or null when none matches.
        /// </summary>
        public Index GetFirstIndexByType(Index.IndexTypeEnum indexType)
        {
            foreach (Index index in _indexes.Values)
            {
                if (index.IndexType == indexType)
                {
                    return index;
                }
            }
            return null;
        }

        /// <summary>
        /// Hands the search to the Columns collection.
        /// </summary>
        public Column GetFirstColumnByType(ColumnTypeEnum columnType)
        {
            return _columns.GetFirstColumnByType(columnType);
        }

        /// <summary>
        /// The first column that stores the named field, ignoring case.
        /// </summary>
        public Column GetFirstColumnByFieldName(string fieldName)
        {
            foreach (Column column in _columns.Values)
            {
                // The comparison ignores case and uses the current culture. A null fieldName
                // matches a column whose FieldName is also null.
                if (string.Compare(column.FieldName, fieldName, true) == 0)
                {
                    return column;
                }
            }
            return null;
        }

        #endregion Methods

        #region IXmlSerializable Members

        /// <summary>
        /// Returns null because the class defines no XML schema.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Moves to the Table element so that its attributes can be read before the reader
            // leaves it.
            reader.MoveToContent();
            // A missing Name is read as an empty string, not as null.
            _name = reader.GetAttribute("Name") ?? String.Empty;
            // Both TableType and BlaiseObjectType must be present. Enum.Parse throws on a missing
            // or unknown name, but it matches names without regard to case.
            _tableType = (TableTypeEnum)Enum.Parse(typeof(TableTypeEnum), reader.GetAttribute("TableType"), true);
            _blaiseObjectType = (BlaiseObjectTypeEnum)Enum.Parse(typeof(BlaiseObjectTypeEnum), reader.GetAttribute("BlaiseObjectType"), true);
            // When an optional string attribute is absent, its field becomes null. This matches
            // WriteXml, which leaves out null values, so null survives a round trip.
            _blaiseObjectName = reader.GetAttribute("BlaiseObjectName");
            // Falls back to "Table" when the attribute is absent, so XML without
            // DatabaseObjectType still loads.
            _databaseObjectType = (DatabaseObjectTypeEnum)Enum.Parse(typeof(DatabaseObjectTypeEnum), reader.GetAttribute("DatabaseObjectType") ?? "Table", true);
            _baseTableName = reader.GetAttribute("BaseTableName");
            _specialAnswerFieldNames = reader.GetAttribute("SpecialAnswerFieldNames");
            _openFieldNames = reader.GetAttribute("OpenFieldNames");
            _blockFieldNames = reader.GetAttribute("BlockFieldNames");
            // Must come after the attributes are read, because it steps past the start tag. It
            // throws if the current element is not named "Table".
            reader.ReadStartElement("Table");
            // The collections read their elements in the same order WriteXml wrote them: Columns
            // first, then Indexes.
            _columns.ReadXml(reader);
            _indexes.ReadXml(reader);
            // Expects the reader to be at the closing Table tag once both collections have been
            // read.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes its own Table wrapper element, which ReadXml expects to find and step into.
            writer.WriteStartElement("Table");
            // Name is always written. XmlWriter writes a null value as an empty attribute, and
            // ReadXml then reads it back as an empty string.
            writer.WriteAttributeString("Name", Name);
            // Enum values are written by their names, which the Enum.Parse calls in ReadXml turn
            // back into values.
            writer.WriteAttributeString("TableType", _tableType.ToString());
            writer.WriteAttributeString("BlaiseObjectType", _blaiseObjectType.ToString());
            writer.WriteAttributeString("DatabaseObjectType", _databaseObjectType.ToString());
            // Optional attributes are written only when their value is not null, so an empty
            // string still produces an attribute.
            if (_baseTableName != null)
            {
                writer.WriteAttributeString("BaseTableName", _baseTableName);
            }
            if (_blaiseObjectName != null)
            {
                writer.WriteAttributeString("BlaiseObjectName", _blaiseObjectName);
            }
            if (_specialAnswerFieldNames != null)
            {
                writer.WriteAttributeString("SpecialAnswerFieldNames", _specialAnswerFieldNames);
            }
            if (_openFieldNames != null)
            {
                writer.WriteAttributeString("OpenFieldNames", _openFieldNames);
            }
            if (_blockFieldNames != null)
            {
                writer.WriteAttributeString("BlockFieldNames", _blockFieldNames);
            }
            // The order here, Columns then Indexes, is the order ReadXml relies on.
            _columns.WriteXml(writer);
            _indexes.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
