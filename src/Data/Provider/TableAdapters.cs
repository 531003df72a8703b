/*
 * Builds a table adapter for each known table type found in a connection's data interface, and
 * implements the adapters for text tables and for the trigram number table. The TableAdapters
 * constructor borrows a pooled connection and walks every catalog, schema and table, choosing an
 * adapter class from each table's TableType. Most types fill one field exposed by a getter, while
 * flat data, flat block and trigram tables go into dictionaries keyed by name. The pooled
 * connection is disposed when construction ends, so later Update calls on the adapters take the
 * ConnectionBase they work on as an argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Shared;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

namespace PritaNor.Blaise.Data.Provider
{
    #region internal class: TableAdapters

    /// <summary>
    /// Defines a collection of all the table adapters on the DataSet.
    /// </summary>
    internal class TableAdapters
    {
        #region Fields

        #region Additional auto Tables

        /// <summary>
        /// Each of these fields is set only by the constructor, from the table whose TableType
        /// matches. It stays null when the data interface has no such table, and when several
        /// tables share a type the last one visited is kept.
        /// </summary>
        private DataModelInfoTableAdapter _dataModelInfoTableAdapter;

        private CaseInfoTableAdapter _caseInfoTableAdapter;

        private TextTableAdapter _textTableAdapter;

        private CheckInfoTableAdapter _checkInfoTableAdapter;

        private InDepthTableAdapter _inDepthTableAdapter;

        private FieldPropertyTableAdapter _fieldPropertyTableAdapter;

        private KeyInfoTableAdapter _keyInfoTableAdapter;

        private IDInfoTableAdapter _idInfoTableAdapter;

        private FormInfoTableAdapter _formInfoTableAdapter;

        private TrigramNumberTableAdapter _trigramNumberTableAdapter;

        private TrigramSearchTableAdapter _trigramSearchTableAdapter;

        #endregion Additional auto Tables

        #region TableAdapters

        /// <summary>
        /// Gets the DataModelInfoTableAdapter.
        /// </summary>
        internal DataModelInfoTableAdapter DataModelInfoTableAdapter
        {
            get { return _dataModelInfoTableAdapter; }
        }

        /// <summary>
        /// Gets the CaseInfoTableAdapter.
        /// </summary>
        internal CaseInfoTableAdapter CaseInfoTableAdapter
        {
            get { return _caseInfoTableAdapter; }
        }

        /// <summary>
        /// Gets the TextTableAdapter.
        /// </summary>
        internal TextTableAdapter TextTableAdapter
        {
            get { return _textTableAdapter; }
        }

        /// <summary>
        /// Gets the CheckInfoTableAdapter.
        /// </summary>
        internal CheckInfoTableAdapter CheckInfoTableAdapter
        {
            get { return _checkInfoTableAdapter; }
        }

        /// <summary>
        /// Gets the InDepthTableAdapter.
        /// </summary>
        internal InDepthTableAdapter InDepthTableAdapter
        {
            get { return _inDepthTableAdapter; }
        }

        /// <summary>
        /// Gets the FieldPropertyTableAdapter.
        /// </summary>
        internal FieldPropertyTableAdapter FieldPropertyTableAdapter
        {
            get { return _fieldPropertyTableAdapter; }
        }

        /// <summary>
        /// Gets the KeyInfoTableAdapter.
        /// </summary>
        internal KeyInfoTableAdapter KeyInfoTableAdapter
        {
            get { return _keyInfoTableAdapter; }
        }

        /// <summary>
        /// Gets the IDInfoTableAdapter.
        /// </summary>
        internal IDInfoTableAdapter IdInfoTableAdapter
        {
            get { return _idInfoTableAdapter; }
        }

        /// <summary>
        /// Gets the FormInfoTableAdapter.
        /// </summary>
        internal FormInfoTableAdapter FormInfoTableAdapter
        {
            get { return _formInfoTableAdapter; }
        }

        /// <summary>
        /// Gets the Trigram Number TableAdapter.
        /// </summary>
        internal TrigramNumberTableAdapter TrigramNumberTableAdapter
        {
            get { return _trigramNumberTableAdapter; }
        }

        /// <summary>
        /// Gets the Trigram Search TableAdapter.
        /// </summary>
        internal TrigramSearchTableAdapter TrigramSearchTableAdapter
        {
            get { return _trigramSearchTableAdapter; }
        }

        #endregion TableAdapters

        /// <summary>
        /// Kept so that every adapter built in the constructor receives the same BlaiseConnection.
        /// </summary>
        private BlaiseConnection _blaiseConnection;

        #endregion Fields

        #region TrigramAdapters

        /// <summary>
        /// Trigram tables are held by fully qualified table name rather than in a single field, and
        /// the lookup ignores case.
        /// </summary>
        private Dictionary<string, BaseTableAdapter> _trigramTableAdapters;

        internal Dictionary<string, BaseTableAdapter> TrigramTableAdapters
        {
            get { return _trigramTableAdapters; }
        }

        #endregion

        /// <summary>
        /// Flat data and flat block tables share this one dictionary, keyed by fully qualified
        /// table name without regard to case, and both kinds are held as BaseTableAdapter.
        /// </summary>
        private Dictionary<string, BaseTableAdapter> _flatDataTableAdapters;

        internal Dictionary<string, BaseTableAdapter> FlatDataTableAdapters
        {
            get { return _flatDataTableAdapters; }
        }

        /// <summary>
        /// Picks the adapter used to select cases: the case info adapter when that table exists,
        /// otherwise the form info adapter returned as a CaseInfoTableAdapter, and null when
        /// neither table was found.
        /// </summary>
        internal CaseInfoTableAdapter GetSelectCaseTableAdapter()
        {
            if (_caseInfoTableAdapter != null)
            {
                return _caseInfoTableAdapter;
            }
            if (_formInfoTableAdapter != null)
            {
                return _formInfoTableAdapter;
            }
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the TableAdapters class.
        /// </summary>
        internal TableAdapters(BlaiseConnection blaiseConnection)
        {
            if (_flatDataTableAdapters != null && _flatDataTableAdapters.Count > 0)
            {
                // Only when not initialized
                return;
            }
            _blaiseConnection = blaiseConnection;
            PooledConnection pooledConnection = null;
            try
            {
                // The pooled connection is only borrowed while the adapters are constructed; the
                // finally block disposes it whether or not building succeeds.
                pooledConnection = _blaiseConnection.GetPooledConnection();
                // If the connection, its data interface or the pooled connection is missing, no
                // adapter is built and both dictionaries stay null, so the dictionary getters then
                // return null.
                if (_blaiseConnection != null
                    && _blaiseConnection.DataInterface != null
                    && pooledConnection != null
                    && pooledConnection.ConnectionBase != null)
                {
                    if (_flatDataTableAdapters == null)
                    {
                        // Created here so that both dictionaries exist, possibly empty, whenever a
                        // data interface was available.
                        _flatDataTableAdapters = new Dictionary<string, BaseTableAdapter>(StringComparer.OrdinalIgnoreCase);
                    }
                    if (_trigramTableAdapters == null)
                    {
                        _trigramTableAdapters = new Dictionary<string, BaseTableAdapter>(StringComparer.OrdinalIgnoreCase);
                    }
                    DataInterface dataInterface = _blaiseConnection.DataInterface;
                    BaseTableAdapter tableAdapter = null;
                    // Visits every table of every schema of every catalog; a table whose TableType
                    // has no case below gets no adapter.
                    foreach (Catalog catalog in dataInterface.Catalogs.Values)
                    {
                        foreach (Schema schema in catalog.Schemas.Values)
                        {
                            foreach (Interface.Table table in schema.Tables.Values)
                            {
                                // A failure in any single adapter constructor, or a duplicate name
                                // on a dictionary Add, stops the whole build. It is rethrown as
                                // BlaiseDataProviderException naming the table, and the finally
                                // block still disposes the pooled connection.
                                try
                                {
                                    switch (table.TableType)
                                    {
                                        case Interface.Table.TableTypeEnum.CaseInfo:
                                            tableAdapter = new CaseInfoTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _caseInfoTableAdapter = (CaseInfoTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.CheckInfo:
                                            tableAdapter = new CheckInfoTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _checkInfoTableAdapter = (CheckInfoTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.DataModelInfo:
                                            tableAdapter = new DataModelInfoTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _dataModelInfoTableAdapter = (DataModelInfoTableAdapter)tableAdapter;
                                            break;
                                        // Flat block and flat data tables differ only in adapter
                                        // class and go into the same dictionary, so their fully
                                        // qualified names must not clash, even by case alone.
                                        case Interface.Table.TableTypeEnum.FlatBlockData:
                                            tableAdapter = new FlatBlockTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _flatDataTableAdapters.Add(table.FullyQualifiedName, tableAdapter);
                                            break;
                                        case Interface.Table.TableTypeEnum.FlatData:
                                            tableAdapter = new FlatDataTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _flatDataTableAdapters.Add(table.FullyQualifiedName, tableAdapter);
                                            break;
                                        case Interface.Table.TableTypeEnum.FormInfo:
                                            tableAdapter = new FormInfoTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _formInfoTableAdapter = (FormInfoTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.IDInfo:
                                            tableAdapter = new IDInfoTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _idInfoTableAdapter = (IDInfoTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.InDepth:
                                            tableAdapter = new InDepthTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _inDepthTableAdapter = (InDepthTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.FieldProperty:
                                            tableAdapter = new FieldPropertyTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _fieldPropertyTableAdapter = (FieldPropertyTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.KeyInfo:
                                            tableAdapter = new KeyInfoTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _keyInfoTableAdapter = (KeyInfoTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.Text:
                                            tableAdapter = new TextTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _textTableAdapter = (TextTableAdapter)tableAdapter;
                                            break;
                                        // Unlike TrigramNumber and TrigramSearch, which keep a
                                        // single adapter, each Trigram table is added to the
                                        // dictionary under its own name.
                                        case Interface.Table.TableTypeEnum.Trigram:
                                            tableAdapter = new TrigramTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _trigramTableAdapters.Add(table.FullyQualifiedName, tableAdapter);
                                            break;
                                        case Interface.Table.TableTypeEnum.TrigramNumber:
                                            tableAdapter = new TrigramNumberTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _trigramNumberTableAdapter = (TrigramNumberTableAdapter)tableAdapter;
                                            break;
                                        case Interface.Table.TableTypeEnum.TrigramSearch:
                                            tableAdapter = new TrigramSearchTableAdapter(_blaiseConnection, table, pooledConnection.ConnectionBase);
                                            _trigramSearchTableAdapter = (TrigramSearchTableAdapter)tableAdapter;
                                            break;
                                    }

                                }
                                catch (Exception e)
                                {
                                    var message = String.Format("Could not initialize database table {0}.\n\r"
                                                                + "The following error occured:\n\r{1}",
                                                                table.Name,
                                                                e.Message);
                                    throw new BlaiseDataProviderException(message);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // pooledConnection is still null if GetPooledConnection threw, hence the check
                // before Dispose.
                if (pooledConnection != null)
                {
                    pooledConnection.Dispose();
                }
            }
        }
    }

    #endregion internal class: TableAdapters

    #region internal class: TextTableAdapter

    /// <summary>
    /// Represents the connection and commands used to retrieve and save data.
    /// </summary>
    internal class TextTableAdapter : BaseTableAdapter
    {
        internal TextTableAdapter(
            BlaiseConnection blaiseConnection,
            Interface.Table table,
            ConnectionBase connectionBase)
            : base(blaiseConnection, table, connectionBase)
        {
        }

        /// <summary>
        /// Make sure everything in the PK is specified correctly
        /// </summary>
        protected override void AddPrimaryKey()
        {
            Parameter parameter = null;
            // When the table has no primary key index, none of the three statements gets a key
            // condition.
            Index index = _table.GetPrimaryKey();
            // Primary key:
            if (index != null)
            {
                // Every key column gets an equality condition whose parameter type comes from the
                // column and the adapter's own data record, and the same condition object is added
                // to the select, update and delete statements.
                foreach (Column column in index.ColumnList)
                {
                    parameter = new Parameter(DataRecordHelper.GetDbType(column, _dataRecord));
                    ConditionEqual condition = new ConditionEqual(column.FullyQualifiedName, parameter);
                    _selectStatement.Where.And(condition);
                    _updateStatement.Where.And(condition);
                    // ColumnID is left out of the delete condition, so one delete removes the text
                    // rows of every column for the remaining key values. For a key of DMKEY,
                    // FORMID and COLUMNID, the delete filters on DMKEY and FORMID only.
                    if (column.ColumnType != ColumnTypeEnum.ColumnID)
                    {
                        _deleteStatement.Where.And(condition);
                    }
                }
            }
        }

        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            // No update, the text should be updated by the FlatTableAdapter
        }
    }

    #endregion internal class: TextTableAdapter

    /// <summary>
    /// Represents the connection and commands used to retrieve and save data.
    /// </summary>
    internal class TrigramNumberTableAdapter : BaseTableAdapter
    {
        internal TrigramNumberTableAdapter(
            BlaiseConnection blaiseConnection,
            Interface.Table table,
            ConnectionBase connectionBase)
            : base(blaiseConnection, table, connectionBase)
        {
        }

        /// <summary>
        /// Unlike the ten-argument Update, this one writes the same rows for every caller: up to
        /// 250 inserts, each binding one number.
        /// </summary>
        internal override void Update(long dmKey, ConnectionBase connectionBase)
        {
            try
            {
                // This is a constant table, always the same
                // So first check if we already have records, then we are done!
                IDbCommand selectCommand = connectionBase.CreateCommand();
                // The count has no filter, so rows already present from any earlier call make the
                // table count as filled.
                selectCommand.CommandText = String.Format("select count(*) from {0}", _table.FullyQualifiedName);
                // Any positive count ends the call; a null result or zero leads to the inserts.
                object singleResult = connectionBase.ExecuteScalar(selectCommand, false);
                if (singleResult != null
                    && Convert.ToInt32(singleResult) > 0)
                {
                    return;
                }

                // No records, insert the trigram numbers from 1 to 250
                var prmValue = new List<object>(1) { -1 };
                // The list is created with a placeholder so that index 0 exists. Each pass
                // overwrites that element and reuses the list, so InsertStatement runs with the
                // single values 1, 2, up to 250.
                for (var tridigit = 1; tridigit <= 250; tridigit++)
                {
                    prmValue[0] = tridigit;
                    connectionBase.ExecuteNonQuery(InsertStatement, prmValue, false);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Replaces the stored rows of one record. It first deletes by the primary key of the
        /// previous version, then inserts one row for each data field that has a value in
        /// dataRecord, carrying the new beginstamp and the item ID from the mapping.
        /// </summary>
        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, Boolean useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            int columnCount = _table.Columns.Count;
            List<object> prmValue = null;
            object value = null;
            bool found = false;
            ItemMapping itemMapping = null;
            List<Column> pkColumns = _table.GetPrimaryKey().ColumnList;
            // Capacity is one less than the key length because the ColumnID key column contributes
            // no value; it is only a sizing hint.
            prmValue = new List<object>(pkColumns.Count - 1);
            // Values are appended in primary key column order. ColumnID is skipped with continue,
            // and any other column type takes its value from the field of dataRecord named by the
            // column, with null sent as DBNull.
            foreach (Column column in pkColumns)
            {
                switch (column.ColumnType)
                {
                    case ColumnTypeEnum.BeginStamp:
                        // The delete matches the stored version by oldBeginstamp, while the
                        // inserts below use beginstamp, so the record's rows move to the new
                        // stamp.
                        prmValue.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.DMKey:
                        prmValue.Add(dmKey);
                        break;
                    case ColumnTypeEnum.FormID:
                        prmValue.Add(formID);
                        break;
                    case ColumnTypeEnum.ColumnID:
                        // No Value required!
                        continue;
                    default:
                        value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                        if (value == null)
                        {
                            prmValue.Add(DBNull.Value);
                        }
                        else
                        {
                            prmValue.Add(value);
                        }
                        break;
                }
            }
            // Runs before any insert, so a field whose value is now null has its old row removed
            // and gets no new one.
            connectionBase.ExecuteNonQuery(DeleteStatement, prmValue, false);
            // Now add the records
            foreach (IDataField dataField in _dataRecord.Fields.GetDataFields())
            {
                // The field list comes from the adapter's own _dataRecord, while the value is read
                // through the passed dataRecord; a field with a null value is skipped entirely.
                value = DataRecordHelper.GetValue(dataField, dataRecord);
                if (value != null)
                {
                    // The item mapping, looked up by the field's full name, supplies the ColumnID
                    // value and the column types that this item fills.
                    itemMapping = _blaiseConnection.DataInterface.ItemMappings[dataField.FullName];
                    prmValue = new List<object>(columnCount);
                    // One value per table column, in column order, so the list ends up with
                    // columnCount entries.
                    foreach (Column column in _table.Columns.Values)
                    {
                        switch (column.ColumnType)
                        {
                            case ColumnTypeEnum.DMKey:
                                prmValue.Add(dmKey);
                                break;
                            case ColumnTypeEnum.BeginStamp:
                                prmValue.Add(beginstamp);
                                break;
                            case ColumnTypeEnum.FormID:
                                prmValue.Add(formID);
                                break;
                            case ColumnTypeEnum.ColumnID:
                                prmValue.Add(itemMapping.ItemID);
                                break;
                            case ColumnTypeEnum.ResponseStatus:
                                // The answer status is read from the passed record's field and
                                // stored as text; an empty or blank status is written as DBNull.
                                string answerStatus = Convert.ToString(((IDataField)dataRecord.GetField(dataField.FullName)).Value.AnswerStatus);
                                if (string.IsNullOrWhiteSpace(answerStatus))
                                {
                                    prmValue.Add(DBNull.Value);
                                }
                                else
                                {
                                    prmValue.Add(answerStatus);
                                }
                                break;
                            default:
                                found = false;
                                // A column not covered by the fixed cases gets the field's value
                                // only when the item's mapping has a column of the same type. The
                                // inner break stops the search at the first match, and an
                                // unmatched column is filled with DBNull.
                                foreach (Column mappingColumn in itemMapping.Columns.Values)
                                {
                                    if (mappingColumn.ColumnType == column.ColumnType)
                                    {
                                        found = true;
                                        // This reads the same field as the outer check, which only
                                        // lets non-null values through, so this branch normally
                                        // writes the value itself.
                                        value = DataRecordHelper.GetValue(dataField, dataRecord);
                                        if (value == null)
                                        {
                                            prmValue.Add(DBNull.Value);
                                        }
                                        else
                                        {
                                            prmValue.Add(value);
                                        }
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    prmValue.Add(DBNull.Value);
                                }
                                break;
                        }
                    }
                    // One insert per field with a value; a record with no valued fields ends up
                    // with its rows deleted and none inserted.
                    connectionBase.ExecuteNonQuery(InsertStatement, prmValue, false);
                }
            }
        }
    }
}
