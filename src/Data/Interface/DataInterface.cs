using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using Util = PritaNor.Blaise.Data.Factory.Util;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// The data interface (.bdix): the connection to the database of a data model and the layout
    /// of its tables (catalogs, schemas, tables, columns, indexes and sequences). It is stored as
    /// XML in the FileData table of the .bdix file (see DataInterfaceFactory).
    /// </summary>
    [Serializable]
    public class DataInterface : DataInterfaceBase, IXmlSerializable
    {
        #region Private fields

        private string _dataModelFileName;
        private string _librarySearchPath;
        private string _dataModelSearchPath;
        private string _dataCheckSum;
        private DataPartitionTypeEnum _dataPartitionType = DataPartitionTypeEnum.Undefined;
        private Catalogs _catalogs;

        [NonSerialized]
        private IPreparedDatamodel _dataModel;
        [NonSerialized]
        private IDataRecord _dataRecord;
        [NonSerialized]
        private ItemMappings _itemMappings;

        #endregion Private fields

        #region Constructors

        public DataInterface()
        {
            // A new data interface keeps version 1.0 until a layout needs the current version
            // (SetCurrentVersion), so files without field properties stay readable as 1.0.
            this.CURRENT_VERSION = "1.1";
            _catalogs = new Catalogs(this, this);
        }

        public DataInterface(IPreparedDatamodel dataModel)
            : this()
        {
            _dataModel = dataModel;
        }

        #endregion Constructors

        #region Properties

        public string DataModelFileName
        {
            get { return _dataModelFileName; }
            set
            {
                _dataModelFileName = value;
                this.OnPropertyChanged("DataModelFileName");
            }
        }

        /// <summary>
        /// Folders (separated by ';') where the libraries of the data model are searched.
        /// </summary>
        public string LibrarySearchPath
        {
            get { return _librarySearchPath; }
            set
            {
                _librarySearchPath = value;
                this.OnPropertyChanged("LibrarySearchPath");
            }
        }

        /// <summary>
        /// Folder where the data model is searched when it is not found beside the data interface.
        /// Not stored in the file.
        /// </summary>
        public string DataModelSearchPath
        {
            get { return _dataModelSearchPath; }
            set { _dataModelSearchPath = value; }
        }

        public DataPartitionTypeEnum DataPartitionType
        {
            get { return _dataPartitionType; }
            set
            {
                _dataPartitionType = value;
                this.OnPropertyChanged("DataPartitionType");
            }
        }

        public Catalogs Catalogs
        {
            get { return _catalogs; }
        }

        /// <summary>
        /// The data checksum of the data model this data interface was made for.
        /// </summary>
        public string DataCheckSum
        {
            get { return (_dataModel != null) ? _dataModel.DataChecksum : _dataCheckSum; }
        }

        /// <summary>
        /// The prepared data model; read from DataModelFileName on first use when it exists.
        /// </summary>
        public IPreparedDatamodel DataModel
        {
            get
            {
                if (_dataModel == null && !String.IsNullOrWhiteSpace(_dataModelFileName)
                    && File.Exists(GetRootedDataModelFileName()))
                {
                    _dataModel = DataModelFactory.GetPreparedDataModel(this);
                    _dataCheckSum = _dataModel.DataChecksum;
                }
                return _dataModel;
            }
            set
            {
                _dataModel = value;
                _dataRecord = null;
                _itemMappings = null;
            }
        }

        /// <summary>
        /// An (empty) data record of the data model, or null without a data model.
        /// </summary>
        public IDataRecord DataRecord
        {
            get
            {
                if (_dataRecord == null && DataModel != null)
                {
                    _dataRecord = DataFactory.GetDataRecord(DataModel);
                }
                return _dataRecord;
            }
        }

        /// <summary>
        /// The fields of the data model with their item IDs and the columns that store them.
        /// </summary>
        public ItemMappings ItemMappings
        {
            get
            {
                if (_itemMappings == null)
                {
                    _itemMappings = new ItemMappings();
                    _itemMappings.InitItemMappings(DataRecord);
                    foreach (Table table in GetTables().Values)
                    {
                        foreach (Column column in table.Columns.Values)
                        {
                            _itemMappings.Add(column);
                        }
                    }
                }
                return _itemMappings;
            }
        }

        public bool IsGeneric
        {
            get
            {
                return (_dataPartitionType == DataPartitionTypeEnum.GenericStream)
                    || (_dataPartitionType == DataPartitionTypeEnum.GenericInDepth);
            }
        }

        /// <summary>
        /// True when the data are those of another instrument, named in the connection string.
        /// </summary>
        public bool IsRelative
        {
            get
            {
                string connectionString = ConnectionInfo.GetConnectionString(Util.GetInternalPWD());
                if (String.IsNullOrWhiteSpace(connectionString))
                {
                    return false;
                }
                return !String.IsNullOrEmpty(new BlaiseConnectionStringBuilder(connectionString).InstrumentID);
            }
        }

        /// <summary>
        /// The table that holds one row per form: the form table, else the only or first flat table.
        /// </summary>
        public Table MainTable
        {
            get
            {
                Table table = GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                if (table == null)
                {
                    table = GetFirstTableByType(Table.TableTypeEnum.FlatData);
                }
                if (table == null && TableCount > 0)
                {
                    table = GetTables()[0];
                }
                return table;
            }
        }

        public PrimaryKeyTypeEnum PrimaryKeyType
        {
            get
            {
                Table mainTable = MainTable;
                Index primaryKey = (mainTable == null) ? null : mainTable.GetPrimaryKey();
                if (primaryKey == null || primaryKey.ColumnList.Count == 0)
                {
                    return PrimaryKeyTypeEnum.NoPrimaryKey;
                }
                if (primaryKey.GetFirstColumnByType(ColumnTypeEnum.FormID) != null && primaryKey.GetFirstColumnByType(ColumnTypeEnum.QuestionName) == null)
                {
                    return PrimaryKeyTypeEnum.FormID;
                }
                return PrimaryKeyTypeEnum.PrimaryKey;
            }
        }

        public bool SupportsFormIDs
        {
            get
            {
                Table mainTable = MainTable;
                return (mainTable != null) && (mainTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID) != null);
            }
        }

        /// <summary>
        /// True when the data of a form are stored as one stream.
        /// </summary>
        public bool SupportsRecordStreams
        {
            get { return GetFirstColumnByType(ColumnTypeEnum.DataStream) != null; }
        }

        /// <summary>
        /// True when the tables keep versions of a form (BeginStamp in the key).
        /// </summary>
        public bool SupportsVersioning
        {
            get { return GetFirstColumnByType(ColumnTypeEnum.BeginStamp) != null; }
        }

        /// <summary>
        /// True when versions of a form are closed with an EndStamp.
        /// </summary>
        public bool UseDataVersioning
        {
            get { return SupportsVersioning && GetFirstColumnByType(ColumnTypeEnum.EndStamp) != null; }
        }

        /// <summary>
        /// True for data interfaces of the current version, which store the interview mode.
        /// </summary>
        public bool SupportsModes
        {
            get { return IsSupportedVersion(_version) && _version != "1.0"; }
        }

        public int TableCount
        {
            get { return GetTables().Count; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Raises the version of the data interface to the current version.
        /// </summary>
        public void SetCurrentVersion()
        {
            _version = CURRENT_VERSION;
        }

        /// <summary>
        /// The data model file name, rooted at the folder of the data interface file; when it is not
        /// there, the data model search path is tried.
        /// </summary>
        public string GetRootedDataModelFileName()
        {
            string fileName = _dataModelFileName;
            if (String.IsNullOrWhiteSpace(fileName) || Path.IsPathRooted(fileName))
            {
                return fileName;
            }
            if (!String.IsNullOrEmpty(_fileName))
            {
                fileName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_fileName)), fileName);
            }
            if (!File.Exists(fileName) && !String.IsNullOrEmpty(_dataModelSearchPath))
            {
                string searchFileName = Path.Combine(_dataModelSearchPath, Path.GetFileName(_dataModelFileName));
                if (File.Exists(searchFileName))
                {
                    fileName = searchFileName;
                }
            }
            return fileName;
        }

        /// <summary>
        /// True when the data model has the data checksum this data interface was made for.
        /// </summary>
        public bool HasIdenticalDataChecksum(IPreparedDatamodel dataModel)
        {
            if (dataModel == null)
            {
                return false;
            }
            return String.IsNullOrEmpty(_dataCheckSum) || (string.Compare(_dataCheckSum, dataModel.DataChecksum, true) == 0);
        }

        /// <summary>
        /// All tables of all catalogs and schemas.
        /// </summary>
        public Tables GetTables()
        {
            Tables tables = new Tables(this, null);
            foreach (Catalog catalog in _catalogs.Values)
            {
                foreach (Schema schema in catalog.Schemas.Values)
                {
                    foreach (Table table in schema.Tables.Values)
                    {
                        tables.Add(table);
                    }
                }
            }
            return tables;
        }

        public Tables GetTablesByType(Table.TableTypeEnum tableType)
        {
            Tables tables = new Tables(this, null);
            foreach (Table table in GetTables().Values)
            {
                if (table.TableType == tableType)
                {
                    tables.Add(table);
                }
            }
            return tables;
        }

        public Table GetFirstTableByType(Table.TableTypeEnum tableType)
        {
            foreach (Table table in GetTables().Values)
            {
                if (table.TableType == tableType)
                {
                    return table;
                }
            }
            return null;
        }

        /// <summary>
        /// The table made for the Blaise object (key, index) with the given name, ignoring case.
        /// </summary>
        public Table GetTableByBlaiseObject(string blaiseObjectName, Table.BlaiseObjectTypeEnum blaiseObjectType)
        {
            foreach (Table table in GetTables().Values)
            {
                if (table.BlaiseObjectType == blaiseObjectType && string.Compare(table.BlaiseObjectName, blaiseObjectName, true) == 0)
                {
                    return table;
                }
            }
            return null;
        }

        public Sequence GetFirstSequenceByType(Sequence.SequenceTypeEnum sequenceType)
        {
            foreach (Catalog catalog in _catalogs.Values)
            {
                foreach (Schema schema in catalog.Schemas.Values)
                {
                    foreach (Sequence sequence in schema.Sequences.Values)
                    {
                        if (sequence.SequenceType == sequenceType)
                        {
                            return sequence;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The column that stores the named field (passing back its mapping), preferring the main
        /// table; without a mapping, the first column of the given type.
        /// </summary>
        public Column FindBestColumn(string fieldName, ColumnTypeEnum columnType, ref ItemMapping itemMapping)
        {
            Table mainTable = MainTable;
            if (ItemMappings.ContainsKey(fieldName))
            {
                itemMapping = ItemMappings[fieldName];
                Column bestColumn = null;
                foreach (Column column in itemMapping.Columns.Values)
                {
                    if (bestColumn == null || column.Table == mainTable)
                    {
                        bestColumn = column;
                    }
                }
                if (bestColumn != null)
                {
                    return bestColumn;
                }
            }
            // [COUNT] is the number of records, a column that no table holds.
            if (string.Equals(fieldName, "[COUNT]", StringComparison.OrdinalIgnoreCase))
            {
                return new Column("COUNT(*)", ColumnTypeEnum.FlatCount);
            }
            // A reserved name in brackets ("[FORMID]", "[DATASTREAM]") stands for the column of its kind.
            ColumnTypeEnum reservedColumnType;
            if (fieldName.StartsWith("[") && Enum.TryParse(fieldName.Trim('[', ']').Replace("_", ""), true, out reservedColumnType))
            {
                columnType = reservedColumnType;
            }
            if (mainTable != null && mainTable.Columns.GetFirstColumnByType(columnType) != null)
            {
                return mainTable.Columns.GetFirstColumnByType(columnType);
            }
            return GetFirstColumnByType(columnType);
        }

        private Column GetFirstColumnByType(ColumnTypeEnum columnType)
        {
            foreach (Table table in GetTables().Values)
            {
                Column column = table.Columns.GetFirstColumnByType(columnType);
                if (column != null)
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// A copy of the data interface (through its XML); without tables, the copy has no catalogs.
        /// The copy shares the data model of the original.
        /// </summary>
        public static DataInterface Clone(DataInterface dataInterface, bool includeTables)
        {
            DataInterface clone = null;
            XmlSerializer serializer = new XmlSerializer(typeof(DataInterface));
            using (StringWriter writer = new StringWriter())
            {
                bool changed = dataInterface.Changed;
                serializer.Serialize(writer, dataInterface);
                dataInterface.Changed = changed;
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    clone = (DataInterface)serializer.Deserialize(reader);
                }
            }
            clone.FileName = dataInterface.FileName;
            clone._dataModelSearchPath = dataInterface._dataModelSearchPath;
            clone._dataModel = dataInterface._dataModel;
            if (!includeTables)
            {
                clone.Catalogs.Clear();
            }
            return clone;
        }

        public override void Clear()
        {
            base.Clear();
            _catalogs.Clear();
        }

        #endregion Methods

        #region IXmlSerializable Members

        public override void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
            _isLoading = true;
            this._version = reader.ReadElementContentAsString();
            if (!IsSupportedVersion(_version))
            {
                reader.Close();
                throw new NotSupportedException("This data interface has a version number that is not supported by the Blaise version that you are using. Please recreate your data interface file. We are sorry for the inconvenience.");
            }
            this._connectionInfo.ReadXml(reader);
            _dataModelFileName = reader.ReadElementContentAsString("DataModelFileName", String.Empty);
            _librarySearchPath = reader.ReadElementContentAsString("LibrarySearchPath", String.Empty);
            _dataPartitionType = (DataPartitionTypeEnum)Enum.Parse(typeof(DataPartitionTypeEnum), reader.ReadElementContentAsString("DataPartitionType", String.Empty), true);
            _dataCheckSum = reader.ReadElementContentAsString("DataChecksum", String.Empty);
            _catalogs.ReadXml(reader);
            _isLoading = false;
            reader.ReadEndElement();
        }

        public override void WriteXml(XmlWriter writer)
        {
            if (_dataModel != null)
            {
                _dataCheckSum = _dataModel.DataChecksum;
            }
            writer.WriteElementString("Version", _version);
            this._connectionInfo.WriteXml(writer);
            writer.WriteElementString("DataModelFileName", _dataModelFileName ?? String.Empty);
            writer.WriteElementString("LibrarySearchPath", _librarySearchPath ?? String.Empty);
            writer.WriteElementString("DataPartitionType", _dataPartitionType.ToString());
            writer.WriteElementString("DataChecksum", _dataCheckSum ?? String.Empty);
            _catalogs.WriteXml(writer);
            Changed = false;
        }

        #endregion
    }
}
