/*
 * Holds records in memory in a System.Data.DataSet whose tables and columns are built from the
 * catalogs, schemas and tables of a DataInterface. No file or database sits behind it. A read
 * starts from a row of the navigation table, which is the DataTable named after the interface's
 * MainTable. It follows child relations named "{navigation}_{child}" and copies cell values into a
 * data record, using different rules for each DataPartitionType. Writes go through pooled table
 * adapters, and per-key cursor positions sit in _rowIndexes next to sorted DataViews supplied by
 * the KeyAccessor. Records taken from the record pool with GetDataRecord are released by casting
 * to PooledDataRecord and calling Dispose, which every pooled caller does in a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Common.Pooling;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using Constants = PritaNor.Blaise.Data.Common.Constants;
using DataValues = PritaNor.Blaise.Data.DataValues;
using Factory = PritaNor.Blaise.Data.Factory;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Runtime.Types;
using Model = PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using Convert = System.Convert;


namespace PritaNor.Blaise.Data.Provider
{
    using Constants = PritaNor.Blaise.Data.Common.Constants; // the namespace PritaNor.Blaise.Constants would be found first
    /// <summary>
    /// BlaiseDataSet gives in-memory disconnected access to external Blaise Data.
    /// </summary>
    public class ExclusiveDataSet : IDataProvider, IDisposable, IDataSet
    {
        #region fields
        /// <summary>
        /// One DataTable per interface table. Every read and write works on these tables. The
        /// internal DataSet property can replace it, and Dispose disposes it.
        /// </summary>
        protected System.Data.DataSet _dataSet = null;
        /// <summary>
        /// Read only by ReadRecord(int). When the FormID column lives in a CaseInfo table, each
        /// entry gives the name and data type of one primary-key field to copy out of the matched
        /// row.
        /// </summary>
        protected List<IDataField> _pkFields = null;
        protected DataInterface _dataInterface = null;
        /// <summary>
        /// Resolved once by SetNavigationTable from the MainTable name and reused after that. Its
        /// TableName is the first half of every child relation name used in reads and deletes.
        /// </summary>
        protected DataTable _navigationTable = null;
        /// <summary>
        /// Created on first use by the ReadRecord branches that read in-depth or label-based
        /// tables, then shared by all later reads. It picks which value column matches a data type.
        /// </summary>
        private InDepthTableColumnSelector _inDepthTableColumnSelector = null;
        /// <summary>
        /// Pool of data records built against DataModel, with size _poolSize, lazy loading and FIFO
        /// access. GetDataRecord acquires from it, and every acquiring method disposes the record
        /// when done.
        /// </summary>
        private Pool<IDataRecord> _dataRecordPool = null;
        /// <summary>
        /// Pool of table adapter sets bound to this instance and its DataInterface.
        /// WriteCompressedData takes one set per write through GetTableAdapters and disposes it in
        /// finally.
        /// </summary>
        private Pool<PooledDataSetTableAdapters> _tableAdaptersPool = null;
        /// <summary>
        /// Returned read-only through the AccessMode property.
        /// </summary>
        private AccessModeEnum _accessMode;

        #region indexes
        /// <summary>
        /// Capacity for both pools. Field initializers run before the constructor body, so the
        /// pools are always built with 50 slots.
        /// </summary>
        private int _poolSize = 50;
        /// <summary>
        /// Counter for FormIDs generated when there is no CaseInfo adapter. Starting at -1 makes
        /// the first generated ID 0, the next 1, and so on.
        /// </summary>
        private int _lastFormID = -1;
        /// <summary>
        /// Supplies a KeyInfo for a key name. The KeyInfo carries the key definition, the key
        /// fields and the sorted DataView that cursor positions index into.
        /// </summary>
        private KeyAccessor _keyAccessor = null;
        /// <summary>
        /// Cursor position per key name in that key's sorted view. The comparer ignores case, so
        /// "Primary" and "PRIMARY" share one cursor. A value of -1 means the cursor is not yet
        /// positioned.
        /// </summary>
        private Dictionary<string, int> _rowIndexes = null;
        /// <summary>
        /// Cache of one reusable DataView per table name, filled by GetDataView. The default
        /// comparer is used, so table-name lookups here are case-sensitive.
        /// </summary>
        private Dictionary<string, DataView> _dataViews = null;
        #endregion
        #endregion
        #region events
        /// <summary>
        /// Raised by the update routines with ProgressEventArgs. A report of (1, 1, text) signals
        /// progress or completion, and (-1, -1, text) signals an error just before the exception is
        /// rethrown.
        /// </summary>
        public event ProgressEventHandler OnUpdateProgress;
        #endregion
        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveDataSet(DataInterface dataInterface, bool includeStructure)
        {
            // Any failure in this body is rethrown as the provider exception carrying only the
            // original message. That includes the null check below and failures in InitObjects.
            try
            {
                if (dataInterface == null)
                {
                    throw new ArgumentNullException("DataInterface has not been assigned. Cannot create BlaiseDataSet");
                }

                if (_dataRecordPool == null)
                {
                    // The factory delegate reads the DataModel property when it runs, not when the
                    // pool is built. So records created after InitObjects see the interface that
                    // InitObjects assigned.
                    _dataRecordPool = new Pool<IDataRecord>(_poolSize, delegate(Pool<IDataRecord> p) { return new PooledDataRecord(p, DataModel); }, LoadingMode.Lazy, Common.Pooling.AccessMode.FIFO);
                }

                // Must run before any record is created: GetDataRecord and the pooled record
                // factory depend on _dataInterface, which is set here. With includeStructure true,
                // this also builds every table.
                InitObjects(dataInterface, includeStructure);  

                if (_tableAdaptersPool == null)
                {
                    // The delegate passes this instance to each adapter set, so the adapters can
                    // reach the same DataSet that reads use.
                    _tableAdaptersPool = new Pool<PooledDataSetTableAdapters>(_poolSize, delegate(Pool<PooledDataSetTableAdapters> p) { return new PooledDataSetTableAdapters(p, DataInterface, this); }, LoadingMode.Lazy, Common.Pooling.AccessMode.FIFO);
                }  
            }
            catch (Exception ex)
            {
                // The message keeps the original text after a colon, e.g.
                // "...occured:\r\n:DataInterface has not been assigned...".
                throw new BlaiseDataProviderException(string.Format("Cannot create BlaiseDataSet. The following error occured:\r\n:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveDataSet(DataInterface dataInterface)
            : this(dataInterface, true)
        {
        }

        /// <summary>
        /// Builds the set from a record's data model rather than from a prepared interface. The
        /// tables then come from the default structure added to a fresh DataInterface.
        /// </summary>
        public ExclusiveDataSet(IDataRecord dataRecord)
        {
            try
            {
                // A null record is reported through the same wrapping catch as the other
                // constructor.
                if (dataRecord == null)
                {
                    throw new ArgumentNullException("DataRecord has not been assigned. Cannot create BlaiseDataSet");
                }

                if (_dataRecordPool == null)
                {
                    _dataRecordPool = new Pool<IDataRecord>(_poolSize, delegate(Pool<IDataRecord> p) { return new PooledDataRecord(p, DataModel); }, LoadingMode.Lazy, Common.Pooling.AccessMode.FIFO);
                }

                // Creates the DataInterface, the key accessor, the cursor map and every table. It
                // throws through CheckState if the record's model is missing.
                InitObjects(dataRecord);                

                if (_tableAdaptersPool == null)
                {
                    // Built after InitObjects for the same reason as in the first constructor: the
                    // delegate captures the DataInterface property.
                    _tableAdaptersPool = new Pool<PooledDataSetTableAdapters>(_poolSize, delegate(Pool<PooledDataSetTableAdapters> p) { return new PooledDataSetTableAdapters(p, DataInterface, this); }, LoadingMode.Lazy, Common.Pooling.AccessMode.FIFO);
                }
            }
            catch (Exception ex)
            {
                throw new BlaiseDataProviderException(string.Format("Cannot create BlaiseDataSet. The following error occured:\r\n:{0}", ex.Message));
            }
        }
        #endregion
        #region properties
        /// <summary>
        /// Virtual, so derived sets can report completeness differently.
        /// </summary>
        public virtual bool IsDataComplete
        {
            // True only when the DataSet exists, its ExtendedProperties holds the marker key, and
            // that value converts to true. A missing key or a false value gives false.
            get { return _dataSet != null && _dataSet.ExtendedProperties.ContainsKey(Constants.CONTAINS_ALL_RECORDS_IN_SELECTION) && Convert.ToBoolean(_dataSet.ExtendedProperties[Constants.CONTAINS_ALL_RECORDS_IN_SELECTION]); }
        }

        public AccessModeEnum AccessMode
        {
            get { return _accessMode; }
        }

        /// <summary>
        /// The internal setter replaces only the reference. Tables, the cached navigation table and
        /// cached views stay as they were built for the earlier interface.
        /// </summary>
        public DataInterface DataInterface
        {
            get
            {
                return _dataInterface;
            }
            internal set
            {
                _dataInterface = value;
            }
        }
        
        /// <summary>
        /// Gets a value determining whether there exists records
        /// in the set, related to the datainterface.
        /// </summary>
        public bool ContainsData
        {
            //should be opened with a dataInterface
            get
            {
                // Counts only the rows of the main table. Rows that exist only in child tables do
                // not make this true.
                return (_dataInterface != null) && (_dataSet != null) && (_dataSet.Tables.Count > 0)
                       && (_dataSet.Tables[_dataInterface.MainTable.Name].Rows.Count > 0);
            }
        }

        /// <summary>
        /// Clears all cached records from the set.
        /// </summary>
        public void ClearData()
        {
            // Rows are removed, but tables, columns and the cached DataViews stay, so the set can
            // be refilled without rebuilding its structure.
            if (_dataSet != null)
            {
                foreach (DataTable table in _dataSet.Tables)
                {
                    table.Rows.Clear();
                }
            }

            // Reset all key cursor indexes
            if (_rowIndexes != null)
                _rowIndexes.Clear();
        }

        /// <summary>
        /// Returns the numbers of records in the set.
        /// </summary>
        public int RecordCount
        {
            // Returns -1 when there is no DataSet, no interface or no main table in the DataSet.
            // Otherwise it returns the main table's row count, so an empty table gives 0 rather
            // than -1.
            get
            {
                int retVal = -1;
                if (_dataSet != null && _dataInterface != null)
                {
                    DataTable mainTable = _dataSet.Tables[_dataInterface.MainTable.Name];
                    if (mainTable != null)
                    {
                        retVal = mainTable.Rows.Count;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Used by code that fills or swaps the in-memory tables. Swapping leaves _navigationTable
        /// and the views in _dataViews bound to the earlier DataSet's tables.
        /// </summary>
        internal System.Data.DataSet DataSet
        {
            get
            {
                return _dataSet;
            }
            set
            {
                _dataSet = value;
            }
        }
        
        /// <summary>
        /// The Datamodel that is used by the current DataInterface.
        /// </summary>
        public Model.IPreparedDatamodel DataModel
        {
            get
            {
                // Null when no interface is assigned. The pooled record factory uses this
                // property, so records can only be built once an interface exists.
                if (_dataInterface == null)
                {
                    return null;
                }

                return _dataInterface.DataModel;
            }
        }
        #endregion
        /// <summary>
        /// Initializes the DataSet with an input file and a DataInterface
        /// </summary>
        private void InitObjects(IDataRecord dataRecord)
        {
            // The interface comes straight from the record's model, and AddDefaultTableStructure
            // fills in its catalogs, schemas and tables. Only after that do the loops below have
            // tables to copy.
            _dataInterface = new DataInterface(dataRecord.DataModel);
            
            Factory.DataInterfaceFactory.AddDefaultTableStructure(_dataInterface);

            // Created before any table exists. It receives this instance and can only be used once
            // the tables below are in place.
            _keyAccessor = new KeyAccessor(this);

            // Ignores case so that cursor lookups by key name match whatever casing callers use.
            _rowIndexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            // Unnamed here, unlike the DataInterface overload, which names the DataSet after the
            // data model.
            _dataSet = new System.Data.DataSet();
            
            // Walks catalog, then schema, then table. Each interface table becomes one DataTable
            // with the same name, and every interface column becomes one DataColumn.
            foreach (Catalog cat in _dataInterface.Catalogs.Values)
            {
                foreach (Schema schem in cat.Schemas.Values)
                {
                    // Add new temp tables to the dataset based on the dataInterface
                    foreach (Table tab in schem.Tables.Values)
                    {
                        DataTable table = new DataTable();

                        //Set the tablename
                        table.TableName = tab.Name;

                        foreach (Column column in tab.Columns.Values)
                        {
                            DataColumn dataColumn = new DataColumn();

                            // Set the name and the datatype of the new DataColumn
                            dataColumn.ColumnName = column.Name;

                            // Here the .NET type comes from the column's type alone. The other
                            // overload also consults a data record.
                            dataColumn.DataType = DataRecordHelper.GetSystemType(column.ColumnType);

                            // Add the column to the new tables collection of columns
                            table.Columns.Add(dataColumn);

                        }//foreach (Column column in tab.Columns)

                        _dataSet.Tables.Add(table);
                    }
                }
            }

            // Runs after the tables are built, so a missing data model surfaces only at this point
            // and leaves _dataViews unassigned.
            CheckState();

            // Views are created on demand by GetDataView and cached in this map.
            _dataViews = new Dictionary<string, DataView>();
        }
        
        /// <summary>
        /// Initializes the DataSet with an input file and a DataInterface
        /// </summary>
        private void InitObjects(DataInterface dataInterface, bool includeStructure)
        {
            // The caller's interface is kept by reference, not rebuilt.
            _dataInterface = dataInterface;

            _keyAccessor = new KeyAccessor(this);

            _rowIndexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            // The DataSet takes the data model's name.
            _dataSet = new System.Data.DataSet(_dataInterface.DataModel.Name);

            // Guarantees an interface and a data model before GetDataRecord, which depends on
            // DataModel, is called below.
            CheckState();

            // With includeStructure false, the DataSet has no tables. Anything that calls
            // SetNavigationTable then throws until tables are added, for example through the
            // DataSet property.
            if (includeStructure)
            {
                // A pooled record serves only to work out the column types below.
                IDataRecord structureDataRecord = GetDataRecord();
                foreach (Catalog cat in _dataInterface.Catalogs.Values)
                {
                    foreach (Schema schem in cat.Schemas.Values)
                    {
                        // Add new temp tables to the dataset based on the dataInterface
                        foreach (Table tab in schem.Tables.Values)
                        {
                            // Each table is named after the interface table. Reads and deletes
                            // look tables up by that name.
                            DataTable table = new DataTable(tab.Name);

                            foreach (Column column in tab.Columns.Values)
                            {
                                DataColumn dataColumn = new DataColumn();

                                // Set the name and the datatype of the new DataColumn
                                dataColumn.ColumnName = column.Name;

                                // The .NET type is derived from the interface column together with
                                // the structure record. This lets column types follow the fields'
                                // actual data types.
                                dataColumn.DataType = DataRecordHelper.GetSystemType(column, structureDataRecord);

                                // Add the column to the new tables collection of columns
                                table.Columns.Add(dataColumn);
                            }
                            _dataSet.Tables.Add(table);
                        }
                    }
                }
            }

            _dataViews = new Dictionary<string, DataView>();
        }

        /// <summary>
        /// Check the current state of the DataSet.
        /// Throws exception in case of a violation.
        /// </summary>
        private void CheckState()
        {
            // Called at the start of most public methods. It guarantees that _dataInterface and
            // its DataModel are both set before anything touches the tables.
            if (_dataInterface == null)
            {
                throw new BlaiseDataProviderException("Invalid DataSet. DataInterface could not be initialized.");
            }

            if (_dataInterface.DataModel == null)
            {
                throw new BlaiseDataProviderException("Invalid DataSet. DataModel could not be initialized.");
            }
        }

        #region IDataProvider Members

        /// <summary>
        /// Sets the Data model name.
        /// </summary>
        public void SetDataModelName(string fileName)
        {
            // The data model is fixed by the DataInterface given at construction, so this always
            // throws.
            throw new NotImplementedException("Cannot set datamodel on a BlaiseDataSet directly");
        }

        /// <summary>
        /// Gets and sets the DataFile name.
        /// Throws an exception when used.
        /// </summary>
        public string DataFileName
        {
            // Reading the name throws NotSupportedException, and setting it throws
            // NotImplementedException. No data file exists to name.
            get { throw new System.NotSupportedException("Unable to get DataFileName. A BlaiseDataSet is a disconnected dataSet and does not rely on a data file."); }
            set
            {
                throw new NotImplementedException("Cannot set DataFileName on a BlaiseDataSet directly. A BlaiseDataSet is a disconnected dataSet and does not rely on a data file.");
            }
        }

        /// <summary>
        /// Deletes the record based on DataRow and DataInterface object instances
        /// </summary>
        /// <param name="dataRow">The DataRow to delete</param>
        public void DeleteRecord(DataRow dataRow)
        {
            // Removes one case: its child rows first, then the navigation row. Child rows are
            // found through the relation "{navigation}_{child}"; for example, navigation table
            // Main and child Flat give the relation "Main_Flat".
            CheckState();

            DataTable paTable = null;
            Table meTable = null;

            // Must run before the switch, because every branch reads _navigationTable.TableName.
            SetNavigationTable();

            if (dataRow != null)
            {
                try
                {
                    // The partition type decides which child tables hold a case's data. Stream and
                    // SingleTable keep the whole case in the navigation row itself.
                    switch (_dataInterface.DataPartitionType)
                    {
                        case DataPartitionTypeEnum.Stream:
                            // A stream-partitioned case is one navigation row, so it is removed
                            // directly. Its RowState then becomes Detached, and the final removal
                            // below is skipped.
                            _dataSet.Tables[_navigationTable.TableName].Rows.Remove(dataRow);
                            break;
                        case DataPartitionTypeEnum.CaseBased:
                            // Case-based data spreads a case over several Data tables, each linked
                            // as a child of the navigation row.
                            foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.Data).Values)
                            {
                                paTable = _dataSet.Tables[table.Name];
                                // GetChildRows returns an array, so removing rows from paTable
                                // inside this loop does not disturb the iteration.
                                foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                {
                                    paTable.Rows.Remove(row);
                                }
                            }
                            //in case of case-based the flat data table.
                            meTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FlatData);
                            if (meTable != null)
                            {
                                paTable = _dataSet.Tables[meTable.Name];

                                foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                {
                                    paTable.Rows.Remove(row);
                                }
                            }
                            break;
                        case DataPartitionTypeEnum.LabelBased:
                            // Label-based data keeps one row per field in flat tables, so all of
                            // that case's rows are removed from every flat table.
                            foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.FlatData).Values)
                            {
                                paTable = _dataSet.Tables[table.Name];
                                foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                {
                                    paTable.Rows.Remove(row);
                                }
                            }
                            break;
                        case DataPartitionTypeEnum.SingleTableCaseBased:
                            // Single-table case-based data uses SingleData tables, plus an
                            // optional flat table for special and open values.
                            foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.SingleData).Values)
                            {
                                paTable = _dataSet.Tables[table.Name];
                                foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                {
                                    paTable.Rows.Remove(row);
                                }
                            }
                            //in case of single table case-based, the flat data table
                            meTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FlatData);
                            if (meTable != null)
                            {
                                paTable = _dataSet.Tables[meTable.Name];

                                foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                {
                                    paTable.Rows.Remove(row);
                                }
                            }
                            break;
                        case DataPartitionTypeEnum.SingleTable:
                            // A single-table case is only the navigation row, as with streams.
                            _dataSet.Tables[_navigationTable.TableName].Rows.Remove(dataRow);
                            break;
                    }

                    //go through the Trigram tables
                    foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.Trigram).Values)
                    {
                        paTable = _dataSet.Tables[table.Name];

                        foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                        {
                            paTable.Rows.Remove(row);
                        }
                    }

                    //go through the InDepth tables
                    foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.InDepth).Values)
                    {
                        paTable = _dataSet.Tables[table.Name];

                        foreach (DataRow row in dataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                        {
                            paTable.Rows.Remove(row);
                        }
                    }

                    // The navigation row goes last, after its child rows were found through it.
                    if (dataRow.RowState != DataRowState.Detached)
                    {
                        _dataSet.Tables[_navigationTable.TableName].Rows.Remove(dataRow);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during removal, including a missing relation name, is rethrown
                    // with only its message.
                    throw new BlaiseDataProviderException(string.Format("Error while deleting record.\n\rThe following error occured:\n\r{0}", ex.Message));
                }
            }
            else
            {
                throw new BlaiseDataProviderException("Delete record error. Cannot delete record, because there isn't an active record");
            }
        }
        
        /// <summary>
        /// Reads a record from the data.
        /// </summary>
        public byte[] ReadCompressedData(DataRow activeDataRow)
        {
            // Returns the case in compressed form. A pooled record is filled and passed to
            // GetCompressedData, and in finally the record is disposed.
            CheckState();
            byte[] retVal = null;
            IDataRecord dataRecord = null;

            SetNavigationTable();

            if (activeDataRow != null)
            {
                try
                {
                    // GetDataRecord clears the record already. ReadRecord clears it again before
                    // filling.
                    dataRecord = GetDataRecord();
                    dataRecord.ClearData();
                    ReadRecord(activeDataRow, dataRecord);
                    retVal = DataRecordHelper.GetCompressedData(dataRecord);
                }
                catch (Exception ex)
                {
                    throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", ex.Message));
                }
                finally
                {
                    // Only PooledDataRecord instances come from the pool, so only those are
                    // disposed.
                    if (dataRecord is PooledDataRecord)
                    {
                        ((PooledDataRecord)dataRecord).Dispose();
                    }
                }
            }
            else
            {
                // A null row is rejected outside the try, so this message is not wrapped a second
                // time.
                throw new BlaiseDataProviderException("ReadRecord error. Cannot read record, because there isn't an active record");
            }

            return retVal;
        }

        /// <summary>
        /// Reads the record currently pointed to by dataRow and stores it in dataRecord.
        /// </summary>
        public IStoredRecord ReadRecord(DataRow activeDataRow)
        {
            // Returns a record the caller keeps. It is therefore built with
            // DataFactory.GetDataRecord outside the pool and is never disposed here.
            CheckState();
            IStoredRecord retVal = null;
            IDataRecord dataRecord = null;

            SetNavigationTable();

            if (activeDataRow != null)
            {
                try
                {
                    dataRecord = DataFactory.GetDataRecord(_dataInterface.DataModel);
                    
                    dataRecord.ClearData();

                    // The StoredRecord is created before the fill and returned after it.
                    retVal = new StoredRecord(dataRecord);

                    ReadRecord(activeDataRow, dataRecord);
                }
                catch (Exception ex)
                {
                    throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", ex.Message));
                }
            }
            else
            {
                throw new BlaiseDataProviderException("ReadRecord error. Cannot read record, because there isn't an active record");
            }

            return retVal;
        }

        /// <summary>
        /// Gets the FormID of the record currently pointed to by dataRow via index
        /// </summary>
        public int GetFormIDAtIndex(int index)
        {
            // The index counts positions in the navigation table's Rows collection, not in any
            // key's sorted view. With 3 rows, index 3 returns -1 and index 2 reads the last row.
            int retVal = -1;
            SetNavigationTable();

            if (_navigationTable != null && index < _navigationTable.Rows.Count)
            {
                DataRow activeDataRow = _navigationTable.Rows[index];
                Table formInfoTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                // Gives -1 when the interface has no FormInfo table or that table has no FormID
                // column.
                retVal = GetFormID(activeDataRow, formInfoTable);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the record via index currently pointed to by dataRow and stores it in dataRecord, no checking made to see if the keyname exists.
        /// </summary>
        public byte[] ReadRecordAtIndex(int index, string keyName, IDataRecord dataRecord)
        {
            // Unlike GetFormIDAtIndex, the index here counts positions in the key's sorted
            // DataView. An unknown key returns null, and an out-of-range index throws from the
            // DataView.
            DataRow activeDataRow = null;
            byte[] retVal = null;

            SetNavigationTable();

            if (_navigationTable != null)
            {
                KeyInfo keyInfo = _keyAccessor.GetKeyInfo(keyName);
                if (keyInfo != null)
                {
                    // The view holds DataRowViews, and .Row gives the underlying navigation row to
                    // read.
                    activeDataRow = keyInfo.DataView[index].Row;
                    // The caller's record is filled and stays the caller's. It is not disposed
                    // here.
                    retVal = ReadRecordAsByteArray(activeDataRow, dataRecord);
                }
            }
            return retVal;
        }

        /* Get methods are separate for speed */
        /// <summary>
        /// Gets the BlockField out of a DataRecord. Return null if no DataRecord supplied.
        /// </summary>
        /// <param name="dataRecord"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        private static IBlockField GetBlockField(IDataRecord dataRecord, string fieldId)
        {
            // Resolves a block by ID so that single-table rows can place values inside it. A null
            // result sends the caller to record-level fields instead.
            IBlockField blockField = null;
            // Special case for D-variable
            if (fieldId == "D")
            {
                // The ID "D" is never looked up and always yields null.
                return null;
            }
            // Only PooledDataRecord and HierarchicalDataRecord are searched. Any other record type
            // yields null. So does a field that is not a block, because of the "as" cast.
            if (dataRecord is PooledDataRecord)
            {
                blockField = ((PooledDataRecord)dataRecord).GetFieldByID(fieldId) as IBlockField;
            }
            else if (dataRecord is HierarchicalDataRecord)
            {
                blockField = ((HierarchicalDataRecord)dataRecord).GetFieldByID(fieldId) as IBlockField;
            }
            return blockField;
        }

        /// <summary>
        /// Gets the DataField out of a DataRecord. Return null if no DataRecord supplied
        /// </summary>
        /// <param name="dataRecord"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        private static IDataField GetDataField(IDataRecord dataRecord, string fieldId)
        {
            // Same lookup as GetBlockField, but for data fields. Callers treat a null result as
            // "skip this row", which lets unknown field names pass without an exception.
            IDataField dataField = null;
            if (dataRecord is PooledDataRecord)
            {
                dataField = ((PooledDataRecord)dataRecord).GetFieldByID(fieldId) as IDataField;
            }
            else if (dataRecord is HierarchicalDataRecord)
            {
                dataField = ((HierarchicalDataRecord)dataRecord).GetFieldByID(fieldId) as IDataField;
            }

            return dataField;
        }

        /// <summary>
        /// Gets the FormID int value from the activeDataRow by the formInfoTable or -1 if not found.
        /// </summary>
        /// <param name="row">The DataRow containing the FormID column</param>
        /// <param name="formInfoTable">The FormInfo Table containing the FormID column</param>
        /// <returns>Returns the int value of the assigned FormID or -1 if not found</returns>
        private int GetFormID(DataRow row, Table formInfoTable)
        {
            // Returns -1 when there is no FormInfo table or it has no FormID column. A DBNull cell
            // in that column makes Convert.ToInt32 throw instead of returning -1.
            if (formInfoTable != null)
            {
                Column formIDCol = formInfoTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);
                if (formIDCol != null)
                {
                    return Convert.ToInt32(row[formIDCol.Name]);
                }
                else
                    return -1;
            }

            return -1;

        }

        /// <summary>
        /// This method is the internal routine for reading a record. it accepts a DataRecord for putting the retrieved data in and
        /// the DataRow (the current record).
        /// </summary>
        /// <param name="activeDataRow"></param>
        /// <param name="dataRecord"></param>
        private void ReadRecord(DataRow activeDataRow, IDataRecord dataRecord)
        {
            // Fills the record from one case. It first clears the record, then copies values by
            // partition type, then applies trigram suppression flags. DBNull cells are always
            // skipped, so the matching fields keep their cleared state.
            CheckState();
            DataTable paTable = null;
            Table inDepthTable = null;
            Table flatTable = null;
            DataRow[] accordingRows = null;
            
            // Clearing first ensures no value from an earlier case survives in a reused pooled
            // record.
            dataRecord.ClearData();

            if (activeDataRow != null)
            {
                try
                {
                    switch (_dataInterface.DataPartitionType)
                    {
                        case DataPartitionTypeEnum.Stream:
                            // The whole record is one byte stream in the DataStream column. The
                            // return ends the read here, so trigram flags are not applied to
                            // stream-partitioned data.
                            DataRecordHelper.SetRecordStream(dataRecord, activeDataRow["DataStream"] as byte[]);
                            return;
                        case DataPartitionTypeEnum.CaseBased:
                            // Each Data table holds some of the case's fields. A column is copied
                            // only when it names a field and its cell is not DBNull.
                            foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.Data).Values)
                            {
                                paTable = _dataSet.Tables[table.Name];
                                accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));
                                foreach (DataRow row in accordingRows)
                                {
                                    foreach (Column column in table.Columns.Values)
                                    {
                                        //column may not be linked to a field.
                                        if (!string.IsNullOrWhiteSpace(column.FieldName))
                                        {
                                            try
                                            {
                                                if (row[column.Name] != System.DBNull.Value)
                                                {
                                                    IDataField ff = dataRecord.GetField(column.FieldName) as IDataField;
                                                    // SetValue converts the cell into the field's value
                                                    // type.
                                                    DataRecordHelper.SetValue(ff, row[column.Name]);
                                                }
                                            }
                                            catch
                                            {
                                                // Any failure, from a field the model lacks to a
                                                // conversion error, is reported as a field missing
                                                // from the datamodel, naming column.FieldName.
                                                throw new BlaiseDataProviderException(string.Format("Error while creating BlaiseDataSet. The Field {0} that is listed in the DataInterface is not part of the datamodel", column.FieldName));
                                            }
                                        }
                                    }
                                }
                            }

                            // For a case-based DataInterface, we can add additional data from the single tablewith a FlattenedSpecialValues.
                            // This data is stored in the FlatTable of the DataInterface. We can store Special values and Open values.
                            // The data only contains Special values, of no open fields occur. The names are mentioned in the FormInfoTable
                            // combined with the keyValue. 
                            
                            //In case of Case-based, without the Single Table, this section is normally not needed. However, it is still possible that there
                            //is a BlaiseFlatTable defined in the Data Interface. If the section below for Special values is left out, the resulting
                            //Record will not contain any special values (Other/No Answer codes). 
                            flatTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FlatData);
                            if (flatTable != null)
                            {
                                paTable = _dataSet.Tables[flatTable.Name];
                                // Only the flat table rows that are child rows of activeDataRow
                                // are visited here.
                                if (paTable.Rows.Count > 0)
                                {
                                    // The FieldName-typed column holds, for each flat row, the
                                    // name of the field that row describes.
                                    string pkColumnName = flatTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FieldName).Name;
                                    string[] specialValueFieldNames = null;
                                    string[] openFieldNames = null;
                                  
                                    if (!string.IsNullOrEmpty(flatTable.SpecialAnswerFieldNames))
                                    {
                                        // The list is split on both ';' and ','. For example,
                                        // "A;B,C" gives three names. Empty entries are kept, so
                                        // "A;;B" also yields an empty name that matches nothing
                                        // useful.
                                        specialValueFieldNames = flatTable.SpecialAnswerFieldNames.Split(new char[] {';', ','});
                                    }

                                    if (!string.IsNullOrEmpty(flatTable.OpenFieldNames))
                                    {
                                        openFieldNames = flatTable.OpenFieldNames.Split(new char[] { ';', ',' });
                                    }

                                    foreach (DataRow row in activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                        {
                                            // One flat row speaks for one field. The name in this
                                            // row is compared against each configured name.
                                            string fieldName = row[pkColumnName] as string;

                                            if (specialValueFieldNames != null)
                                            {
                                                // The specialValue column name.
                                                string specialValueColumnName = flatTable.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseSpecialValues).Name;

                                                foreach (string specialValueFieldName in specialValueFieldNames)
                                                {
                                                    // If a name occurs in the row, and the corresponding column contains a value, we can add the 
                                                    // specialAnswer to the field
                                                    if (String.Compare(fieldName, specialValueFieldName, true) == 0 && row[specialValueColumnName] != System.DBNull.Value)
                                                    {
                                                        IDataField ff = dataRecord.GetField(fieldName) as IDataField;
                                                        // Setting the answer status first marks the field as
                                                        // holding a special answer rather than an ordinary
                                                        // value.
                                                        ff.Value.AnswerStatus = DataValues.AnswerStatus.SpecialAnswer;
                                                        ff.Value.SpecialAnswer = row[specialValueColumnName] as string;
                                                    }
                                                }
                                            }

                                            if (openFieldNames != null)
                                            {
                                                // The open value column name.
                                                string openValueColumnName = flatTable.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseOpenValues).Name;

                                                foreach (string openValueFieldName in openFieldNames)
                                                {
                                                    // If a name occurs in the row, and the corresponding column contains a value, we can add the 
                                                    // open value to the field
                                                    if (String.Compare(fieldName, openValueFieldName, true) == 0 && row[openValueColumnName] != System.DBNull.Value)
                                                    {
                                                        // Open values are written as the field's ordinary
                                                        // value through SetValue, not as a special answer.
                                                        IDataField ff = dataRecord.GetField(fieldName) as IDataField;
                                                        DataRecordHelper.SetValue(ff, row[openValueColumnName]);
                                                    }                                                    
                                                }
                                            }
                                        }//foreach (DataRow row in paTable.Rows)
                                   }//if( paTable.Rows.Count > 0)
                            }//if( flatTable != null)

                            // For a case-based DataInterface, we can add additional data from the InDepth table. 
                            // Fields defined with an InDepth-modifier are stored in the InDepthTables, providing all the data to support
                            // an InDepth-editor. This section will retrieve that information and store it in the DataRecord. 
                            inDepthTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.InDepth);
                            if (inDepthTable != null)
                            {
                                // The selector is created only when an in-depth table exists, and
                                // is then reused by later reads.
                                if (_inDepthTableColumnSelector == null)
                                {
                                    _inDepthTableColumnSelector = new InDepthTableColumnSelector();
                                }

                                paTable = _dataSet.Tables[inDepthTable.Name];

                                // As with the flat table, only the in-depth child rows of this
                                // case are visited.
                                if (paTable.Rows.Count > 0)
                                {
                                    // The FieldName and PropertyID columns together locate one
                                    // property of one field on each in-depth row.
                                    string fieldNameColumnName = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FieldName).Name;
                                    string propertyIDColumn = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.PropertyID).Name;

                                    foreach (DataRow row in activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName)))
                                    {
                                        string fieldName = row[fieldNameColumnName] as string;
                                        string propertyID = row[propertyIDColumn] as string;

                                        // Unlike the Data-table loop above, an unknown field name
                                        // here just skips the row instead of throwing.
                                        IDataField ff = GetDataField(dataRecord, fieldName);

                                        if (ff != null)
                                        {
                                            // Rows whose property ID the field does not define are
                                            // skipped.
                                            IFieldProperty property = ff.FieldProperties.GetItem(propertyID);
                                            if (property != null)
                                            {
                                                // The property's data type selects which value
                                                // column of the in-depth table holds its value.
                                                ColumnTypeEnum dataColumnType = _inDepthTableColumnSelector.GetDataColumnType(property.Value.DataType);
                                                string dataColumnName = inDepthTable.Columns.GetFirstColumnByType(dataColumnType).Name;

                                                DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                            }
                                        }
                                    }//foreach (DataRow row in paTable.Rows)
                                }//if (paTable.Rows.Count > 0)
                            }
                            break;
                        case DataPartitionTypeEnum.LabelBased:

                            // Label-based reads need the selector for every flat table, so it is
                            // created ahead of the loop.
                            if (_inDepthTableColumnSelector == null)
                            {
                                _inDepthTableColumnSelector = new InDepthTableColumnSelector();
                            }

                            // Each flat row describes one field: its name, one typed value column,
                            // an open-value column and a special-value column.
                            foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.FlatData).Values)
                            {
                                paTable = _dataSet.Tables[table.Name];
                                // Looked up once per table, since every row in the table uses the
                                // same name column.
                                string columnNameWithFieldName = table.Columns.GetFirstColumnByType(ColumnTypeEnum.FieldName).Name;
                                accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));

                                foreach (DataRow accordingRow in accordingRows)
                                {
                                    string fieldName = accordingRow[columnNameWithFieldName] as string;

                                    // Rows without a field name are skipped.
                                    if (!string.IsNullOrEmpty(fieldName))
                                    {
                                        IDataField dataField = GetDataField(dataRecord, fieldName);

                                        if (dataField != null)
                                        {
                                            // The field's own data type picks the value column.
                                            // For example, a string field reads from whichever
                                            // column the selector assigns to strings.
                                            ColumnTypeEnum dataType = _inDepthTableColumnSelector.GetDataColumnType(dataField.Value.DataType);
                                            string columnName = table.Columns.GetFirstColumnByType(dataType).Name;

                                            //There is a special case for enums and sets. 
                                            //Enums Sets are stored in FieldValueString and FieldValueNumber.
                                            if (dataType == ColumnTypeEnum._1STLABEL__DATA)
                                            {
                                                // A non-null label cell wins. Only a DBNull label
                                                // falls through to the open-value column below.
                                                if (accordingRow[columnName] != System.DBNull.Value)
                                                {
                                                    DataRecordHelper.SetValue(dataField, accordingRow[columnName]);
                                                }
                                                else
                                                {
                                                    //If _1StLabel_Data contains NULL, the value is read from the other value column.
                                                    columnName = table.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseOpenValues).Name;
                                                    if (accordingRow[columnName] != System.DBNull.Value)
                                                    {
                                                        DataRecordHelper.SetValue(dataField, accordingRow[columnName]);
                                                    }
                                                }
                                            }//if (dataType == ColumnTypeEnum._1STLABEL__DATA)
                                            else
                                            {
                                                // For every other type, only a non-null cell is
                                                // written.
                                                if (accordingRow[columnName] != System.DBNull.Value)
                                                {
                                                    DataRecordHelper.SetValue(dataField, accordingRow[columnName]);
                                                }
                                            }

                                            // The specialValue column name.
                                            string specialValueColumnName = table.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseSpecialValues).Name;

                                            // If the corresponding column contains a value, we can add the specialAnswer to the field
                                            if (accordingRow[specialValueColumnName] != System.DBNull.Value)
                                            {
                                                dataField.Value.AnswerStatus = DataValues.AnswerStatus.SpecialAnswer;
                                                // Convert.ToString turns a non-string cell into
                                                // text. The `as string` used in the other branches
                                                // would give null for such a cell.
                                                dataField.Value.SpecialAnswer = Convert.ToString(accordingRow[specialValueColumnName]);
                                            }
                                        }
                                    }
                                }
                            }

                            // In-depth properties are read after the field values, so properties
                            // attach to fields that are already filled.
                            inDepthTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.InDepth);
                            if (inDepthTable != null)
                            {
                                if (_inDepthTableColumnSelector == null)
                                {
                                    _inDepthTableColumnSelector = new InDepthTableColumnSelector();
                                }

                                // The in-depth child rows are fetched once and reused for the
                                // count check and the loop.
                                paTable = _dataSet.Tables[inDepthTable.Name];
                                accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));

                                // Only in-depth rows linked to this case are used here, as in the
                                // case-based branch.
                                if (accordingRows.Length > 0)
                                {
                                    string fieldNameColumnName = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FieldName).Name;
                                    string propertyIDColumn = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.PropertyID).Name;

                                    foreach (DataRow row in accordingRows)
                                    {
                                        string fieldName = row[fieldNameColumnName] as string;
                                        string propertyID = row[propertyIDColumn] as string;

                                        // Rows without a field name are skipped before any field
                                        // lookup.
                                        if (!string.IsNullOrEmpty(fieldName))
                                        {
                                            IDataField ff = GetDataField(dataRecord, fieldName);

                                            if (ff != null)
                                            {
                                                IFieldProperty property = ff.FieldProperties.GetItem(propertyID);
                                                if (property != null)
                                                {
                                                    ColumnTypeEnum dataColumnType = _inDepthTableColumnSelector.GetDataColumnType(property.Value.DataType);
                                                    string dataColumnName = inDepthTable.Columns.GetFirstColumnByType(dataColumnType).Name;

                                                    // Enumerations and sets follow the same
                                                    // label-then-open-value fallback as field values in
                                                    // the flat tables.
                                                    if (dataColumnType == ColumnTypeEnum._1STLABEL__DATA)
                                                    {
                                                        if (row[dataColumnName] != System.DBNull.Value)
                                                        {
                                                            DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                                        }
                                                        else
                                                        {
                                                            dataColumnName = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseOpenValues).Name;
                                                            if (row[dataColumnName] != System.DBNull.Value)
                                                            {
                                                                DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                                            }
                                                        }
                                                    }
                                                    else if (row[dataColumnName] != System.DBNull.Value)
                                                    {
                                                        DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case DataPartitionTypeEnum.SingleTableCaseBased:

                            //For case-based, the single table is stored in the temporary BlaiseDataSet. We must take care of the 
                            //BlockFields in the datamodel. Fields in blocks are stored with their full name. In the temporary
                            //BlaiseDataSet, fields in blocks are stored in the same table as fields outside blocks. So we need to find
                            //those fields if they are part of blocks and set them on the correct place in the record. It is 
                            //not by definition ok to store these values outside a single table. 
                            foreach (Table table in _dataInterface.GetTablesByType(Table.TableTypeEnum.SingleData).Values)
                            {
                                // In a SingleData table, the FieldName-typed column holds the name
                                // of the block that a row belongs to.
                                Column blockNameColumn = table.GetFirstColumnByType(ColumnTypeEnum.FieldName);
                                if (blockNameColumn != null)
                                {
                                    paTable = _dataSet.Tables[table.Name];
                                    accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));

                                    foreach (DataRow row in accordingRows)
                                    {
                                        // Each row may belong to a different block. A null block,
                                        // for "D" or an unknown ID, sends fields to record level.
                                        IBlockField blockField = GetBlockField(dataRecord, Convert.ToString(row[blockNameColumn.Name]));

                                        foreach (Column column in table.Columns.Values)
                                        {
                                            //column may not be linked to a field.
                                            if (column.ColumnType == ColumnTypeEnum.PrimaryKey && !string.IsNullOrWhiteSpace(column.FieldName))
                                            {
                                                try
                                                {
                                                    // Primary-key columns always go to record-level
                                                    // fields, even when the row belongs to a block.
                                                    if (column.IsPrimaryKeyColumn)
                                                    {
                                                        if (row[column.Name] != System.DBNull.Value)
                                                        {
                                                            IDataField ff = dataRecord.GetField(column.FieldName) as IDataField;
                                                            DataRecordHelper.SetValue(ff, row[column.Name]);
                                                        }
                                                    }
                                                    else if (row[column.Name] != System.DBNull.Value)
                                                    {
                                                        // Other fields resolve inside the row's block when
                                                        // there is one. This lets the same short name appear
                                                        // in several blocks.
                                                        IDataField ff = blockField != null ? blockField.GetField(column.FieldName) as IDataField : dataRecord.GetField(column.FieldName) as IDataField;
                                                        DataRecordHelper.SetValue(ff, row[column.Name]);
                                                    }
                                                }
                                                catch
                                                {
                                                    // As with case-based tables, any lookup or
                                                    // conversion failure is reported as a field missing
                                                    // from the datamodel.
                                                    throw new BlaiseDataProviderException(string.Format("Error while creating BlaiseDataSet. The Field {0} that is listed in the DataInterface is not part of the datamodel", column.FieldName));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Unlike the case-based flat section, names are compared with the
                            // resolved field's FullName. So the configured lists must use full
                            // names, for example "Block.Field".
                            flatTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FlatData);
                            if (flatTable != null)
                            {
                                paTable = _dataSet.Tables[flatTable.Name];
                                // Here only flat rows linked to this case are used, as in the
                                // case-based branch.
                                accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));

                                // Child rows are counted, not all rows, so a case without flat
                                // rows skips the setup below.
                                if (accordingRows.Length > 0)
                                {
                                    string pkColumnName = flatTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FieldName).Name;
                                    string[] specialValueFieldNames = null;
                                    string[] openFieldNames = null;

                                    if (!string.IsNullOrEmpty(flatTable.SpecialAnswerFieldNames))
                                    {
                                        specialValueFieldNames = flatTable.SpecialAnswerFieldNames.Split(new char[] { ';', ',' });
                                    }

                                    if (!string.IsNullOrEmpty(flatTable.OpenFieldNames))
                                    {
                                        openFieldNames = flatTable.OpenFieldNames.Split(new char[] { ';', ',' });
                                    }

                                    // Both column names are resolved once for all rows, unlike the
                                    // case-based section, which resolves them per row.
                                    string specialValueColumnName = flatTable.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseSpecialValues).Name;
                                    string openValueColumnName = flatTable.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseOpenValues).Name;

                                    foreach (DataRow row in accordingRows)
                                    {
                                        string fieldName = row[pkColumnName] as string;
                                        // Field names that the record cannot resolve give a null
                                        // field, and the checks below skip that row.
                                        IDataField dataField = GetDataField(dataRecord, fieldName);

                                        if (specialValueFieldNames != null)
                                        {
                                            foreach (string specialValueFieldName in specialValueFieldNames)
                                            {
                                                if (dataField != null && String.Compare(dataField.FullName, specialValueFieldName, true) == 0 && row[specialValueColumnName] != System.DBNull.Value)
                                                {
                                                    dataField.Value.AnswerStatus = DataValues.AnswerStatus.SpecialAnswer;
                                                    dataField.Value.SpecialAnswer = row[specialValueColumnName] as string;
                                                }
                                            }
                                        }

                                        if (openFieldNames != null)
                                        {
                                            foreach (string openValueFieldName in openFieldNames)
                                            {
                                                if (dataField != null && String.Compare(dataField.FullName, openValueFieldName, true) == 0 && row[openValueColumnName] != System.DBNull.Value)
                                                {
                                                    DataRecordHelper.SetValue(dataField, row[openValueColumnName]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Same in-depth handling as the label-based branch, with the
                            // label-then-open-value fallback.
                            inDepthTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.InDepth);
                            if (inDepthTable != null)
                            {
                                if (_inDepthTableColumnSelector == null)
                                {
                                    _inDepthTableColumnSelector = new InDepthTableColumnSelector();
                                }

                                paTable = _dataSet.Tables[inDepthTable.Name];
                                accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));

                                if (accordingRows.Length > 0)
                                {
                                    string fieldNameColumnName = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FieldName).Name;
                                    string propertyIDColumn = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.PropertyID).Name;

                                    foreach (DataRow row in accordingRows)
                                    {
                                        string fieldName = row[fieldNameColumnName] as string;
                                        string propertyID = row[propertyIDColumn] as string;

                                        IDataField ff = GetDataField(dataRecord, fieldName);

                                        if (ff != null)
                                        {
                                            IFieldProperty property = ff.FieldProperties.GetItem(propertyID);
                                            if (property != null)
                                            {
                                                ColumnTypeEnum dataColumnType = _inDepthTableColumnSelector.GetDataColumnType(property.Value.DataType);
                                                string dataColumnName = inDepthTable.Columns.GetFirstColumnByType(dataColumnType).Name;

                                                if (dataColumnType == ColumnTypeEnum._1STLABEL__DATA)
                                                {
                                                    if (row[dataColumnName] != System.DBNull.Value)
                                                    {
                                                        DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                                    }
                                                    else
                                                    {
                                                        dataColumnName = inDepthTable.Columns.GetFirstColumnByType(ColumnTypeEnum.BlaiseOpenValues).Name;
                                                        if (row[dataColumnName] != System.DBNull.Value)
                                                        {
                                                            DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                                        }
                                                    }
                                                }
                                                else if (row[dataColumnName] != System.DBNull.Value)
                                                {
                                                    DataRecordHelper.SetValue(property, property.Value, row[dataColumnName]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case DataPartitionTypeEnum.SingleTable:
                            // Values come from the navigation row itself, not from child rows,
                            // because the single Data table is the navigation table.
                            Table singleTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.Data);
                            if (singleTable != null)
                            {
                                foreach (Column column in singleTable.Columns.Values)
                                {
                                    if (!string.IsNullOrWhiteSpace(column.FieldName))
                                    {
                                        try
                                        {
                                            // DBNull cells are skipped, and columns without a
                                            // field name never reach this point.
                                            if (activeDataRow[column.Name] != System.DBNull.Value)
                                            {
                                                IDataField ff = dataRecord.GetField(column.FieldName) as IDataField;
                                                if (activeDataRow[column.Name] != System.DBNull.Value)
                                                {
                                                    DataRecordHelper.SetValue(ff, activeDataRow[column.Name]);
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            throw new BlaiseDataProviderException(string.Format("Error while creating BlaiseDataSet. The Field {0} that is listed in the DataInterface is not part of the datamodel", column.FieldName));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A SingleTable interface without a Data table cannot be read at
                                // all.
                                throw new BlaiseDataProviderException("Could not find a flat data table in DataInterface.");
                            }
                            break;
                        default:
                             // Any other partition type, Undefined included, throws here. The
                             // catch below rewraps it, so callers see the provider exception.
                             throw new NotImplementedException(string.Format("Reading records from a DataInterface with data partition type {0} has not been implemented yet.", _dataInterface.DataPartitionType.ToString()));
                    }
                    
                    //Get the table with data type Trigram, can be done with every datapartitiontype.
                    Table triGramTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.Trigram);
                    if (triGramTable != null)
                    {
                        paTable = _dataSet.Tables[triGramTable.Name];

                        accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}",
                                                                                 _navigationTable.TableName,
                                                                                 paTable.TableName));

                        // The four column names are resolved from the interface table by column
                        // type before the rows are examined.
                        string TrigramSrcColumn =
                            triGramTable.Columns.GetFirstColumnByType(ColumnTypeEnum.TrigramSource).Name;
                        string TrigramKindColumn =
                            triGramTable.Columns.GetFirstColumnByType(ColumnTypeEnum.CheckKind).Name;
                        string TrigramSuppressedColumn =
                            triGramTable.Columns.GetFirstColumnByType(ColumnTypeEnum.IsSuppressed).Name;
                        string TrigramNumberColumn =
                            triGramTable.Columns.GetFirstColumnByType(ColumnTypeEnum.TrigramHashNumber).Name;

                        if (accordingRows.Length > 0)
                        {
                            string lastCheckName = null;

                            foreach (DataRow checkRow in accordingRows)
                            {
                                // A kind text that is not a CheckKind name makes Enum.Parse throw.
                                // That ends the whole read with the wrapped error.
                                CheckKind checkKind = (CheckKind) Enum.Parse(typeof (CheckKind),
                                                                             Convert.ToString(
                                                                                 checkRow[TrigramKindColumn]));
                                Convert.ToBoolean(checkRow[TrigramNumberColumn]);

                                // The source column names the check that this row refers to.
                                lastCheckName = Convert.ToString(checkRow[TrigramSrcColumn]);

                                ICheckData checkdata = null;
                                // Checks are looked up only on PooledDataRecord and
                                // HierarchicalDataRecord. On other record types, trigram rows
                                // change nothing.
                                if (dataRecord is PooledDataRecord)
                                {
                                    checkdata = ((PooledDataRecord)dataRecord).GetCheckByID(lastCheckName) as ICheckData;
                                }
                                else if (dataRecord is HierarchicalDataRecord)
                                {
                                    checkdata = ((HierarchicalDataRecord)dataRecord).GetCheckByID(lastCheckName) as ICheckData;
                                }

                                // Checks without a value object are left untouched.
                                if (checkdata != null && checkdata.Value != null)
                                {
                                    checkdata.Value.IsSuppressed = Convert.ToBoolean(checkRow[TrigramSuppressedColumn]);
                                }
                            }
                        }
                    } // Reading the trigram table - end
                } 
                catch (Exception ex)
                {
                    // The message of any failure above is nested inside this one. A field error
                    // thus reads "Error while reading record... Error while creating...".
                    throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", ex.Message));
                }
            }
            else
            {
                throw new BlaiseDataProviderException("ReadRecord error. Cannot read record, because there isn't an active record");
            }
        }
        
        /// <summary>
        /// Reads the record as a byte[] currently pointed to by dataRow and stores it in dataRecord
        /// </summary>
        public byte[] ReadRecordAsByteArray(DataRow activeDataRow, IDataRecord dataRecord)
        {
            // Fills the caller's record and returns its serialized stream as an array. The caller
            // keeps ownership of the record, and it is not disposed here.
            CheckState();
            byte[] retVal = null;

            SetNavigationTable();

            if (activeDataRow != null)
            {
                try
                {
                    ReadRecord(activeDataRow, dataRecord);

                    retVal = DataRecordHelper.GetRecordStream(dataRecord).ToArray();
                }
                catch (Exception ex)
                {
                    throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", ex.Message));
                }
            }
            else
            {
                // Null rows are rejected outside the try, so they are reported without a second
                // wrapper.
                throw new BlaiseDataProviderException("ReadRecord error. Cannot read record, because there isn't an active record");
            }

            return retVal;
        }

        /// <summary>
        /// Linear search that ignores case and returns the first match, so "id" finds a field named
        /// "ID". Null comes back when nothing matches, and ProcessKeyField turns that into an
        /// error.
        /// </summary>
        private static IFieldData GetFieldData(IEnumerable<IFieldData> fields, string name)
        {
            foreach (IFieldData fieldData in fields)
            {
                if (String.Compare(fieldData.Name, name, true) == 0)
                {
                    return fieldData;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Reads the record according to keyValue.
        /// </summary>
        public IStoredRecord ReadRecord(IEnumerable<IFieldData> keyFields, string keyName)
        {
            // Finds the case with an exact key match and reads it with ReadRecord(DataRow), which
            // builds its own non-pooled record. The pooled record taken here is disposed in
            // finally.
            CheckState();
            IStoredRecord retVal = null;
            IDataRecord dataRecord = null;

            dataRecord = GetDataRecord();

            try
            {
                // An exact match means equality on every key field, with IS NULL for null key
                // values.
                DataRow parentRow = GetParentRow(keyFields, keyName, true /* exact */);

                if (parentRow == null)
                {
                    // Thrown inside the try, so it reaches the caller wrapped once more, as "Error
                    // while reading according KeyValue...".
                    throw new BlaiseDataProviderException("Coudn't find a record within the BlaiseDataSet with the specified key values.");
                }

                retVal = ReadRecord(parentRow);
            }
            catch (Exception ex)
            {
                throw new BlaiseDataProviderException(string.Format("Error while reading according KeyValue. The following error occured:\n\r{0}", ex.Message));
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the record according to FormID.
        /// </summary>
        public IStoredRecord ReadRecord(int FormID)
        {
            // Finds a case by FormID, requiring an interface that supports FormIDs. Only cases
            // whose Is_Deleted column is null count, when that column exists.
            CheckState();
            IStoredRecord retVal = null;
            ItemMapping mapping = null;

            if (!_dataInterface.SupportsFormIDs)
            {
                throw new BlaiseDataProviderException("Cannot read according FormID, because the BlaiseDataSet doesn't support FormIDs");
            }

            System.Object lockThis = new System.Object();
            lock (lockThis)
            {
                try
                {
                    // The column is resolved through the pseudo-name "[FORMID]" and the FormID
                    // column type. The table it belongs to is where the filter runs.
                    Column formIDColumn = _dataInterface.FindBestColumn("[FORMID]", ColumnTypeEnum.FormID, ref mapping);

                    if (formIDColumn == null)
                    {
                        throw new BlaiseDataProviderException("Invalid DataInterface. No FormID column found.");
                    }

                    DataView dv = null;
                    StringBuilder sb = new StringBuilder();
                    // For FormID 7, the filter reads "{FormID column}=7". It gets " AND
                    // {Is_Deleted column} IS NULL" when such a column exists.
                    sb.Append(string.Format("{0}={1}", formIDColumn.Name, FormID));

                    // The table's DefaultView is used, so this filter stays set on it after the
                    // call. Other users of that DefaultView see it too.
                    dv = _dataSet.Tables[formIDColumn.Table.Name].DefaultView;

                    //If the DataInterface supports it, only a record with is_Deleted = NULL is read
                    Column isDeletedColumn = formIDColumn.Table.Columns.GetFirstColumnByType(ColumnTypeEnum.Is_Deleted);
                    if (isDeletedColumn != null)
                    {
                        sb.Append(string.Format(" AND {0} IS NULL", isDeletedColumn.Name));
                    }

                    dv.RowFilter = sb.ToString();

                    // No match, or a match on a deleted case only, throws, and the catch below
                    // wraps it.
                    if (dv.Count == 0)
                    {
                        throw new BlaiseDataProviderException(string.Format("Error while reading BlaiseDataSet. Couldn't find a record with FormID {0}", FormID));
                    }

                    // When the FormID sits in a CaseInfo table, the primary-key values are copied
                    // into an update record and the key-based read is used. That call passes the
                    // key name "[FORMID]", which GetParentRow must find in DataModel.Keys.
                    if (formIDColumn.Table.TableType == Table.TableTypeEnum.CaseInfo)
                    {
                        IUpdateRecord updateRecord = Runtime.RulesEngine.DataFactory.CreateUpdateRecord();
                        IFieldData fd = null;

                        DataRow row = dv[0].Row;

                        // UpdateRecord must contains the primary key or else it cannot identify the case with the correct
                        // type of the key value
                        foreach (IDataField pkField in _pkFields)
                        {
                            // Each added field takes its name and data type from the matching
                            // entry of _pkFields.
                            fd = updateRecord.Fields.Add(pkField.Name, pkField.Value.DataType);

                            //Now we read the key values from the row and put them into corresponding field
                            DataRecordHelper.SetValue(fd, row[formIDColumn.Table.Columns.GetBlaiseFieldColumn(fd.Name, ColumnTypeEnum.PrimaryKey).Name]);
                        }

                        retVal = ReadRecord(updateRecord.Fields /* keyfields */, "[FORMID]");
                    }
                    else
                    {
                        // When the FormID is in another table, the filtered row is read directly
                        // as the case's navigation row.
                        retVal = ReadRecord(dv[0].Row);
                    }
                }
                catch (Exception ex)
                {
                    throw new BlaiseDataProviderException(string.Format("Error while reading according FormID. The following error occured:\n\r{0}", ex.Message));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the record according to FormID
        /// </summary>
        public byte[] ReadCompressedData(int FormID)
        {
            // Takes the same FormID lookup as ReadRecord(int). The bytes, however, come from
            // ReadRecordAsByteArray, so they are the record stream rather than the
            // GetCompressedData output used by the DataRow overload.
            CheckState();
            byte[] retVal = null;
            ItemMapping mapping = null;

            if (!_dataInterface.SupportsFormIDs)
            {
                throw new BlaiseDataProviderException("Cannot read according FormID, because the BlaiseDataSet doesn't support FormIDs");
            }

            System.Object lockThis = new System.Object();
            lock (lockThis)
            {
                try
                {
                    Column formIDColumn = _dataInterface.FindBestColumn("[FORMID]", ColumnTypeEnum.FormID, ref mapping);

                    if (formIDColumn == null)
                    {
                        throw new BlaiseDataProviderException("Invalid DataInterface. No FormID column found.");
                    }

                    DataView dv = null;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(string.Format("{0}={1}", formIDColumn.Name, FormID));

                    dv = _dataSet.Tables[formIDColumn.Table.Name].DefaultView;

                    //If the DataInterface supports it, only a record with is_Deleted = NULL is read
                    Column isDeletedColumn = formIDColumn.Table.Columns.GetFirstColumnByType(ColumnTypeEnum.Is_Deleted);
                    if (isDeletedColumn != null)
                    {
                        sb.Append(string.Format(" AND {0} IS NULL", isDeletedColumn.Name));
                    }

                    dv.RowFilter = sb.ToString();

                    if (dv.Count == 0)
                    {
                        throw new BlaiseDataProviderException(string.Format("Error while reading BlaiseDataSet. Couldn't find a record with FormID {0}", FormID));
                    }

                    // This pooled record is passed to ReadRecordAsByteArray and is handed back
                    // to the pool afterwards.
                    IDataRecord record = GetDataRecord();
                    try
                    {
                        retVal = ReadRecordAsByteArray(dv[0].Row, record);
                    }
                    finally
                    {
                        ((PooledDataRecord)record).Dispose();
                    }
                }
                catch (Exception ex)
                {
                    throw new BlaiseDataProviderException(string.Format("Error while reading according FormID. The following error occured:\n\r{0}", ex.Message));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes an UpdateRecord to the data. Not implemented for BlaiseDataSet.
        /// </summary>
        public int WriteRecord(IUpdateRecord record, Shared.ValidationStatus validationStatus, int? formID, string dataEntryStatus = "", string activeMode = "")
        {
            // Writes go through WriteCompressedData. This member always throws.
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Deletes the record according to keyValue
        /// </summary>
        public void DeleteRecord(IEnumerable<IFieldData> keyFields)
        {
            // Deletes by the key named "PRIMARY", whatever keys the model has. Null key fields and
            // a missing match both throw.
            if (keyFields == null)
            {
                throw new BlaiseDataProviderException("Cannot delete record from DataSet. KeyFields are missing.");
            }
          
            DataRow parentRow = GetParentRow(keyFields, "PRIMARY", true /* exact */);

            if (parentRow == null)
            {
                throw new BlaiseDataProviderException("Coudn't find a record within the DataSet with the specified key values.");
            }
            
            DeleteRecord(parentRow);
        }

        /// <summary>
        /// Deletes the record according to formID
        /// </summary>
        public void DeleteRecord(int formID)
        {
            // Deletes every FormInfo row whose FormID equals formID, each through
            // DeleteRecord(DataRow), which also removes that row's children.
            DataRow row = null;
            Table formInfoTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);

            if (formInfoTable == null)
            {
                throw new BlaiseDataProviderException("Error while deleting record from DataSet. Couldn't find FormInfo table.");
            }

            // The cached view comes back with its filter and sort cleared, so only the FormID
            // filter set below applies.
            DataView dataView = GetDataView(formInfoTable.Name);
            
            dataView.RowFilter = string.Format("{0}={1}", formInfoTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID).Name, formID);

            foreach (DataRowView drview in dataView)
            {
                row = drview.Row;
                DeleteRecord(row);
            }
        }

        /// <summary>
        /// Prepares a parameterized select text from the search string, then turns the rows of
        /// paTable into BlaiseDataRow values. Validation, key lookup and row conversion are
        /// described at each step.
        /// </summary>
        public ISearchResult SearchRecords(string searchString, string keyName, int maxResults, IEnumerable<string> fieldFilter, int? startIndex)
        {
            CheckState();

            // An empty or whitespace search string is rejected before any record is taken from the
            // pool.
            if (string.IsNullOrWhiteSpace(searchString))
            {
                throw new BlaiseDataProviderException("SearchString cannot be empty");
            }

            // The key name selects how the search string is split and compared, so it is required.
            if (string.IsNullOrWhiteSpace(keyName))
            {
                throw new BlaiseDataProviderException("KeyName cannot be empty");
            }

            SearchResult retVal = null;
            KeyInfo keyInfo = _keyAccessor.GetKeyInfo(keyName);
            CheckState();
            IDataRecord dataRecord = GetDataRecord();

            try
            {
                // Each ';'-separated part is meant for one key field, in order. For example,
                // "12;A" gives "12" for the first key field and "A" for the second.
                string[] splitArray = searchString.Split(new char[] {';'});
                StringBuilder _sqlStatementInner = new StringBuilder();
                StringBuilder _columnList = new StringBuilder();
                List<string> fieldNames = new List<string>();
                object[] oo = null;
                
                //determine the fields to search on
                if (fieldFilter != null && fieldFilter.Count() > 0)
                {
                    foreach (string fieldName in fieldFilter)
                    {
                        if (!string.IsNullOrEmpty(_columnList.ToString()))
                        {
                            _columnList.Append(",");
                        }
                       
                        // Each name is quoted with Util.GetQuotedIdentifier and joined with
                        // commas, e.g. `A`,`B`.
                        _columnList.Append(Util.GetQuotedIdentifier(fieldName));

                        fieldNames.Add(fieldName);
                    }
                }
                else
                {
                    // Without a filter, every field of the record is used, by full name.
                    foreach (IField field in dataRecord.Fields)
                    {
                        if (!string.IsNullOrEmpty(_columnList.ToString()))
                        {
                            _columnList.Append(",");
                        }
                        _columnList.Append(Util.GetQuotedIdentifier(field.FullName));
                        fieldNames.Add(field.FullName);
                    }
                }

                // A non-negative maxResults adds a top clause that also covers skipped rows.
                // maxResults 10 with startIndex 5 gives "select top 15 ".
                if (maxResults >= 0)
                {
                    _sqlStatementInner.Append(string.Format("select top {0} ", startIndex.HasValue ? (maxResults + startIndex.Value) : maxResults));
                    // {0} and {1} remain placeholders, for the column list and the table name.
                    _sqlStatementInner.Append("{0} from {1} where ");
                }
                else
                {
                    _sqlStatementInner.Append("select {0} from {1} where ");
                }

                // Placeholder numbering for key columns starts at 2 because {0} and {1} are
                // already taken. Two key parts give "`{2}` >= ? and `{3}` >= ?".
                int iFieldCount = 2;
                int i = 0;

                switch (keyInfo.KeyDefinition.Kind)
                {
                    case Model.KeyKind.FormID:
                        // A FormID key compares the whole search string with one search argument,
                        // with no splitting into parts.
                        _sqlStatementInner.Append(string.Format("{0} = ?", "[SEARCHARGUMENT]"));
                        
                        BlaiseParameter parameter = new BlaiseParameter(DbType.String);
                        parameter.Value = searchString;

                        oo = new object[2];
                        oo[0] = _columnList.ToString();
                        // The key name goes in backquotes as the table-name argument.
                        oo[1] = string.Format("`{0}`", keyInfo.KeyDefinition.Name);
                        break;
                    default: //Case-based (Primary) or Label-based (Secondary)
                        //handle set-keys or multi-column keys explicitly
                        foreach (string ss in splitArray)
                        {
                            i++;
                            // Part i matches key field i. A search string with more parts than the
                            // key has fields throws here and is wrapped as a search error.
                            IDataField df = dataRecord.GetField(keyInfo.KeyFields[i - 1].Name) as IDataField;

                            if (iFieldCount > 2)
                            {
                                _sqlStatementInner.Append(" and ");
                            }

                            _sqlStatementInner.Append("`{");
                            _sqlStatementInner.Append(string.Format("{0}", iFieldCount));
                            _sqlStatementInner.Append("}` >= ?");

                            // The parameter's DbType follows the key field's data type.
                            BlaiseParameter parameter2 = new BlaiseParameter(DataRecordHelper.GetDbType(df, false));
                            parameter2.Value = ss;

                            iFieldCount++;
                        }//foreach (string ss in splitArray)

                        // Results are ordered by the key name.
                        _sqlStatementInner.Append(string.Format(" order by `{0}`", keyName));

                        //Calculate the final argument of the string.Format the Format method below.
                        oo = new object[2 + i];
                        oo[0] = _columnList.ToString();

                        //The next ones are the column names.
                        for (int j = 0; j < i; j++)
                        {
                            // Slots 2 onward receive the key field names in the same order as the
                            // {2}, {3}... placeholders.
                            oo[j + 2] = keyInfo.KeyFields.ElementAt(j).Name;
                        }
                        break;
                }

                DataTable paTable = new DataTable();

                if (paTable != null)
                {
                    retVal = new SearchResult();
                    retVal.FieldNames = fieldNames;

                    // ResultCount reports the rows of paTable, not the number returned after
                    // startIndex and maxResults.
                    retVal.ResultCount = paTable.Rows.Count;
                    
                    List<IDataRow> dataRows = new List<IDataRow>();
                    List<IDataField> dataFields = new List<IDataField>();

                    foreach (string fieldName in fieldNames)
                    {
                        // One field per result column, used only to learn each column's data type.
                        IDataField ff = dataRecord.GetField(fieldName) as IDataField;
                        
                        dataFields.Add(ff);
                    }

                    // j counts from 1. Rows with j below startIndex are skipped, so startIndex 3
                    // drops the first two rows, while startIndex 0 and 1 both keep every row.
                    int j = 0;
                    foreach (DataRow row in paTable.Rows)
                    {
                        j++;
                        if (!startIndex.HasValue || j >= startIndex.Value)
                        {
                            BlaiseDataRow blaiseDataRow = new BlaiseDataRow();

                            // Clears values left over from the previous row before this row is
                            // built.
                            dataRecord.ClearData();

                            int z = 0;

                            foreach (object item in row.ItemArray)
                            {
                                // With a FormID key, conversion stops before the table's last
                                // column, so that column never reaches the row.
                                if (keyInfo.KeyDefinition.Kind == Model.KeyKind.FormID && z == paTable.Columns.Count - 1) break;
                                // A fresh value is created for every cell. DBNull or null cells
                                // keep that fresh default value.
                                DataValues.IDataValue value = DataValues.ValueFactory.CreateValue(dataFields[z].Value.DataType);
                                if (item != null && item != System.DBNull.Value)
                                {
                                    // Each DataType maps to one typed value. Types not listed keep
                                    // the default value.
                                    switch (dataFields[z].Value.DataType)
                                    {
                                        case DataType.String:
                                            ((DataValues.IDataValue<string>)value).Value = Convert.ToString(item);
                                            break;
                                        case DataType.Date:
                                            ((DataValues.IDataValue<DateTime>)value).Value = Convert.ToDateTime(item);
                                            break;
                                        case DataType.Integer:
                                            ((DataValues.IDataValue<int>)value).Value = Convert.ToInt32(item);
                                            break;
                                        case DataType.Money:
                                            ((DataValues.IDataValue<decimal>)value).Value = unchecked((decimal)Convert.ToInt64(item));
                                            break;
                                        case DataType.Real:
                                            ((DataValues.IDataValue<decimal>)value).Value = Convert.ToDecimal(item);
                                            break;
                                        case DataType.Set:
                                            ((DataValues.IDataValue<int[]>)value).Value = DataValues.Convert.ToSet(Convert.ToString(item));
                                            break;
                                        case DataType.Enumeration:
                                            ((DataValues.IDataValue<string>)value).Value = Convert.ToString(item);
                                            break;
                                        case DataType.Datetime:
                                            ((DataValues.IDataValue<DateTime>)value).Value = Convert.ToDateTime(item);
                                            break;
                                        default:
                                            break;
                                    }
                                }   
                                blaiseDataRow.Add(value);
                                z++;
                            }//foreach (object item in row.ItemArray)
                         
                            dataRows.Add(blaiseDataRow);

                            // Stops once maxResults rows have been collected. A maxResults of 0 or
                            // less sets no cap in this loop.
                            if (maxResults > 0 && dataRows.Count >= maxResults)
                            {
                                break;
                            }
                        }
                    }//foreach (DataRow row in paTable.Rows)
                    retVal.DataRows = dataRows;
                    
                }//if (paTable != null)
            } 
            catch (Exception ex) 
            {
                throw new BlaiseDataProviderException(string.Format("Error while searching records.\n\rThe following error occured:\n\r{0}", ex.Message));
            }
            finally
            {
                // The search record came from the pool, so it is disposed here on every path.
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets all keyvalues of the specified key, based on the supplied activeRecord
        /// </summary>
        public Dictionary<string, object> ReadKeyValues(string keyName, DataRow activeDataRow)
        {
            // Returns the key's values for one case, keyed by field FullName. A duplicate FullName
            // among the key fields makes Add throw.
            if (activeDataRow == null)
            {
                throw new BlaiseDataProviderException("Cannot read key values, because the cursor is not positioned on a record");
            }

            Dictionary<string, object> retVal = new Dictionary<string, object>();
            
            SetNavigationTable();

            try
            {
                // An unknown key name falls through to the ArgumentException further down.
                KeyInfo keyInfo = _keyAccessor.GetKeyInfo(keyName);
                if (keyInfo != null)
                {
                    // Partitioned data keeps key values in child tables. SingleTable and Undefined
                    // keep them in the navigation row itself.
                    if (_dataInterface.DataPartitionType != DataPartitionTypeEnum.SingleTable && _dataInterface.DataPartitionType != DataPartitionTypeEnum.Undefined)
                    {
                        foreach (IDataField ff in keyInfo.KeyFields)
                        {
                            ItemMapping mapping = null;
                            // The best PrimaryKey column for the field decides which child table,
                            // and which column, supplies the value.
                            Column fieldColumn = _dataInterface.FindBestColumn(ff.FullName, ColumnTypeEnum.PrimaryKey, ref mapping);
                            if (fieldColumn != null)
                            {
                                DataTable paTable = _dataSet.Tables[fieldColumn.Table.Name];
                                DataRow[] accordingRows = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, paTable.TableName));

                                // Only the first child row is used. When there are no child rows,
                                // the field is simply absent from the result.
                                for (int i = 0; i < accordingRows.Length; i++)
                                {
                                    DataRow accordingRow = accordingRows[i];
                                    retVal.Add(ff.FullName, accordingRow[fieldColumn.Name]);
                                    break;
                                }
                            }
                        }
                    } 
                    else
					// For packed single table DataInterfaces, the Key is available in the MainTable
					{
                        foreach (IDataField ff in keyInfo.KeyFields)
                        {
                            ItemMapping mapping = null;
                            Column fieldColumn = _dataInterface.FindBestColumn(ff.FullName, ColumnTypeEnum.PrimaryKey, ref mapping);
                            if (fieldColumn != null)
                            {
                                // Read straight from the active row, which must contain the
                                // column.
                                retVal.Add(ff.FullName, activeDataRow[fieldColumn.Name]);
                            }
                        }
					}
                }
                else
                {
                    // Thrown inside the try and rethrown by the catch, so callers get an
                    // ArgumentException, not the provider exception.
                    throw new ArgumentException(string.Format("Key {0} could not be found.", keyName));
                }

                return retVal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the key definition by case-insensitive name in DataModel.Keys and returns the
        /// first match. It returns null when the interface has no DataRecord or no key matches.
        /// </summary>
        private Model.IKeyDefinition GetKeyDef(string name)
        {
            Model.IKeyDefinition retVal = null;

            if (_dataInterface.DataRecord != null)
            {
                foreach (Model.IKeyDefinition oneKeyDefinition in _dataInterface.DataModel.Keys)
                {
                    if (string.Compare(name, oneKeyDefinition.Name, true) == 0)
                    {
                        retVal = oneKeyDefinition;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Retrieves keyinfo to establish a set of navigation for the supplied keyName
        /// </summary>
        internal KeyInfo CreateKeyInfo(string keyName)
        {
            // Builds the sorted navigation view for a key. The sort lists the main-table column of
            // each key field, comma-separated. A key on fields A and B sorts by "{column of
            // A},{column of B}".
            SetNavigationTable();
            List<IDataField> keys = new List<IDataField>();
            StringBuilder sb = new StringBuilder();

            // Only the first key with a matching name contributes fields, and the search stops
            // there.
            foreach (IKey key in _dataInterface.DataRecord.Keys)
            {
                if (StringComparer.OrdinalIgnoreCase.Equals(keyName, key.Name))
                {
                    foreach (IDataField field in key.Fields)
                    {
                        keys.Add(field);
                        if (!string.IsNullOrEmpty(sb.ToString()))
                        {
                            sb.Append(",");
                        }
                        // The sort uses main-table columns, so key fields stored only in child
                        // tables have no effect on the navigation order.
                        sb.Append(_dataInterface.MainTable.Columns.GetBlaiseFieldColumn(field.Name).Name);
                    }
                    break;
                }
            }

            // The names "nokey" and "[FORMID]" sort by the FormID column, provided the interface
            // supports FormIDs.
            if (string.Compare(keyName, "nokey", true) == 0 || string.Compare(keyName, "[FORMID]", true) == 0)
            {
                if (_dataInterface.SupportsFormIDs)
                {
                    sb.Append(_dataInterface.MainTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID).Name);
                }
            }


            // Each KeyInfo gets its own DataView over the navigation table, so sorting by one key
            // does not change another key's order.
            DataView _dataView = new DataView(_navigationTable);

            KeyInfo retVal = null;

            // An empty sort expression means the key is unknown and cannot navigate. Null is
            // returned and no cursor entry is made.
            if (!String.IsNullOrEmpty(sb.ToString()))
            {
                _dataView.Sort = sb.ToString();

                retVal = new KeyInfo(GetKeyDef(keyName), keys, _dataView);

                // A new cursor starts at -1. An existing cursor keeps its position when the
                // KeyInfo is rebuilt.
                if (!_rowIndexes.ContainsKey(keyName))
                {
                    _rowIndexes.Add(keyName, -1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the formID from the source column.
        /// </summary>
        public int ReadFormID(DataRow activeDataRow)
        {
            // Returns -1 when no FormID column is found or the cell is DBNull. A null row and an
            // interface without FormID support both throw.
            int retVal = -1;

            if (activeDataRow == null)
            {
                throw new BlaiseDataProviderException("Cannot read FormID, because the cursor is not positioned on a record");
            }

            if (!_dataInterface.SupportsFormIDs)
            {
                throw new BlaiseDataProviderException("Cannot read via FormID, because this data interface doesn't support FormIDs");
            }

            SetNavigationTable();

            Column formIDCol = null;
            ItemMapping mapping = null;

            formIDCol = _dataInterface.FindBestColumn("[FORMID]", ColumnTypeEnum.FormID, ref mapping);
            object oo;

            if (formIDCol != null)
            {
                // When the active row is in the FormID column's own table, the value is read
                // directly. Otherwise it is read from the first child row in that table.
                if (String.Compare(activeDataRow.Table.TableName, formIDCol.Table.Name, true) == 0)
                {
                    oo = activeDataRow[formIDCol.Name];

                    if (oo != null && oo != System.DBNull.Value)
                    {
                        retVal = Convert.ToInt32(oo);
                    }
                }
                else
                {
                    // A case with no child row in that table makes the [0] index throw here. This
                    // exception is not wrapped.
                    oo = activeDataRow.GetChildRows(string.Format("{0}_{1}", _navigationTable.TableName, formIDCol.Table.Name))[0][formIDCol.Name];
                    if (oo != null && oo != System.DBNull.Value)
                    {
                        retVal = Convert.ToInt32(oo);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Resolves _navigationTable only once. Later calls return at once, even if the interface
        /// or DataSet changes afterwards.
        /// </summary>
        private void SetNavigationTable()
        {
            // Okay, we need to get a fixed anchor point for our navigation
            if (_navigationTable == null)
            {
                Table mainTable = _dataInterface.MainTable;
                if (mainTable != null)
                {
                    
                    // Throws when the main table is missing, for example when the set was built
                    // with includeStructure false.
                    if (_dataSet.Tables.Contains(mainTable.Name))
                    {
                        _navigationTable = _dataSet.Tables[mainTable.Name];
                    }
                    else
                    {
                        throw new BlaiseDataProviderException("Error: The internal DataSet does not contain a suitable navigation table");
                    }
                }
                else
                {
                    throw new BlaiseDataProviderException("Error: The internal DataSet does not contain a suitable navigation table");
                }
            }
        }

        /// <summary>
        /// Moves the key's cursor and returns the row there, or null when the move is not possible.
        /// Unknown keys and an empty navigation table give null and leave every cursor as it is.
        /// </summary>
        public virtual DataRow Navigate(NavigationTypeEnum navigationType, string keyName, IEnumerable<IFieldData> keyFields)
        {
            DataRow retVal = null;

            SetNavigationTable();

            if (string.IsNullOrEmpty(keyName))
            {
                // Without a key name, navigation follows the FormID order.
                keyName = "[FORMID]";
            }

            KeyInfo keyInfo = _keyAccessor.GetKeyInfo(keyName);

            if (keyInfo != null && _navigationTable.Rows.Count > 0)
            {
                switch (navigationType)
                {
                    case NavigationTypeEnum.First:
                        // First sets the cursor to 0 whatever its earlier value.
                        retVal = keyInfo.DataView[0].Row;
                        _rowIndexes[keyName] = 0;
                        break;
                    case NavigationTypeEnum.Last:
                        // Last uses the navigation table's row count as the view index. With 4
                        // rows, it reads view position 3 and sets the cursor to 3.
                        retVal = keyInfo.DataView[_navigationTable.Rows.Count - 1].Row;
                        _rowIndexes[keyName] = _navigationTable.Rows.Count - 1;
                        break;
                    case NavigationTypeEnum.Next:
                        // Next at the end returns null and leaves the cursor where it is. With 3
                        // rows and the cursor at 2, the cursor stays at 2.
                        if (_rowIndexes[keyName] < _navigationTable.Rows.Count - 1)
                        {
                            // From a fresh cursor at -1, Next moves to position 0, the same row
                            // First returns.
                            _rowIndexes[keyName] = _rowIndexes[keyName] + 1;
                            retVal = keyInfo.DataView[_rowIndexes[keyName]].Row;
                        }
                        break;
                    case NavigationTypeEnum.Previous:
                        // Previous at 0, or from a fresh -1, returns null without moving the
                        // cursor.
                        if (_rowIndexes[keyName] > 0)
                        {
                            _rowIndexes[keyName] = _rowIndexes[keyName] - 1;
                            retVal = keyInfo.DataView[_rowIndexes[keyName]].Row;
                        }
                        break;
                    case NavigationTypeEnum.Current:
                        // Current reads the stored position without changing it. A cursor still at
                        // -1 makes the DataView indexer throw.
                        retVal = keyInfo.DataView[_rowIndexes[keyName]].Row;
                        break;
                    default:
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Field isLastRecord returns whether this is the last record currently in BlaiseDataSet.
        /// </summary>
        public bool LastRecord(string keyName)
        {
            SetNavigationTable();
           
            KeyInfo keyInfo = _keyAccessor.GetKeyInfo(keyName);
            
            // True only when the cursor sits at the last navigation position. With 4 rows, a
            // cursor at 3 gives true and a cursor at 2 gives false.
            return (keyInfo != null && _navigationTable.Rows.Count > 0 && _rowIndexes[keyName] == (_navigationTable.Rows.Count - 1));
        }
        
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the DataSet is disposed. The pools, cached views and cursor map are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            if (_dataSet != null)
            {
                _dataSet.Dispose();
            }
        }

        #endregion

        #region extended members

        /// <summary>
        /// Constructs the rowfilter for selecting records using the supplied key field values.
        /// </summary>
        private string GetKeyValuesRowFilterCondition(Model.IKeyDefinition keyDef, IEnumerable<IFieldData> keyFields, bool exact, ref Table tableWithKeyFields, out string orderByString)
        {
            // Turns each key field expression into its text name. The name-based overload then
            // maps each name to a column.
            var keyFieldNames = keyDef.Fields.Select(keyField => keyField.ToString()).ToList();

            return GetKeyValuesRowFilterCondition(keyDef.Name, keyFieldNames, keyFields, exact, ref tableWithKeyFields, out orderByString);
        }

        /// <summary>
        /// Adds one key field to both the filter and the sort. For example, exact values 5 and null
        /// on columns A and B give the filter "A=5 AND B IS NULL" and the sort "A,B".
        /// </summary>
        private void ProcessKeyField(Column keyFieldColumn, IFieldData fieldData, bool exact, ref StringBuilder keyValuesRowFilter, ref StringBuilder orderBy)
        {
            // A key field missing from the caller's values is an error naming the column, rather
            // than a silently looser filter.
            if (fieldData == null)
            {
                throw new BlaiseDataProviderException(string.Format("Error while reading record. Couln't find key field {0} in the passed keyFields parameter.", keyFieldColumn.Name));
            }

            Type dataType = null;

            // The value's data type picks the .NET type used to format the literal. Integer and
            // Money become Int32, Real becomes Decimal, String, Enumeration and Set become string,
            // and Date and Datetime become DateTime.
            switch (fieldData.Value.DataType)
            {
                case DataType.Integer:
                case DataType.Money:
                    dataType = typeof(Int32);
                    break;
                case DataType.Real:
                    dataType = typeof(Decimal);
                    break;
                case DataType.String:
                case DataType.Enumeration:
                case DataType.Set:
                    dataType = typeof(string);
                    break;
                case DataType.Date:
                case DataType.Datetime:
                    dataType = typeof(DateTime);
                    break;
            }

            // Null here means the key field has no value.
            object value = DataRecordHelper.GetValue(fieldData, null);
            if (value != null)
            {
                if (!string.IsNullOrEmpty(keyValuesRowFilter.ToString()))
                {
                    keyValuesRowFilter.Append(" AND ");
                }

                // An exact lookup compares with "="; a non-exact lookup uses ">=", so it matches
                // the given value and anything sorting after it.
                if (exact)
                {
                    keyValuesRowFilter.Append(string.Format("{0}={1}", keyFieldColumn.Name, Util.GetFormattedRowFilterValue(value, dataType, false, false)));
                }
                else
                {
                    keyValuesRowFilter.Append(string.Format("{0}>={1}", keyFieldColumn.Name, Util.GetFormattedRowFilterValue(value, dataType, false, false)));
                }
            }
            else if (exact)
            {
                if (!string.IsNullOrEmpty(keyValuesRowFilter.ToString()))
                {
                    keyValuesRowFilter.Append(" AND ");
                }

                keyValuesRowFilter.Append(string.Format("{0} IS NULL", keyFieldColumn.Name));
            }
            // Every key field joins the sort, even the ones left out of the filter, so the first
            // row in the view is the smallest match.
            if (orderBy.Length > 0)
            {
                orderBy.Append(",");
            }
            orderBy.Append(keyFieldColumn.Name);
        }

        /// <summary>
        /// Builds one filter for all key fields and requires them to live in a single table.
        /// tableWithKeyFields receives that table only if the caller passed null.
        /// </summary>
        private string GetKeyValuesRowFilterCondition(string keyName, List<string> keyFieldNames, IEnumerable<IFieldData> keyFields, bool exact, ref Table tableWithKeyFields, out string orderByString)
        {
            StringBuilder _keyValuesRowFilter = new StringBuilder();
            Table keyFieldsTable = null;
            Column keyFieldColumn = null;
            ItemMapping mapping = null;
            StringBuilder _orderBy = new StringBuilder();

            // The "nokey" name filters on the main table's FormID column, taking its value from
            // the interface record's field of the same name.
            if (string.Compare(keyName, "nokey", true) == 0)
            {
                keyFieldColumn = _dataInterface.MainTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);

                IDataField df = _dataInterface.DataRecord.GetField(keyFieldColumn.Name) as IDataField;

                ProcessKeyField(keyFieldColumn, df, exact, ref _keyValuesRowFilter, ref _orderBy);
            }
            else
            {
                foreach (string keyFieldName in keyFieldNames)
                {
                    // Each key field maps to its best PrimaryKey column. The shared mapping
                    // variable is passed by reference on every call.
                    keyFieldColumn = _dataInterface.FindBestColumn(keyFieldName, ColumnTypeEnum.PrimaryKey, ref mapping);

                    if (keyFieldColumn == null)
                    {
                        throw new BlaiseDataProviderException(string.Format("Invalid DataInterface. No column found for field {0}.", keyFieldName));
                    }

                    // The first column fixes the table. A later key field in another table stops
                    // the lookup with an error.
                    if (keyFieldsTable == null || keyFieldColumn.Table.Name == keyFieldsTable.Name)
                    {
                        if (tableWithKeyFields == null)
                        {
                            tableWithKeyFields = keyFieldColumn.Table;
                        }

                        keyFieldsTable = keyFieldColumn.Table;

                        // Values are matched to key fields by name, ignoring case. A missing name
                        // makes ProcessKeyField throw.
                        IFieldData fd = GetFieldData(keyFields, keyFieldName);
                        ProcessKeyField(keyFieldColumn, fd, exact, ref _keyValuesRowFilter, ref _orderBy);
                    }
                    else
                    {
                        throw new BlaiseDataProviderException("Cannot read according key value, because the key fields are not in the same table.");
                    }
                }
            }

            orderByString = _orderBy.ToString();

            return _keyValuesRowFilter.ToString();
        }
        
        /// <summary>
        /// Reads data from the DataSet according to supplied keyValue. 
        /// </summary>
        public byte[] ReadCompressedData(IEnumerable<IFieldData> keyFields, string keyName)
        {
            // Finds the case by exact key values and returns the record stream bytes, produced
            // through ReadRecordAsByteArray with a pooled record disposed in finally.
            CheckState();
            byte[] retVal = null;
            IDataRecord dataRecord = GetDataRecord();

            try
            {
                DataRow parentRow = GetParentRow(keyFields, keyName, true /* exact */);

                if (parentRow == null)
                {
                    throw new BlaiseDataProviderException("Coudn't find a record within the BlaiseDataSet with the specified key values.");
                }

                retVal = ReadRecordAsByteArray(parentRow, dataRecord);
            }
            catch (Exception ex)
            {
                throw new BlaiseDataProviderException(string.Format("Error while reading according KeyValue. The following error occured:\n\r{0}", ex.Message));
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes data to the DataSet. Optionally accepts KeyValues that must correspond to the DataRecord parameter
        /// </summary>
        public int WriteCompressedData(IDataRecord dataRecord, Shared.ValidationStatus validationStatus, int? formID, bool insertOnly = false, string dataEntryStatus = "", string activeMode = "")
        {
            // Key fields come from the record's "PRIMARY" key when the model has one, and are null
            // otherwise.
            int primaryKeyIndex = dataRecord.DataModel.Keys.IndexOf("PRIMARY");
            IEnumerable<IFieldData> keyFields = primaryKeyIndex > -1 ? dataRecord.Keys[primaryKeyIndex].Fields : null;
            // Null bytes tell the write path to use the record itself, not to decode a stream.
            byte[] recordData = null;
            return WriteCompressedData(recordData, validationStatus, keyFields, formID, insertOnly, dataRecord, dataEntryStatus, activeMode);
        }

        /// <summary>
        /// Writes data to the DataSet. 
        /// </summary>
        public int WriteCompressedData(byte[] data, Shared.ValidationStatus validationStatus, IEnumerable<IFieldData> keyFields, int? formID, bool insertOnly, IDataRecord dataRecord, string dataEntryStatus, string activeMode)
        {
            // Chooses the write path from the interface. Interfaces that support record streams go
            // through UpdateStreamBasedStorage, and all others through UpdateSingleTableDataFile.
            int retVal = -1;

            //dataRecord               is not null when we want to write an entire record (new, existing, new)
            //data                     is null when we want to write an entire record (new, existing, new)

            //keyFields                is always not null

            //formID                   has a value if:
            // - we want to save a new record via formID (dataRecord should not be null then and dataRecord.Keys should be null)
            // - we want to save a record retrieved from a XZI interface via formID (dataRecord is null then)

            if (_dataInterface == null)
            {
                throw new BlaiseDataProviderException("Error while updating BlaiseDataSet. DataInterface has not been assigned.");
            }

            PooledDataSetTableAdapters ptas = null;

            try
            {
                // Acquired from the pool for this one write and disposed in finally, so one
                // adapter set serves one write.
                ptas = GetTableAdapters();
                if (_dataInterface.SupportsRecordStreams)
                {
                    retVal = UpdateStreamBasedStorage(keyFields, formID, validationStatus, data, ptas, insertOnly, dataRecord, dataEntryStatus, activeMode);
                }
                else
                {
                    retVal = UpdateSingleTableDataFile(keyFields, formID, validationStatus, data, ptas, insertOnly, dataRecord);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (ptas != null)
                {
                    ptas.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes data to the DataSet.
        /// </summary>
        public int WriteCompressedData(byte[] data, Shared.ValidationStatus validationStatus, IEnumerable<IFieldData> keyFields, int? formID, bool insertOnly = false, string dataEntryStatus = "", string activeMode = "")
        {
            // Writes from bytes only. Passing a null record makes the update routines decode the
            // bytes into a pooled record when they need one.
            return WriteCompressedData(data, validationStatus, keyFields, formID, insertOnly, null, dataEntryStatus, activeMode);
        }

        /// <summary>
        /// Hands out the cached view for a table, creating it on first use. RowFilter and Sort are
        /// always cleared, so each caller starts from the full table.
        /// </summary>
        private DataView GetDataView(string tableName)
        {
            DataView dataView = null;

            // Grab a cached version of the DataView if we have it
            if (_dataSet != null && _dataSet.Tables != null)
            {
                // Views are shared. A caller still holding a view from an earlier call sees its
                // filter cleared when the same table is requested again.
                if (! _dataViews.TryGetValue(tableName, out dataView))
                {
                    dataView = new DataView(_dataSet.Tables[tableName]);
                    _dataViews.Add(tableName, dataView);
                }
            }

            // Clear out the filter and sort criteria from the last time we used this, so things aren't fouled.
            if (dataView != null)
            {
                dataView.RowFilter = null;
                dataView.Sort = null;
            }

            return dataView;
        }

        /// <summary>
        /// Finds the row that stands for a case, given key values. Key definition and filter are
        /// built first, then a route is chosen by interface kind, and the first row in key order is
        /// returned. Null means no match.
        /// </summary>
        private DataRow GetParentRow(IEnumerable<IFieldData> keyFields, string keyName, bool exact = true)
        {
            CheckState();
            DataRow parentRow = null;

            try
            {
                Model.IKeyDefinition keyDef = null;
                // The key is located by name in DataModel.Keys. An unknown name throws before any
                // filter is built.
                int keyDefIndex = _dataInterface.DataModel.Keys.IndexOf(keyName);
                if (keyDefIndex >= 0)
                {
                    keyDef = _dataInterface.DataModel.Keys[keyDefIndex];
                }

                if (keyDef == null)
                {
                    throw new BlaiseDataProviderException(string.Format("Cannot read record. Key {0} does not exist in datamodel", keyName));
                }

                // A primary-key lookup on an interface without a primary key is refused.
                if (keyDef.Kind == Model.KeyKind.Primary && _dataInterface.PrimaryKeyType == PrimaryKeyTypeEnum.NoPrimaryKey)
                {
                    throw new BlaiseDataProviderException("Cannot read according primary key values, because the data interface does not support a primary key.");
                }

                Table keyFieldsTable = null;

                string orderByString = string.Empty;
                string rowFilter = "";

                // keyFieldsTable receives the table that holds the key columns. Every route below
                // filters that table or derives from it.
                rowFilter = GetKeyValuesRowFilterCondition(keyDef, keyFields, exact, ref keyFieldsTable, out orderByString);

                // Generic interfaces and FormID-keyed interfaces go from the key table to a
                // FormID, and from there to the FormInfo row.
                if (_dataInterface.IsGeneric || _dataInterface.PrimaryKeyType == PrimaryKeyTypeEnum.FormID)
                {
                    DataView dataView = null;

                    // The cached view gives a stable first row. When several rows match a
                    // non-exact filter, the one with the smallest key sorts first.
                    dataView = GetDataView(keyFieldsTable.Name);
                    
                    dataView.RowFilter = rowFilter;
                    dataView.Sort = orderByString;

                    int formID = -1;

                    Table formInfoTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                    
                    if (formInfoTable == null)
                    {
                        throw new BlaiseDataProviderException("Error while reading BlaiseDataSet. Couldn't find FormInfo table.");
                    }

                    // A separate view, not taken from the cache, so the FormInfo filter below does
                    // not disturb other cached views.
                    DataView dview = new DataView(_dataSet.Tables[formInfoTable.Name]);
                                        
                    switch (keyDef.Kind)
                    {
                        case Model.KeyKind.Primary:
                        case Model.KeyKind.Secondary:
                            // No match means there is no case with these key values, which is
                            // reported as a null result.
                            if (dataView.Count == 0)
                            {
                                return null;
                            }
                            // The FormID is taken from the key table's row, which must have a
                            // FormID column.
                            formID = Convert.ToInt32(dataView[0][keyFieldsTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID).Name]);
                            // For FormID 42, the filter becomes "{FormID column}=42 AND
                            // {Is_Deleted column} IS NULL", so deleted cases are never returned on
                            // this route.
                            dview.RowFilter = string.Format("{0}={1} AND {2} IS NULL", formInfoTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID).Name, formID, formInfoTable.Columns.GetFirstColumnByType(ColumnTypeEnum.Is_Deleted).Name);
                            break;
                        case Model.KeyKind.FormID:
                            // FormID keys are not served by this key-based lookup. The exception
                            // is wrapped by the catch below.
                            throw new NotSupportedException();
                    }

                    // check count is now not 0.
                    if (dview.Count > 0)
                    {
                        // A key row whose FormInfo row is deleted or missing leaves parentRow
                        // null.
                        parentRow = dview[0].Row;
                    }
                }
                else
                {
                    DataView dataView = null;
                    Table formInfoTable = null;
                    DataView infoView = null;

                    switch (_dataInterface.DataPartitionType)
                    {
                        case DataPartitionTypeEnum.Undefined:
                            // Undefined partitioning cannot be searched by key.
                            throw new NotSupportedException();
                        case DataPartitionTypeEnum.SingleTable:
                            // A single-table case is a row of its Data table, so the filter runs
                            // there directly.
                            Table flatTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.Data);
                            if (flatTable == null)
                            {
                                throw new BlaiseDataProviderException("Error while reading BlaiseDataSet. Couldn't find flat data table.");
                            }

                            infoView = GetDataView(flatTable.Name);
                            
                            infoView.RowFilter = rowFilter;
                            infoView.Sort = orderByString;

                            if (infoView.Count > 0)
                            {
                                parentRow = infoView[0].Row;
                            }
                            break;
                        default:
                            switch (keyDef.Kind)
                            {
                                case Model.KeyKind.Primary:
                                    // The filter was built from the key table's column names but
                                    // is applied to FormInfo here, so those columns must exist in
                                    // FormInfo under the same names.
                                    formInfoTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                                    if (formInfoTable == null)
                                    {
                                        throw new BlaiseDataProviderException("Error while reading BlaiseDataSet. Couldn't find FormInfo table.");
                                    }

                                    dataView = GetDataView(formInfoTable.Name);

                                    dataView.RowFilter = rowFilter;
                                    dataView.Sort = orderByString;

                                    if (dataView.Count > 0)
                                    {
                                        parentRow = dataView[0].Row;
                                    }
                                    break;
                                case Model.KeyKind.Secondary:
                                    // A secondary key first finds the case's row in the key table,
                                    // then moves to the primary key.
                                    infoView = new DataView(_dataSet.Tables[keyFieldsTable.Name]);
                                    infoView.RowFilter = rowFilter;
                                    infoView.Sort = orderByString;

                                    if (infoView.Count > 0)
                                    {
                                        Model.IKeyDefinition primaryKeyDefinition = null;
                                        int keyPrimaryIndex = _dataInterface.DataModel.Keys.IndexOf("PRIMARY");
                                        if (keyPrimaryIndex >= 0)
                                        {
                                            primaryKeyDefinition = _dataInterface.DataModel.Keys[keyPrimaryIndex];
                                        }

                                        if (primaryKeyDefinition == null)
                                        {
                                            throw new BlaiseDataProviderException("Cannot read record by secondary key. Datamodel does not have primary key");
                                        }

                                        StringBuilder sb = new StringBuilder();

                                        // Builds an exact primary-key filter from the found row.
                                        // Each primary-key field's column value is formatted for
                                        // its column data type.
                                        foreach (INameExpression field in primaryKeyDefinition.Fields)
                                        {
                                            Column keyCol = keyFieldsTable.Columns.GetBlaiseFieldColumn(field.ToString());
                                            if (!String.IsNullOrEmpty(sb.ToString()))
                                            {
                                                sb.Append(" AND ");
                                            }
                                            object o = infoView[0][keyCol.Name];
                                            if (o == null)
                                            {
                                                sb.Append(string.Format("{0} IS NULL", keyCol.Name));
                                            }
                                            else
                                            {
                                                sb.Append(string.Format("{0}={1}", keyCol.Name, Util.GetFormattedRowFilterValue(o, DataRecordHelper.GetColumnDataType(field.TypeName, false), false, false)));
                                            }

                                        }

                                        formInfoTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                                        if (formInfoTable == null)
                                        {
                                            throw new BlaiseDataProviderException("Error while reading BlaiseDataSet. Couldn't find FormInfo table.");
                                        }

                                        // FormInfo is then filtered by the primary-key values to
                                        // find the case's navigation row.
                                        DataView ff = GetDataView(formInfoTable.Name);

                                        ff.RowFilter = sb.ToString();

                                        if (ff.Count > 0)
                                        {
                                            parentRow = ff[0].Row;
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                    
                }
                
                return parentRow;
            }
            catch (Exception ex)
            {
                // All failures, including "not found" exceptions from the routes above, are
                // rewrapped with their message.
                throw new BlaiseDataProviderException(string.Format("Error while trying to get the specified KeyValue. The following error occured:\n\r{0}", ex.Message));
            }
        }

        /// <summary>
        /// Get the FormInfo row for a particular FormID, or NULL if not found
        /// </summary>
        private DataRow GetParentRow(int formID)
        {
            // Returns the FormInfo row for a FormID, or null when formID is negative, there is no
            // FormInfo table, or nothing matches.
            CheckState();
            DataRow parentRow = null;

            if (formID > -1)
            {
                Table formInfoTable = _dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                if (formInfoTable != null)
                {
                    DataView _dataView = GetDataView(formInfoTable.Name);

                    // A FormID of 9 gives the filter "{FormID column} = 9" on the cached FormInfo
                    // view.
                    _dataView.RowFilter = string.Format("{0} = {1}",
                        formInfoTable.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID).Name,
                        formID);

                    List<string> output = new List<string>();
                    foreach(System.Data.DataRow dr in _dataView.Table.Rows)
                    {
                        output.Add(dr["formid"].ToString());
                    }

                    if (_dataView.Count > 0)
                    {
                        parentRow = _dataView[0].Row;
                    }
                }
            }

            return parentRow;
        }

        /// <summary>
        /// Writes one case through the adapters of a stream-capable interface. It decides the
        /// FormID and whether to insert or update, then calls each adapter in a fixed order.
        /// FormInfo goes first, because later adapters read its BeginStamp and OldBeginStamp.
        /// </summary>
        private int UpdateStreamBasedStorage(IEnumerable<IFieldData> keyFields, int? formID, Shared.ValidationStatus validationStatus, 
            byte[] recordData, PooledDataSetTableAdapters tableAdapters, bool insertOnly, IDataRecord dataRecord, string dataEntryStatus = "", string activeMode = "")
        {
            //When a record was based on a DataSet, formID is set to -1. See also Case-based data adapters to see how these ID's are
            //set. 
            int retVal = -1;
            // Only a record created here by InitDataRecord is disposed in finally. A record passed
            // in by the caller is left alone.
            bool disposeDataRecord = dataRecord == null;

            try
            {
                // Trigram numbers are updated before any case data.
                if (tableAdapters.TrigramNumberTableAdapter != null)
                {
                    tableAdapters.TrigramNumberTableAdapter.Update();
                }

                bool isDeleted = false;

                int updateCount = 0;

                // updateCount is 0, and 0 % 50 is 0, so a listener always receives "Updating
                // record 1 of 1" at the start.
                if (OnUpdateProgress != null && updateCount % 50 == 0)
                {
                    OnUpdateProgress(new ProgressEventArgs(1, 1, string.Format("Updating record {0} of {1}",updateCount + 1, 1)));
                }

                // The presence of a "PRIMARY" key decides between a lookup-based insert-or-update
                // and an always-insert.
                bool isPrimaryKey = (_dataInterface.DataModel.Keys.IndexOf("PRIMARY") >= 0);

                // Insert is the default. It changes to Update only when a matching case is found
                // below.
                BlaiseDataAdapter.UpdateKindEnum ruk = BlaiseDataAdapter.UpdateKindEnum.Insert;
                Guid newKey = Guid.Empty;
                
                DataRow drParent = null;


                // A CaseInfo adapter means FormIDs are handed out by the adapter, not generated
                // from _lastFormID.
                if (tableAdapters.CaseInfoTableAdapter != null)
                {
                    //CaseInfoTableAdapter should be associated with a CaseInfoTable
                    if (!isPrimaryKey)
                    {
                        //since PK is missing, always insert

                        //Force the creation of the Guid
                        
                        newKey = Guid.NewGuid();

                        // Without a primary key, every write is a new case: a new Guid gets its
                        // FormID from the CaseInfo adapter.
                        retVal = tableAdapters.CaseInfoTableAdapter.GetFormID(newKey);
                    }
                    else
                    {
                        //either insert or update
                        if (!insertOnly)
                        {
                            // With a primary key, and unless insertOnly is set, an existing case
                            // is looked up by exact key match. On this path retVal stays -1 and is
                            // what the adapters receive.
                            drParent = GetParentRow(keyFields, "PRIMARY", true /* exact */);

                            //Try to determine the necessity to update or insert. Set update if a parentrow with supplied keyvalue exists
                            //otherwise the real addition to the database is delayed till FormInfoAdapter.OnAdded is called.
                            ruk = (drParent == null ? BlaiseDataAdapter.UpdateKindEnum.Insert : BlaiseDataAdapter.UpdateKindEnum.Update);
                        }
                    }

                    //Update FormInfo
                    tableAdapters.FormInfoTableAdapter.Update(retVal, 
                        keyFields, 
                        newKey, 
                        DateTime.MinValue, 
                        DateTime.MinValue, 
                        dataRecord, 
                        recordData, 
                        validationStatus, 
                        isDeleted, 
                        ruk, 
                        drParent, 
                        dataEntryStatus, 
                        activeMode);
                    
                    //Update keyInfo
                    if (tableAdapters.KeyInfoTableAdapter != null)
                    {
                        // All later adapters receive the FormInfo adapter's BeginStamp and
                        // OldBeginStamp, which is why FormInfo is updated first.
                        tableAdapters.KeyInfoTableAdapter.Update(retVal, 
                            keyFields, 
                            newKey, 
                            tableAdapters.FormInfoTableAdapter.BeginStamp, 
                            tableAdapters.FormInfoTableAdapter.OldBeginStamp, 
                            dataRecord, 
                            isDeleted, 
                            ruk, 
                            drParent);
                    }
                    if (tableAdapters.InDepthTableAdapter != null)
                    {
                        // The record is decoded from the bytes at most once, by whichever adapter
                        // needs it first. Later adapters reuse it.
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }
                        //Update inDepthAdapter
                        tableAdapters.InDepthTableAdapter.Update(retVal, 
                            keyFields, 
                            newKey, 
                            tableAdapters.FormInfoTableAdapter.BeginStamp, 
                            tableAdapters.FormInfoTableAdapter.OldBeginStamp, 
                            dataRecord, 
                            isDeleted, 
                            ruk, 
                            drParent);
                    }

                    if (tableAdapters.FieldPropertyTableAdapter != null)
                    {
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }
                        //Update FieldPropertyTableAdapter
                        tableAdapters.FieldPropertyTableAdapter.Update(retVal, 
                            keyFields, 
                            newKey, 
                            tableAdapters.FormInfoTableAdapter.BeginStamp, 
                            tableAdapters.FormInfoTableAdapter.OldBeginStamp, 
                            dataRecord, 
                            isDeleted, 
                            ruk, 
                            drParent);
                    }

                    // Every flat data adapter receives the same FormID, Guid, stamps and update
                    // kind.
                    foreach (DataSetBaseTableAdapter fdta in tableAdapters.FlatDataTableAdapters.Values)
                    {
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }
                        //Update Flat Data
                        fdta.Update(retVal, 
                            keyFields, 
                            newKey, 
                            tableAdapters.FormInfoTableAdapter.BeginStamp, 
                            tableAdapters.FormInfoTableAdapter.OldBeginStamp, 
                            dataRecord, 
                            isDeleted, 
                            ruk, 
                            drParent);
                    }

                    if (tableAdapters.CheckInfoTableAdapter != null)
                    {
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }
                        //Update CheckInfo
                        tableAdapters.CheckInfoTableAdapter.Update(retVal, 
                            keyFields, 
                            newKey, 
                            tableAdapters.FormInfoTableAdapter.BeginStamp, 
                            tableAdapters.FormInfoTableAdapter.OldBeginStamp, 
                            dataRecord, 
                            isDeleted, 
                            ruk, 
                            drParent);
                    }
                    // Trigram data is written last within the CaseInfo route.
                    foreach (DataSetBaseTableAdapter tgta in tableAdapters.TrigramTableAdapters.Values)
                    {
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }
                        //Update Trigram data
                        tgta.Update(retVal, 
                            keyFields, 
                            newKey, 
                            tableAdapters.FormInfoTableAdapter.BeginStamp, 
                            tableAdapters.FormInfoTableAdapter.OldBeginStamp, 
                            dataRecord, 
                            isDeleted, 
                            ruk,
                            drParent);
                    }
                }
                else //CaseInfo table absent
                {
                    // Without CaseInfo, the FormInfo adapter, when present, drives the write, and
                    // the FormID is chosen here.
                    if (tableAdapters.FormInfoTableAdapter != null)
                    {
                        //Force the creation of the Guid
                        newKey = Guid.NewGuid();
                        
                        // A missing FormID or -1 takes the next generated ID. The first call gives
                        // 0, the next 1, and so on. Any other value is used as given.
                        if (!formID.HasValue || (formID.HasValue && formID.Value == -1))
                        {
                            _lastFormID++;
                            retVal = _lastFormID;
                        }
                        else
                        {
                            retVal = formID.Value;
                        }

                        if (isPrimaryKey)
                        {
                            //either insert or update
                            if (!insertOnly)
                            {
                                // With a primary key, insert or update follows the key lookup,
                                // whatever FormID was chosen above.
                                drParent = GetParentRow(keyFields, "PRIMARY", true /* exact */);

                                //Try to determine the necessity to update or insert. Set update if a parentrow with supplied keyvalue exists
                                //otherwise the real addition to the database is delayed till FormInfoAdapter.OnAdded is called.
                                ruk = (drParent == null ? BlaiseDataAdapter.UpdateKindEnum.Insert : BlaiseDataAdapter.UpdateKindEnum.Update);
                            }
                        }
                        else
                        {
                            // Without a primary key, a FormID of 0 or more identifies the case. An
                            // existing FormInfo row with that ID turns the write into an update.
                            if (formID.HasValue && formID.Value >= 0)
                            {
                                //This is new, because FormID has meaning and signals the intention.
                                retVal = formID.Value;

                                drParent = GetParentRow(retVal);

                                ruk = (drParent == null ? BlaiseDataAdapter.UpdateKindEnum.Insert : BlaiseDataAdapter.UpdateKindEnum.Update);

                                //This means the the adapter will take the formID to fill into all other tables associated to it
                            }
                        }

                        // Here the record is decoded before FormInfo is updated, unlike the
                        // CaseInfo route, which hands FormInfo whatever record the caller
                        // supplied.
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }

                        tableAdapters.FormInfoTableAdapter.Update(retVal, 
                                                                  keyFields,
                                                                  /* newKey*/newKey, 
                                                                  DateTime.MinValue, 
                                                                  DateTime.MinValue, 
                                                                  dataRecord,
                                                                  /* recordData */ recordData, 
                                                                  validationStatus, 
                                                                  isDeleted, 
                                                                  ruk, 
                                                                  drParent, 
                                                                  dataEntryStatus, 
                                                                  activeMode);
                    } 
                    else
                    {
                        // With neither CaseInfo nor FormInfo, only flat data adapters are written,
                        // and retVal stays -1.
                        int i = 0;
                        foreach (DataSetBaseTableAdapter fdta in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            // Only the first flat adapter decides insert or update, and every
                            // later adapter follows that choice. The cast requires the first
                            // adapter to be a DataSetFlatDataTableAdapter.
                            if (i == 0 && !insertOnly)
                            {
                                //Only once is determination attempted for Update or Insert. The first table in which a record is found determines the next steps. Again if the 
                                //record is absent, insert is chosen
                                ruk = ((DataSetFlatDataTableAdapter)fdta).DetermineUpdateKind(keyFields);
                            }

                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }

                            fdta.Update(retVal, 
                                        keyFields, 
                                        newKey, 
                                        DateTime.MinValue, 
                                        DateTime.MinValue, 
                                        dataRecord,
                                        false, 
                                        ruk, 
                                        drParent);
                            // Counts adapters so that the decision is made once.
                            i++;
                        }
                    }
                }

                //If a progresseventhandler was set, report completion of dataupdate.
                if (OnUpdateProgress != null)
                {
                    // Completion is reported as (1, 1, "Update completed").
                    OnUpdateProgress(new ProgressEventArgs(1, 1, "Update completed"));
                }

            }//try
            catch (Exception ex)
            {
                if (OnUpdateProgress != null)
                {
                    // Failures are reported as (-1, -1, message) before being rethrown.
                    OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", ex.Message)));
                }

                throw ex;
            }
            finally
            {
                if (disposeDataRecord)
                {
                    if (dataRecord != null)
                    {
                        ((PooledDataRecord)dataRecord).Dispose();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes one case to the flat data tables of an interface without record streams. It
        /// returns -1 on success, because no FormID is involved.
        /// </summary>
        private int UpdateSingleTableDataFile(IEnumerable<IFieldData> keyFields, int? formID, Shared.ValidationStatus validationStatus, 
            byte[] recordData, PooledDataSetTableAdapters tableAdapters, bool insertOnly, IDataRecord dataRecord)
        {
            //When a record was based on a DataSet, formID is set to -1. See also Case-based data adapters to see how these ID's are
            //set. 
            int retVal = -1;
            bool disposeDataRecord = dataRecord == null;

            try
            {
                DataRow drParent = null;
                BlaiseDataAdapter.UpdateKindEnum ruk = BlaiseDataAdapter.UpdateKindEnum.Insert;
                // An interface without a Data table cannot take a write on this path.
                if (_dataInterface.GetFirstTableByType(Table.TableTypeEnum.Data) != null)
                {
                    try
                    {
                        if (dataRecord == null)
                        {
                            // The record is decoded from the bytes before anything else, since
                            // every flat adapter needs it.
                            InitDataRecord(ref dataRecord, recordData);
                        }

                        if (!insertOnly)
                        {
                            // Unless insertOnly is set, an exact primary-key match turns the write
                            // into an update of that row.
                            drParent = GetParentRow(keyFields, "PRIMARY", true /* exact */);

                            //The first table in which a record is found determines the next steps. Again if the 
                            //record is absent, insert is chosen
                            ruk = (drParent == null ? BlaiseDataAdapter.UpdateKindEnum.Insert : BlaiseDataAdapter.UpdateKindEnum.Update);
                        }

                        foreach (DataSetBaseTableAdapter fdta in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            // Every flat adapter receives an empty Guid and minimum stamps,
                            // because this path has no FormInfo.
                            fdta.Update(retVal, keyFields, Guid.Empty, DateTime.MinValue, DateTime.MinValue, dataRecord, false, ruk, drParent);
                        }

                        //If a progresseventhandler was set, report completion of dataupdate.
                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(1, 1, "Update completed"));
                        }                                                
                    }
                    catch (Exception ex)
                    {
                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", ex.Message)));
                        }

                        throw ex;
                    }
                }
                else
                {
                    throw new BlaiseDataProviderException("Error while updating BlaiseDataSet. BlaiseDataSet does not contain a flat data table.");
                }

            }//try
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (disposeDataRecord)
                {
                    if (dataRecord != null)
                    {
                        ((PooledDataRecord)dataRecord).Dispose();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Decodes a byte stream into a record. A null record is first replaced with a pooled one,
        /// and the caller's ref variable then holds it.
        /// </summary>
        private void InitDataRecord(ref IDataRecord dataRecord, byte[] recordData)
        {
            if (dataRecord == null)
            {
                dataRecord = GetDataRecord();
            }

            if (dataRecord != null)
            {
                // The bytes overwrite the record's content.
                DataRecordHelper.SetRecordStream(dataRecord, recordData);
            }
            else
            {
                throw new ArgumentNullException("Error in BlaiseDataSet. Cannot initialize DataRecord");
            }
        }

        /// <summary>
        /// Hands out one adapter set from the pool, building the pool on first use. The caller must
        /// dispose the set, as WriteCompressedData does.
        /// </summary>
        internal PooledDataSetTableAdapters GetTableAdapters()
        {
            if (_dataInterface == null)
            {
                throw new ArgumentNullException("Cannot create tableAdpters for this BlaiseDataSet. DataInterface has not been set.");
            }
            
            if (_tableAdaptersPool == null)
            {
                _tableAdaptersPool = new Pool<PooledDataSetTableAdapters>(_poolSize, delegate(Pool<PooledDataSetTableAdapters> p) { return new PooledDataSetTableAdapters(p, _dataInterface, this); }, LoadingMode.Lazy, Common.Pooling.AccessMode.FIFO);
            }

            if (_tableAdaptersPool != null)
            {
                return _tableAdaptersPool.Acquire();
            }
            else
            {
                throw new ArgumentNullException("TableAdapters could not be initialized");
            }
        }

        /// <summary>
        /// Acquires a pooled record and clears it, so no values from its previous use remain. Each
        /// caller disposes the record when done.
        /// </summary>
        internal IDataRecord GetDataRecord()
        {
            try
            {
                if (_dataRecordPool == null)
                {
                    _dataRecordPool = new Pool<IDataRecord>(_poolSize, delegate(Pool<IDataRecord> p) { return new PooledDataRecord(p, DataModel); }, LoadingMode.Lazy, Common.Pooling.AccessMode.FIFO);
                }
                if (_dataRecordPool != null)
                {
                    IDataRecord retVal = _dataRecordPool.Acquire();
                    // Clearing on acquire means callers never see leftover data, even when a
                    // record returns to the pool still filled.
                    retVal.ClearData();
                    return retVal;
                }
                else
                {
                    throw new ArgumentNullException("DataRecord could not be initialized");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region IDataProvider Members

        public IQueryResult QueryData(string commandText, IEnumerable<object> parameters)
        {
            // Queries are not served from the in-memory tables. QueryData, ExecuteQuery and
            // QueryDataStreams all throw.
            throw new NotImplementedException();
        }

        public IQueryResult2 ExecuteQuery(IQuerySettings querySettings, IEnumerable<object> parameters)
        {
            throw new NotImplementedException();
        }

        public IQueryStreamResult QueryDataStreams(string commandText, string keyName, IEnumerable<object> parameters)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IDataProvider Members

        public IEnumerable<int> WriteCompressedData(List<IRecordData> records, bool insertOnly = false, bool renew = true)
        {
            // Batch writes are not supported. Single writes go through WriteCompressedData.
            throw new NotImplementedException();
        }

        #endregion

        #region IDataProvider Members

        public void DeleteAll()
        {
            // Always throws. ClearData empties the rows without this method.
            throw new NotImplementedException();
        }

        #endregion

        #region private methods for FIX
        /// <summary>
        /// This gets the <see cref="Model.Types.IValueType"/> of the key value at <paramref name="i"/>. 
        /// </summary>
        private Model.Types.IValueType GetKeyValueType(int i, Model.IKeyDefinition keyDef)
        {
            // Returns the value type of the i-th key field, or null when its information carries
            // no type. An i outside the key's fields throws.
            Model.ITypedObjectInformation tinfo = keyDef.Fields[i].Information as Model.ITypedObjectInformation;
            if (tinfo != null)
            {
                 return tinfo.MetaEntity.GetType(tinfo.TypeName) as Model.Types.IValueType;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Read a DataRow via keyname/keyvalue
        /// </summary>
        public IStoredRecord ReadRecord(string keyValue, string keyName)
        {
            // Reads a case by key text. The text is assigned to the key of a pooled record, whose
            // fields then act as key values for an exact lookup.
            CheckState();
            IStoredRecord retval = null;
            IDataRecord dataRecord = null;

            dataRecord = GetDataRecord();

            try
            {
                IKey key = null;

                for (int i = 0; i < dataRecord.Keys.Count; ++i)
                {
                    key = dataRecord.Keys[i];
                    // Key names are compared ignoring case.
                    if (string.Compare(key.Name, keyName, true) == 0)
                    {
                        break;
                    }
                }

                if (key == null)
                {
                    throw new BlaiseDataProviderException(string.Format("Cannot read according key {0}. Key not found", keyName));
                }

                // Assigning KeyValue fills the key's fields, and those are used as the lookup
                // values below.
                key.KeyValue = keyValue;

                DataRow parentRow = GetParentRow(key.Fields, keyName, true /* exact */);

                if (parentRow == null)
                {
                    throw new BlaiseDataProviderException("Coudn't find a record within the BlaiseDataSet with the specified key values.");
                }

                // The returned record comes from ReadRecord(DataRow), not from the pooled record,
                // which is disposed in finally.
                retval = ReadRecord(parentRow);
            }
            catch (Exception ex)
            {
                throw new BlaiseDataProviderException(string.Format("Error while reading according KeyValue. The following error occured:\n\r{0}", ex.Message));
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }

            return retval;
        }

        #region IDataProvider Members


        /// <summary>
        /// Positions a key's cursor on the case with the given exact key values. It returns the
        /// row's index in the navigation table's Rows, or -1 when nothing matches.
        /// </summary>
        public int PositionOnKeyFields(IEnumerable<IFieldData> keyValues, string keyName)
        {
            int retVal = -1;
            if (keyValues != null && !String.IsNullOrEmpty(keyName))
            {
                DataRow parentRow = GetParentRow(keyValues, keyName, true/*exact*/);
                if (parentRow != null)
                {
                    SetNavigationTable();
                    // The row's index in the navigation table is returned. The stored position
                    // is its position in the key's sorted view.
                    retVal = _navigationTable.Rows.IndexOf(parentRow);
                    // The two numbers can differ. If rows were added as B then A and the key sorts
                    // A before B, row B has table index 0 but view index 1, and the cursor is set
                    // to 1.
                    if (retVal > -1)
                    {
                        _rowIndexes[keyName] = GetViewIndex(keyName, parentRow);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Linear scan of the key's sorted view that returns the first position holding this exact
        /// row. It returns -1 for an unknown key or a row that is not in the view.
        /// </summary>
        private int GetViewIndex(string keyName, DataRow row)
        {
            KeyInfo keyInfo = _keyAccessor.GetKeyInfo(keyName);
            if (keyInfo != null)
            {
                for (int i = 0; i < keyInfo.DataView.Count; i++)
                {
                    if (keyInfo.DataView[i].Row == row)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// FormID positioning is not supported. It always returns -1 and no cursor moves.
        /// </summary>
        public int PositionOnFormID(int formID)
        {
            return -1;
        }


        /// <summary>
        /// Same key-text lookup as ReadRecord(string, string), but returns the record stream bytes,
        /// produced by ReadRecordAsByteArray.
        /// </summary>
        public byte[] ReadCompressedData(string keyValue, string keyName)
        {
            CheckState();
            byte[] retVal = null;
            IDataRecord dataRecord = null;
            dataRecord = GetDataRecord();

            try
            {
                IKey key = null;

                for (int i = 0; i < dataRecord.Keys.Count; ++i)
                {
                    key = dataRecord.Keys[i];
                    if (string.Compare(key.Name, keyName, true) == 0)
                    {
                        break;
                    }
                }

                if (key == null)
                {
                    throw new BlaiseDataProviderException(string.Format("Cannot read according key {0}. Key not found", keyName));
                }

                key.KeyValue = keyValue;

                DataRow parentRow = GetParentRow(key.Fields, keyName, true /* exact */);

                if (parentRow == null)
                {
                    throw new BlaiseDataProviderException("Coudn't find a record within the BlaiseDataSet with the specified key values.");
                }

                // The bytes are copied out of the record. The record itself is handed back to
                // the pool in finally.
                retVal = ReadRecordAsByteArray(parentRow, dataRecord);
            }
            catch (Exception ex)
            {
                throw new BlaiseDataProviderException(string.Format("Error while reading according KeyValue. The following error occured:\n\r{0}", ex.Message));
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }

            return retVal;
        }

        public DataRow ReadRecord(IExpressionValueCollection keyValues, string keyName, IDataRecord dataRecord, bool exact = true)
        {
            // As the read by key value texts below, with the key fields taking the expression values.
            if (keyValues != null && dataRecord != null)
            {
                CheckState();
                // The key is looked up by name in the record's key list. An unknown name throws.
                int keyIndex = dataRecord.Keys.IndexOf(keyName);
                if (keyIndex < 0)
                {
                    throw new BlaiseDataProviderException(string.Format("Cannot read according key {0}. Key not found", keyName));
                }
                IKey key = dataRecord.Keys[keyIndex];

                int i = 0;
                foreach (IDataField field in key.Fields)
                {
                    // The i-th expression value goes to the i-th key field. Fewer values than
                    // fields, or a value that is not an IConvertToDataValue, throws. The caller's
                    // record is left holding these key values.
                    field.Value.Assign(((IConvertToDataValue)keyValues[i]).ToDataValue());
                    ++i;
                }

                // The exact flag is passed on, so false finds the first case at or after these
                // values.
                DataRow parentRow = GetParentRow(key.Fields, keyName, exact);
                if (parentRow != null)
                {
                    // The cursor moves only when the found row belongs to the navigation table. A
                    // row from FormInfo or another table leaves it unchanged.
                    SetNavigationTable();
                    keyIndex = _navigationTable.Rows.IndexOf(parentRow);
                    if (keyIndex > -1)
                    {
                        _rowIndexes[keyName] = GetViewIndex(keyName, parentRow);
                    }
                }
                return parentRow;
            }
            return null;
        }

        public DataRow ReadRecord(IList<string> fieldNames, IExpressionValueCollection fieldValues, IDataRecord dataRecord, bool exact = true)
        {
            // Always returns null; lookups by arbitrary field names are not served.
            return null;
        }

        /// <summary>
        /// Like the expression-value overload, but assigns each key field from a string and always
        /// matches exactly.
        /// </summary>
        public DataRow ReadRecord(IList<string> keyValues, string keyName, IDataRecord dataRecord)
        {
            if (keyValues != null && dataRecord != null)
            {
                CheckState();
                IKey key = null;

                // Find the keyname in the datamodel
                int keyIndex = dataRecord.Keys.IndexOf(keyName);
                if (keyIndex > -1)
                {
                    key = dataRecord.Keys[keyIndex];
                }
                else
                {
                    throw new BlaiseDataProviderException(string.Format("Cannot read according key {0}. Key not found", keyName));
                }

                int i = 0;
                foreach (IDataField field in key.Fields)
                {
                    // The i-th string is assigned to the i-th key field. A list shorter than the
                    // key's fields throws.
                    field.Value.Assign(keyValues[i]);
                    ++i;
                }

                DataRow parentRow = GetParentRow(key.Fields, keyName, true /* exact */);

                if (parentRow != null)
                {
                    // On a match, this key's cursor moves to the row's position in the key's
                    // sorted view.
                    SetNavigationTable();
                    keyIndex = _navigationTable.Rows.IndexOf(parentRow);
                    if (keyIndex > -1)
                    {
                        _rowIndexes[keyName] = GetViewIndex(keyName, parentRow);
                    }
                }

                return parentRow;
            }
            return null;
        }


        #endregion
    }
}
