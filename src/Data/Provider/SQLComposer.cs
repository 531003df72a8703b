using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Util;
using Table = PritaNor.Blaise.Data.Interface.Table;
using FunctionTypeEnum = PritaNor.Blaise.Data.Shared.FunctionTypeEnum;
using Identifier = PritaNor.Blaise.Data.DAL.Identifier;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using IntegerValue = PritaNor.Blaise.Data.SQLParser.IntegerValue;
using StringValue = PritaNor.Blaise.Data.SQLParser.StringValue;
using Join = PritaNor.Blaise.Data.DAL.Join;



namespace PritaNor.Blaise.Data.Provider
{
    internal partial class SQLComposer
    {



        #region CONSTRUCTOR




        /// <summary>
        /// Works on the result of DataInterface.Clone rather than on the connection's own data
        /// interface. It takes the first index of type Primary on that clone's main table as
        /// _primaryKey and stops at the first match. When there is no main table or no primary
        /// index, _primaryKey stays null. BuildFromClause and the non-generic delete path iterate
        /// its columns, so they depend on one being found here.
        /// </summary>
        internal SQLComposer(BlaiseConnection blaiseConnection)
        {
            this._blaiseConnection = blaiseConnection;
            this._dataInterface = PritaNor.Blaise.Data.Interface.DataInterface.Clone(this._blaiseConnection.DataInterface, true);
            PritaNor.Blaise.Data.Interface.Table table = this._dataInterface.MainTable;
            if (table != null)
            {
                foreach (Index index in table.Indexes.Values)
                {
                    if (index.IndexType == Index.IndexTypeEnum.Primary)
                    {
                        this._primaryKey = index;
                        break;
                    }
                }
            }
        }
        #endregion CONSTRUCTOR




        #region ENUM'S




        /// <summary>
        /// Tells ProcessItem which clause a name is being resolved for. Select appends output
        /// columns and schema entries, Where returns an identifier token, and OrderBy and GroupBy
        /// append to those clauses directly. From and Having get no handling in ProcessItem, so a
        /// name resolved for them only registers its table.
        /// </summary>
        internal enum StatementPartEnum
        {
            Select,
            From,
            Where,
            OrderBy,
            GroupBy,
            Having
        }



        /// <summary>
        /// Chooses the audit-trail filter that AddDmKeyAndVersioningConditions adds. Actual keeps
        /// rows whose AuditTrailId column is null, Historical keeps rows where it is not null, and
        /// Both adds no filter at all.
        /// </summary>
        enum VersioningRetrieveModeEnum
        {
            Actual,
            Historical,
            Both
        }
        #endregion ENUM'S




        #region PRIVATE MEMBERS




        /// <summary>
        /// Supplies the command builder, data model, data interface and pooled connections. Every
        /// statement object is created through its CommandBuilder, so database capabilities such as
        /// CASE WHEN support, case sensitivity and row-limit style come from here.
        /// </summary>
        private BlaiseConnection _blaiseConnection;

        /// <summary>
        /// Tables referenced by the statement being built, in the order they were first referenced.
        /// Aliases are derived from the list size at insertion (the first entry is t1, the third
        /// t3), so entries are only appended during a build. BuildSelectStatement and
        /// BuildDeleteStatements clear the list when they start.
        /// </summary>
        private List<SelectedTable> _selectedTables = new List<SelectedTable>();

        /// <summary>
        /// Identifiers of plainly selected columns and of the selected stream column, collected by
        /// ProcessItem in select order. They become the GROUP BY list in a trigram search, where
        /// COUNT(*) is selected. In a normal select they are used once a CASE WHEN block column has
        /// set _addGroupByClause.
        /// </summary>
        private List<Identifier> _groupByPotentials = new List<Identifier>();



        /// <summary>
        /// Reset to Actual at the start of each select and each marker-based delete, before
        /// AddDmKeyAndVersioningConditions reads it.
        /// </summary>
        private VersioningRetrieveModeEnum _versioningRetrieveMode = VersioningRetrieveModeEnum.Actual;



        /// <summary>
        /// All column and table lookups of the select path go through this instance. The delete and
        /// trigram-index builders read the Dml, DataRow and trigram tables from the connection's
        /// own data interface instead.
        /// </summary>
        private DataInterface _dataInterface = null;

        private Index _primaryKey = null;

        /// <summary>
        /// The selected table written into FROM; every other selected table is joined to it.
        /// ProcessColumn makes a FormInfo table the main table whenever it registers one. It makes
        /// a DataRow table the main table only when none is set yet. Otherwise the first registered
        /// table is used as a fallback.
        /// </summary>
        private SelectedTable _mainTable = null;

        private Dictionary<string, Column> _columnInformation = new Dictionary<string, Column>(StringComparer.OrdinalIgnoreCase);



        /// <summary>
        /// -1 means "not read yet". DMKey fills this field on first access and then reuses it for
        /// every later statement built by this composer.
        /// </summary>
        private Int64 _dmKey = -1;

        /// <summary>
        /// While set, the next string literal or placeholder seen by ProcessExpressionItem is
        /// stored in _searchArgument instead of becoming a SQL value, and the flag is then cleared.
        /// ProcessItem sets it on [SEARCHARGUMENT] in a WHERE, and key searches then require the
        /// captured value to be non-blank.
        /// </summary>
        private bool _retrievingSearchArgument = false;
        private String _searchArgument = null;

        /// <summary>
        /// Set by ProcessItem when a Blocks column is selected through CASE WHEN. In a normal
        /// select it makes BuildSelectStatement append every collected group-by candidate to GROUP
        /// BY once the FROM clause is built. Reset at the start of each select.
        /// </summary>
        private bool _addGroupByClause = false;

        private bool _addLeftParBeforeCondition = false;


        private IDataField _currentDataField = null;

        private ConditionBase _whereClauseCondition = null;

        /// <summary>
        /// Set by [KEYNAME] in a WHERE; the next literal or placeholder fills _keyName. The key
        /// name has to be captured before the [KEYVALUE] comparison completes, because
        /// BuildKeyValueCondition reads _keyName at that moment.
        /// </summary>
        private bool _retrievingKeyName = false;

        /// <summary>
        /// Set by [KEYVALUE]. While it is set, ProcessSingleExpression records the comparison
        /// operator in _keyValueOperator. The following literal or placeholder then fills _keyValue
        /// and immediately triggers BuildKeyValueCondition.
        /// </summary>
        private bool _retrievingKeyValue = false;

        private string _keyName = null;

        private string _keyValue = null;

        /// <summary>
        /// Operator taken from the [KEYVALUE] comparison, for example &gt;=. With = the key
        /// condition is a plain equality on every key field; the other operators produce a
        /// lexicographic range over the key fields.
        /// </summary>
        private string _keyValueOperator = null;


        #endregion PRIVATE MEMBERS




        #region INTERNAL MEMBERS



        internal BlaiseConnection BlaiseConnection
        {
            get
            {
                return this._blaiseConnection;
            }
        }



        /// <summary>
        /// Reads the data model key through a DataModelInfoTableAdapter bound to the first
        /// DataModelInfo table, then caches it in _dmKey. Later reads return the cached value
        /// without touching the database.
        /// </summary>
        internal Int64 DMKey
        {
            get
            {
                if (this._dmKey == -1)
                {
                    PooledConnection dbconnection = null;
                    try
                    {
                        // A pooled connection is taken only on the first read. The finally block
                        // disposes it even when the adapter or the key query throws, in which case
                        // _dmKey stays -1 and the next access tries again.
                        dbconnection = this._blaiseConnection.GetPooledConnection();
                        DataModelInfoTableAdapter dataModelInfoTableAdapter = new DataModelInfoTableAdapter(this._blaiseConnection, this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.DataModelInfo), dbconnection.ConnectionBase);
                        this._dmKey = dataModelInfoTableAdapter.GetDataModelKey(dbconnection.ConnectionBase);
                    }
                    finally
                    {
                        if (dbconnection != null)
                        {
                            dbconnection.Dispose();
                        }
                    }
                }
                return this._dmKey;
            }
        }





        #endregion INTERNAL MEMBERS




        #region INTERNAL METHODS




        /// <summary>
        /// Entry point for a select that will run through an IDbCommand. It clears the search
        /// argument left from the previous statement, then delegates to BuildSelectStatement, which
        /// fills the ref flags, guid, schema table and post-query items for the caller. Any failure
        /// during translation is rethrown as an ArgumentException whose text embeds only the
        /// original message, so callers see one exception type for every translation error.
        /// </summary>
        internal SelectStatementBase GetSelectStatement(SelectStatement select, BlaiseCommand blaiseCommand, BlaiseParameterCollection parameters, IDbCommand command, ref bool isSearchKey,ref bool isTrigramSearch, ref bool isBlaiseDataSet, ref Guid guid, SchemaTable schemaTable, ref PostQueryItems postQueryItems, IDataRecord dataRecord, PooledTableAdapters tableAdapters)
        {
            SelectStatementBase selectStatement = null;
            // Cleared so that a key search cannot reuse an argument captured by an earlier
            // statement. Without a fresh [SEARCHARGUMENT], the search stops on a blank argument.
            _searchArgument = null;
            try
            {
                selectStatement = BuildSelectStatement(select, blaiseCommand, parameters, command, ref isSearchKey, ref isTrigramSearch, ref isBlaiseDataSet, ref guid, schemaTable, ref postQueryItems, dataRecord, tableAdapters);
            }
            catch (Exception ex)
            {
                throw new System.ArgumentException(string.Format("Could not translate command to a native SQL statement. The following error occured: {0}", ex.Message));
            }
            return selectStatement;
        }



        /// <summary>
        /// Dispatches on the kind of parsed statement and returns the native statements to run, in
        /// order: a select yields one, a delete several. Unlike GetSelectStatement, the select gets
        /// no IDbCommand, and it gets fresh scratch flags, guid, schema table and post-query items
        /// whose results are discarded. Errors propagate as thrown. Any other statement kind
        /// returns null.
        /// </summary>
        internal List<StatementBase> GetTranslatedStatements(IStatement statement, BlaiseCommand blaiseCommand, BlaiseParameterCollection parameters, IDataRecord dataRecord, PooledTableAdapters tableAdapters)
        {
            List<StatementBase> dataSqlStatements = null;
            StatementBase statementBase = null;
            if (statement is SelectStatement)
            {
                dataSqlStatements = new List<StatementBase>();
                bool isSearchKey = false;
                bool isTrigramSearch = false;
                bool isBlaiseDataSet = false;
                Guid guid = Guid.NewGuid();
                SchemaTable schemaTable = new SchemaTable();
                PostQueryItems postQueryItems = new PostQueryItems();

                statementBase = BuildSelectStatement(statement as SelectStatement, blaiseCommand, parameters, null, ref isSearchKey, ref isTrigramSearch, ref isBlaiseDataSet, ref guid, schemaTable, ref postQueryItems, dataRecord, tableAdapters);
                dataSqlStatements.Add(statementBase);
            }
            else if (statement is DeleteStatement)
            {
                // Starts at -1 because ProcessExpressionItem increments before indexing, so the
                // first placeholder reads parameters[0]. The trigram and update branches use the
                // same numbering.
                int paramIndex = -1;
                dataSqlStatements = BuildDeleteStatements(statement as DeleteStatement, parameters, ref paramIndex, dataRecord);
            }
            else if (statement is CreateTrigramIndexStatement)
            {
                int paramIndex = -1;
                dataSqlStatements = BuildCreateTrigramIndexStatements(statement as CreateTrigramIndexStatement, parameters, ref paramIndex, dataRecord);
            }
            else if (statement is UpdateStatement)
            {
                int paramIndex = -1;
                dataSqlStatements = BuildUpdateStatements(statement as UpdateStatement, parameters, ref paramIndex);
            }
            return dataSqlStatements;
        }



        /// <summary>
        /// Matches the table's fully qualified name case-insensitively. When fieldID is given, the
        /// entry's FieldID must match as well, also case-insensitively. Unlike GetSelectedTable, a
        /// fieldID of "-1" is compared literally here. ProcessColumn uses this to decide whether a
        /// table needs a new alias.
        /// </summary>
        private bool ContainsSelectedTable(string fqName, string fieldID = null)
        {
            bool exists = false;
            foreach (SelectedTable selectedTable in this._selectedTables)
            {
                if (string.Compare(fqName, selectedTable.Table.FullyQualifiedName, true) == 0)
                {
                    if (!string.IsNullOrEmpty(fieldID))
                    {
                        if (string.Compare(fieldID, selectedTable.FieldID, true) == 0)
                        {
                            exists = true;
                            break;
                        }
                    }
                    else
                    {
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }



        /// <summary>
        /// Returns the first registered entry for the table, or null. A null, empty or "-1" fieldID
        /// matches any entry of that table, so per-item block tables return their first alias. Any
        /// other fieldID must equal the entry's FieldID. Example: with t3 registered for FieldID
        /// "12" and t5 for "15", fieldID "15" returns t5 and "-1" returns t3.
        /// </summary>
        private SelectedTable GetSelectedTable(string fqName, string fieldID = null)
        {
            SelectedTable selectedTable = null;
            foreach (SelectedTable selTable in this._selectedTables)
            {
                if (string.Compare(fqName, selTable.Table.FullyQualifiedName, true) == 0)
                {
                    if (string.IsNullOrEmpty(fieldID) || fieldID == "-1")
                    {
                        selectedTable = selTable;
                        break;
                    }
                    else if ((string.Compare(fieldID, selTable.FieldID, true) == 0) && (fieldID != "-1"))
                    {
                        selectedTable = selTable;
                        break;
                    }
                }
            }
            return selectedTable;
        }



        /// <summary>
        /// Registers the table a resolved column lives on and returns its SelectedTable, so callers
        /// can prefix the column with that alias. A table passed in as tab overrides the column's
        /// own table. New entries get their join type here, and a FormInfo or first DataRow table
        /// may become the FROM anchor.
        /// </summary>
        private SelectedTable ProcessColumn(Column col, Table tab, ItemMapping itemMapping)
        {
            SelectedTable selectedTable = null;
            Table column;
            if (tab == null)
            {
                // The variable named column holds a Table: the explicit tab wins, otherwise the
                // column's own table is used.
                column = col.Table;
            }
            else
            {
                column = tab;
            }

            if (col != null)
            {
                System.String fqName = column.FullyQualifiedName;
                // A new entry is added in three cases. The first is any table other than an
                // instance table that is not yet registered. The second is every Blocks column
                // when the database lacks CASE WHEN, even if the table is already registered. The
                // third is an instance table not yet registered for this BlockInstanceID. Instance
                // tables therefore need a non-null itemMapping.
                if (((column.TableType != Table.TableTypeEnum.Blocks_Instances) && (!this.ContainsSelectedTable(fqName, null))) || ((column.TableType == Table.TableTypeEnum.Blocks) && (!this._blaiseConnection.CommandBuilder.SupportsCaseWhenStatement)) || ((column.TableType == Table.TableTypeEnum.Blocks_Instances) && (!this.ContainsSelectedTable(fqName, itemMapping.BlockInstanceID))))
                {
                    selectedTable = new SelectedTable();
                    selectedTable.Table = column;
                    // The alias number is the list size plus one, so the first table is t1 and the
                    // fourth t4. Uniqueness depends on entries only ever being appended.
                    selectedTable.AliasName = String.Format("t{0}", this._selectedTables.Count + 1);
                    // Inner joins drop records that lack a row in the joined table, while left
                    // joins keep them with nulls. Block, instance, field and subfield tables are
                    // left-joined, and the metadata, auxiliary, info, paradata, trigram-number and
                    // XML tables are inner-joined.
                    switch (selectedTable.Table.TableType)
                    {
                        case Table.TableTypeEnum.Metadata:
                        case Table.TableTypeEnum.AuxFields:
                        case Table.TableTypeEnum.DataModelInfo:
                        case Table.TableTypeEnum.ParaData:
                        case Table.TableTypeEnum.TrigramNumber:
                        case Table.TableTypeEnum.Xml:
                            selectedTable.JoinType = JoinTypeEnum.Inner;
                            break;
                        case Table.TableTypeEnum.FormInfo:
                            selectedTable.JoinType = JoinTypeEnum.Inner;
                            // A FormInfo table becomes the main table unconditionally, replacing a
                            // DataRow table that may have been chosen earlier.
                            this._mainTable = selectedTable;
                            break;
                        case Table.TableTypeEnum.Blocks:
                            selectedTable.JoinType = JoinTypeEnum.Left;
                            // Without CASE WHEN, each block item gets its own alias, so its join
                            // must also pin the table's ItemId column to this item's id.
                            // BuildFromClause adds that condition when HasAdditionalJoinCondition
                            // is set and FieldID is not blank.
                            if (!this._blaiseConnection.CommandBuilder.SupportsCaseWhenStatement)
                            {
                                selectedTable.HasAdditionalJoinCondition = true;
                            }
                            if (itemMapping != null)
                            {
                                selectedTable.FieldID = itemMapping.ItemID;
                            }
                            break;
                        case Table.TableTypeEnum.Blocks_Instances:
                            selectedTable.JoinType = JoinTypeEnum.Left;
                            // Only a real item id (not null, empty or "-1") narrows the instance
                            // join, and the pinned value is the BlockInstanceID rather than the
                            // ItemID.
                            if ((itemMapping != null) && (!string.IsNullOrEmpty(itemMapping.ItemID)) && (itemMapping.ItemID != "-1"))
                            {
                                selectedTable.HasAdditionalJoinCondition = true;
                                selectedTable.FieldID = itemMapping.BlockInstanceID;
                            }
                            break;
                        case Table.TableTypeEnum.Fields:
                        case Table.TableTypeEnum.Subfields:
                            selectedTable.JoinType = JoinTypeEnum.Left;
                            break;
                        case Table.TableTypeEnum.DataRow:
                            // The first DataRow table becomes the main table and is inner-joined.
                            // Later DataRow tables, and any registered after a FormInfo table, are
                            // left-joined to it.
                            if (this._mainTable == null)
                            {
                                this._mainTable = selectedTable;
                                selectedTable.JoinType = JoinTypeEnum.Inner;
                            }
                            else
                            {
                                selectedTable.JoinType = JoinTypeEnum.Left;
                            }
                            break;
                        default:
                            break;
                    }
                    this._selectedTables.Add(selectedTable);
                }
                else if ((column.TableType == Table.TableTypeEnum.Blocks) && (this._blaiseConnection.CommandBuilder.SupportsCaseWhenStatement))
                {
                    selectedTable = GetSelectedTable(fqName, null);
                }
                else if (column.TableType == Table.TableTypeEnum.Blocks_Instances)
                {
                    // An instance table already registered for this BlockInstanceID reuses that
                    // entry, so repeated items of the same instance share one join.
                    selectedTable = GetSelectedTable(fqName, itemMapping.BlockInstanceID);
                }
                else
                {
                    selectedTable = GetSelectedTable(fqName, null);
                }
            }
            return selectedTable;
        }



        /// <summary>
        /// Resolves a name to its DataRow column, registers the column's own table and returns an
        /// identifier of the form alias.column, for example t2.Age.
        /// </summary>
        private Identifier GetIdentifier(string name)
        {
            Identifier identifier = null;
            ItemMapping itemMapping = null;
            Column column = null;
            // Only a Column result is used; any other result type leaves column null, and the
            // method then returns null.
            object obj = this._dataInterface.FindBestColumn(name, ColumnTypeEnum.DataRow, ref itemMapping);

            if (obj is Column)
            {
                column = (obj as Column);
            }

            if (column != null)
            {
                SelectedTable selectedTable = this.ProcessColumn(column, null, null);
                identifier = new Identifier(string.Format("{0}.{1}", selectedTable.AliasName, column.Name));
            }
            return identifier;
        }



        /// <summary>
        /// Central resolver for one item name. Bracketed pseudo-names either expand into several
        /// items or switch on WHERE capture modes. Any other name is looked up as a column and its
        /// table registered through ProcessColumn. Depending on statementPart, it is then appended
        /// to the SELECT list with a schema entry, appended to ORDER BY or GROUP BY, or returned as
        /// an identifier token for a WHERE condition. Only the Where part returns a token; every
        /// other path returns null.
        /// </summary>
        private IToken ProcessItem(string name, SelectStatementBase select, StatementPartEnum statementPart, bool searchKey, ref bool isBlaiseDataSet, Guid guid, SchemaTable schemaTable, PostQueryItems postQuerySettings, IDataRecord dataRecord, bool descending, FunctionTypeEnum functionType)
        {
            ItemMapping itemMapping = null;

            bool isPostQueryItem = false;

            // Backticks around names are dropped, so `Person.Age` and Person.Age resolve to the
            // same column.
            if (name.Contains("`"))
            {
                name = name.Replace("`", null);
            }
            switch (statementPart)
            {
                case StatementPartEnum.Select:
                    {
                        // Each expansion calls ProcessItem recursively with the same arguments, so
                        // the expanded columns are appended to the select list in the listed
                        // order. The method then returns without resolving the pseudo-name itself.
                        if (string.Compare(name, "[STREAM_STRUCTURE]", true) == 0)
                        {
                            this.ProcessItem("[FORMID]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            this.ProcessItem("[DATASTREAM]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            return null;
                        }
                        else if (string.Compare(name, "[INDEPTH_STRUCTURE]", true) == 0)
                        {
                            this.ProcessItem("[FORMID]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            this.ProcessItem("[ITEMNAME]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            this.ProcessItem("[STRINGDATA]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            this.ProcessItem("[INTEGERDATA]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            this.ProcessItem("[REALDATA]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            this.ProcessItem("[DATETIMEDATA]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                            return null;
                        }
                        else if (string.Compare(name, "[FLAT_STRUCTURE]", true) == 0)
                        {
                            // Every DataRow-type column of the first DataRow table is selected by
                            // its field name, so the data interface must contain such a table.
                            Table dataRowTable = this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.DataRow);

                            foreach (Column column in dataRowTable.Columns.Values)
                            {
                                ColumnTypeEnum columnType = column.ColumnType;
                                if (columnType == ColumnTypeEnum.DataRow)
                                {
                                    this.ProcessItem(column.FieldName, select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                }
                            }

                            return null;
                        }
                        else if (string.Compare(name, "[BLAISE_DATASET]", true) == 0)
                        {
                            // Flags the result as a BlaiseDataSet for the caller, whichever branch
                            // below supplies the columns.
                            isBlaiseDataSet = true;

                            Table table = this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                            if (table != null)
                            {
                                Index primaryKey = table.GetPrimaryKey();
                                // With an Audit table, the select starts with the statement guid
                                // and then lists the FormInfo primary-key columns. DMKey, FormID
                                // and BeginStamp key columns go through their pseudo-names, and
                                // other key columns go by field name.
                                if ((this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.Audit) != null))
                                {
                                    if (primaryKey != null)
                                    {
                                        // The guid is added as a delimited string literal, so
                                        // every returned row carries the guid passed into this
                                        // statement.
                                        select.Select.Add(new Literal(this._blaiseConnection.CommandBuilder.GetDelimitedString(guid.ToString())));
                                        foreach (Column column in primaryKey.ColumnList)
                                        {
                                            switch (column.ColumnType)
                                            {
                                                case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DMKey:
                                                    this.ProcessItem("[DMKEY]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                    break;
                                                case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID:
                                                    this.ProcessItem("[FORMID]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                    break;
                                                case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.BeginStamp:
                                                    this.ProcessItem("[BEGINSTAMP]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                    break;
                                                default:
                                                    this.ProcessItem(column.FieldName, select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                    break;
                                            }
                                        }
                                        return null;
                                    }
                                }
                                else
                                {
                                    // Without an Audit table, every FormInfo column is selected in
                                    // column order, with pseudo-names for the special column
                                    // types. A column with no field name falls back to its column
                                    // type name in brackets.
                                    foreach (Column column in table.Columns.Values)
                                    {
                                        switch (column.ColumnType)
                                        {
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DMKey:
                                                this.ProcessItem("[DMKEY]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID:
                                                this.ProcessItem("[FORMID]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.BeginStamp:
                                                this.ProcessItem("[BEGINSTAMP]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ValidationStatus:
                                                this.ProcessItem("[VALIDATIONSTATUS]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream:
                                                this.ProcessItem("[DATASTREAM]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            default:
                                                this.ProcessItem(column.FieldName ?? string.Format("[{0}]", column.ColumnType), select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                        }
                                    }
                                    return null;
                                }
                            }
                            else
                            {
                                // Without a FormInfo table, the first DataRow table's columns are
                                // used in the same way. A data interface with neither table cannot
                                // form a BlaiseDataSet.
                                table = this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.DataRow);
                                if (table != null)
                                {
                                    foreach (Column column in table.Columns.Values)
                                    {
                                        switch (column.ColumnType)
                                        {
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DMKey:
                                                this.ProcessItem("[DMKEY]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID:
                                                this.ProcessItem("[FORMID]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.BeginStamp:
                                                this.ProcessItem("[BEGINSTAMP]", select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                            default:
                                                this.ProcessItem(column.FieldName, select, statementPart, searchKey, ref isBlaiseDataSet, guid, schemaTable, postQuerySettings, dataRecord, descending, functionType);
                                                break;
                                        }
                                    }
                                    return null;
                                }
                                else
                                {
                                    throw new BlaiseDataProviderException("Could not create BlaiseDataSet for this data interface");
                                }
                            }
                        }
                        // A bracketed select name not handled above, such as [FORMID], falls
                        // through to the ordinary column lookup below.
                        break;
                    }



                case StatementPartEnum.Where:
                    {
                        // These pseudo-names produce no SQL. They switch on a capture mode so that
                        // the literal or placeholder on the other side of the comparison is stored
                        // rather than compared. They return null so that ProcessSingleExpression
                        // drops the comparison.
                        if (string.Compare(name, "[SEARCHARGUMENT]", true) == 0)
                        {
                            this._retrievingSearchArgument = true;
                            this._searchArgument = null;
                            return null;
                        }
                        else if (string.Compare(name, "[KEYNAME]", true) == 0)
                        {
                            this._retrievingKeyName = true;
                            this._keyName = null;
                            return null;
                        }
                        else if (string.Compare(name, "[KEYVALUE]", true) == 0)
                        {
                            this._retrievingKeyValue = true;
                            // The operator is cleared too; ProcessSingleExpression sets it from
                            // this comparison before the right-hand side is read.
                            this._keyValue = null;
                            this._keyValueOperator = null;
                            return null;
                        }
                        else
                        {
                            if (!name.StartsWith("["))
                            {
                                try 
                                {
                                    // Set the current datafield, in case it is a part of a where condition
                                    this._currentDataField = (dataRecord.GetField(name)) as IDataField;
                                }
                                catch
                                {
                                    // Any failure, including a null dataRecord or an unknown name,
                                    // clears the field instead of aborting the statement, and name
                                    // resolution below still runs.
                                    this._currentDataField = null;
                                }
                            }
                        }
                        break;
                    }
            }

            // Try to find the best column
            Column bestColumn = null;
            // Status looks for the item's status column, codename for its enumeration stream
            // column, and everything else for its data row column (an item kept only in the record
            // stream, for the stream column). Only a missing status column
            // gets its own message; every other miss fails below.
            switch (functionType)
            {
                case PritaNor.Blaise.Data.Shared.FunctionTypeEnum.Status:
                    bestColumn = this._dataInterface.FindBestColumn(name, PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ScalarStatus, ref itemMapping);
                    if (bestColumn == null)
                    {
                        throw new ArgumentException(string.Format("Could not status column for item {0}", name));
                    }
                    break;
                case FunctionTypeEnum.CodeName:
                    bestColumn = this._dataInterface.FindBestColumn(name, PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream, ref itemMapping);
                    break;
                default:
                    // The stream lookup runs only when no DataRow column exists. itemMapping is
                    // passed by ref to both lookups, so either one may set it.
                    bestColumn = this._dataInterface.FindBestColumn(name, PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow, ref itemMapping)
                        ?? this._dataInterface.FindBestColumn(name, PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream, ref itemMapping);
                    break;
            }

            if (bestColumn == null)
            {
                throw new ArgumentException(string.Format("Could not find column for item {0}", name));
            }
            // A DataStream column means the item has no column of its own, so it can only be
            // selected, as a post-query item. WHERE, ORDER BY and GROUP BY reject it, while From
            // and Having fall through.
            if (bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream)
            {
                switch (statementPart)
                {
                    case StatementPartEnum.Where:
                        throw new ArgumentException(string.Format("Invalid filter item.\n\r{0} cannot be used in a record filter and SQL where clause, because it has no dedicated column in the database", name));
                    case StatementPartEnum.OrderBy:
                        throw new ArgumentException(string.Format("Invalid sort item.\r\n{0} cannot be used in an order by clause, because it has no dedicated column in the database", name));
                    case StatementPartEnum.GroupBy:
                        throw new ArgumentException(string.Format("Invalid group by item.\r\n{0} cannot be used in a group by clause, because it has no dedicated column in the database", name));
                }
            }
            // CODENAME requires the record field to be an enumeration. A missing field, a null
            // dataRecord or any failure reading the type gets the same message, because the catch
            // also intercepts the inner throw and raises it anew.
            if (functionType == PritaNor.Blaise.Data.Shared.FunctionTypeEnum.CodeName)
            {
                try
                {
                    DataType dataType = (dataRecord.GetField(name) as IDataField).Value.DataType;
                    if (dataType != DataType.Enumeration)
                    {
                        throw new ArgumentException(string.Format("Cannot use function {0} on item {1}, because {1} is not defined as an enumeration data type.", functionType.ToString(), name));
                    }
                }
                catch
                {
                    throw new ArgumentException(string.Format("Cannot use function {0} on item {1}, because {1} is not defined as an enumeration data type.", functionType.ToString(), name));
                }
            }
            if (bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream)
            {
                // Every stream item except the stream itself is queued as a post-query item,
                // keeping a STATUS or CODENAME function. [DATASTREAM] only marks the raw stream as
                // requested. isPostQueryItem controls whether the placeholder column below is
                // emitted.
                if (string.Compare(name, "[DATASTREAM]", true) != 0)
                {
                    PostQueryItem item = new PostQueryItem();
                    item.Name = name;
                    if (functionType == FunctionTypeEnum.Status)
                    {
                        item.FunctionType = FunctionTypeEnum.Status;
                    }
                    else if (functionType == FunctionTypeEnum.CodeName)
                    {
                        item.FunctionType = FunctionTypeEnum.CodeName;
                    }
                    postQuerySettings.SelectClausePostQueryItems.Add(item);
                    isPostQueryItem = true;
                }
                else
                {
                    postQuerySettings.RecordStreamRequested = true;
                }
            }

            Table columnTable = null;
            // A column with no table of its own is attributed to the DataRow table for the
            // GenericStream layout and otherwise to the first FormInfo table, so it still gets an
            // alias. The FormInfo case indexes [0] and therefore needs at least one FormInfo
            // table.
            if (bestColumn.Table == null)
            {
                if (this._dataInterface.DataPartitionType == DataPartitionTypeEnum.GenericStream)
                {
                    columnTable = this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.DataRow);
                }
                else
                {
                    columnTable = this._dataInterface.GetTablesByType(Table.TableTypeEnum.FormInfo)[0];
                }
            }
            else
            {
                columnTable = bestColumn.Table;
            }
            // The itemMapping from the lookup decides the per-item aliases that ProcessColumn
            // gives block and instance tables.
            SelectedTable selectedTable = this.ProcessColumn(bestColumn, columnTable, itemMapping);
            Identifier identifier = null;
            string text = null;
            ColumnInfo columnInfo = null;
            if (selectedTable != null)
            {
                switch (statementPart)
                {
                    case StatementPartEnum.Select:
                        {
                            // Columns without a table are not prefixed with an alias; they are
                            // emitted as bare keywords or as constant placeholder literals.
                            if (bestColumn.Table == null)
                            {
                                Keyword keyword = null;
                                DbType dbType;
                                switch (bestColumn.ColumnType)
                                {
                                    case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream:
                                        {
                                            // A stream item is selected as a typed default value
                                            // under its own alias, so the result has a column for
                                            // it. Its schema entry records the field name and
                                            // marks status values as ScalarStatus and everything
                                            // else as DataRow.
                                            if (isPostQueryItem)
                                            {
                                                dbType = DataRecordHelper.GetDbType(dataRecord.GetField(name) as IDataField, (functionType == FunctionTypeEnum.CodeName));

                                                switch (functionType)
                                                {
                                                    case FunctionTypeEnum.Status:
                                                        {
                                                            text = this.GetColumnAlias(name, null, schemaTable, functionType);
                                                            select.Select.Add(new Literal(DataRecordHelper.GetDefaultValueString(dbType, this._blaiseConnection.CommandBuilder, functionType, false)), text);
                                                            columnInfo = new ColumnInfo();
                                                            columnInfo.ColumnName = text;
                                                            columnInfo.FieldName = name;
                                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ScalarStatus;
                                                            break;
                                                        }
                                                    case FunctionTypeEnum.CodeName:
                                                        {
                                                            text = this.GetColumnAlias(name, null, schemaTable, functionType);
                                                            select.Select.Add(new Literal(DataRecordHelper.GetDefaultValueString(dbType, this._blaiseConnection.CommandBuilder, functionType, false)), text);
                                                            columnInfo = new ColumnInfo();
                                                            columnInfo.ColumnName = text;
                                                            columnInfo.FieldName = name;
                                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow;
                                                            break;
                                                        }
                                                    default:
                                                        {
                                                            text = this.GetColumnAlias(name, null, schemaTable, functionType);
                                                            select.Select.Add(new Literal(DataRecordHelper.GetDefaultValueString(dbType, this._blaiseConnection.CommandBuilder, functionType, false)), text);
                                                            columnInfo = new ColumnInfo();
                                                            columnInfo.ColumnName = text;
                                                            columnInfo.FieldName = name;
                                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow;
                                                            break;
                                                        }
                                                }
                                                schemaTable.Add(columnInfo);
                                            }
                                            // The stream column itself is selected once per
                                            // statement, however many stream items are requested.
                                            // The RecordStreamAdded guard lives on
                                            // postQuerySettings, so it has to start false for each
                                            // statement.
                                            if (postQuerySettings.RecordStreamAdded)
                                            {
                                                break;
                                            }
                                            // A bare keyword without an alias prefix is used,
                                            // since a column with no table has no alias to qualify
                                            // it.
                                            keyword = new Keyword(string.Format("{0}", bestColumn.Name));
                                            select.Select.Add(keyword);
                                            postQuerySettings.RecordStreamAdded = true;
                                            columnInfo = new ColumnInfo();
                                            columnInfo.ColumnName = bestColumn.Name;
                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream;
                                            schemaTable.Add(columnInfo);
                                            break;
                                        }
                                    // FormID and ValidationStatus columns without a table are
                                    // selected as the literal -1 under the item's alias. This
                                    // keeps a typed column in the schema without reading any
                                    // table.
                                    case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID:
                                        {
                                            dbType = DataRecordHelper.GetDbType(bestColumn.ColumnType);
                                            text = this.GetColumnAlias(name, null, schemaTable, functionType);
                                            select.Select.Add(new Literal("-1"), text);
                                            columnInfo = new ColumnInfo();
                                            columnInfo.ColumnName = text;
                                            columnInfo.FieldName = name;
                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID;
                                            schemaTable.Add(columnInfo);
                                            break;
                                        }
                                    case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ValidationStatus:
                                        {
                                            dbType = DataRecordHelper.GetDbType(bestColumn.ColumnType);
                                            text = this.GetColumnAlias(name, null, schemaTable, functionType);
                                            select.Select.Add(new Literal("-1"), text);
                                            columnInfo = new ColumnInfo();
                                            columnInfo.ColumnName = text;
                                            columnInfo.FieldName = name;
                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ValidationStatus;
                                            schemaTable.Add(columnInfo);
                                            break;
                                        }
                                    // text is still null here, so the schema column name is the
                                    // column's own name. That name is used as the select alias
                                    // only when the command builder accepts an alias on a count.
                                    case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FlatCount:
                                        {
                                            keyword = new Keyword(string.Format("{0}", bestColumn.Name));
                                            columnInfo = new ColumnInfo();
                                            columnInfo.ColumnName = ((text != null) ? text : bestColumn.Name);
                                            columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FlatCount;
                                            schemaTable.Add(columnInfo);
                                            if (this._blaiseConnection.CommandBuilder.AllowsAliasNameForCount)
                                            {
                                                select.Select.Add(keyword, columnInfo.ColumnName);
                                            }
                                            else
                                            {
                                                select.Select.Add(keyword);
                                            }
                                            break;
                                        }
                                    // Any other table-less column is selected as a bare keyword,
                                    // and its schema name is the column's own name.
                                    default:
                                        {
                                            keyword = new Keyword(string.Format("{0}", bestColumn.Name));
                                            columnInfo = new ColumnInfo();
                                            columnInfo.ColumnName = ((text != null) ? text : bestColumn.Name);
                                            schemaTable.Add(columnInfo);
                                            select.Select.Add(keyword);
                                            break;
                                        }
                                        
                                }
                            }
                            else if (bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream)
                            {
                                // Same placeholder as in the table-less case, but here the
                                // CODENAME flag also reaches GetDefaultValueString, and the schema
                                // entry keeps the function type.
                                if (isPostQueryItem)
                                {
                                    DbType dbType = DataRecordHelper.GetDbType(dataRecord.GetField(name) as IDataField, (functionType == FunctionTypeEnum.CodeName));
                                    text = this.GetColumnAlias(name, null, schemaTable, functionType);
                                    select.Select.Add(new Literal(DataRecordHelper.GetDefaultValueString(dbType, this._blaiseConnection.CommandBuilder, functionType, (functionType == FunctionTypeEnum.CodeName))), text);
                                    if (functionType == FunctionTypeEnum.Status)
                                    {
                                        columnInfo = new ColumnInfo();
                                        columnInfo.ColumnName = text;
                                        columnInfo.FunctionType = functionType;
                                        columnInfo.FieldName = name;
                                        columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ScalarStatus;
                                    }
                                    else
                                    {
                                        columnInfo = new ColumnInfo();
                                        columnInfo.ColumnName = text;
                                        columnInfo.FieldName = name;
                                        columnInfo.FunctionType = functionType;
                                        columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow;
                                    }
                                    schemaTable.Add(columnInfo);
                                }
                                // The stream column is selected once as alias.column under an
                                // alias from GetColumnAlias and becomes a group-by candidate. Its
                                // schema entry keeps the plain column name.
                                if (!postQuerySettings.RecordStreamAdded)
                                {
                                    identifier = new Identifier(string.Format("{0}.{1}", selectedTable.AliasName, bestColumn.Name));
                                    select.Select.Add(identifier, GetColumnAlias(bestColumn.Name, bestColumn, schemaTable, functionType));
                                    postQuerySettings.RecordStreamAdded = true;
                                    columnInfo = new ColumnInfo();
                                    columnInfo.ColumnName = bestColumn.Name;
                                    columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataStream;
                                    schemaTable.Add(columnInfo);
                                    this._groupByPotentials.Add(identifier);
                                }
                            }
                            else if (bestColumn.Table.TableType == Table.TableTypeEnum.Blocks && this._blaiseConnection.CommandBuilder.SupportsCaseWhenStatement)
                            {
                                Column itemId = bestColumn.Table.Columns.GetFirstColumnByType(ColumnTypeEnum.ItemId);
                                string tableAliasName = GetSelectedTable(bestColumn.Table.FullyQualifiedName, null).AliasName;
                                if (itemId != null)
                                {
                                    this._addGroupByClause = true;

                                    Identifier whenIdentifier = new Identifier(string.Format("{0}.{1}", tableAliasName, bestColumn.Name));
                                    Identifier thenIdentifier = new Identifier(string.Format("{0}.{1}", tableAliasName, itemId.Name));
                                    text = GetColumnAlias(name, null, schemaTable, functionType);
                                    CaseWhenStatementBase caseStatement = this._blaiseConnection.CommandBuilder.CreateCaseWhen();
                                    WhenClause when = new WhenClause(select);
                                    // The item id is compared as a delimited string literal built
                                    // by the command builder, not as a parameter.
                                    when.When.And(new ConditionEqual(thenIdentifier, new Literal(this._blaiseConnection.CommandBuilder.GetDelimitedString(itemMapping.ItemID))));
                                    when.Then = whenIdentifier;
                                    caseStatement.When.Add(when);
                                    caseStatement.FunctionType = PritaNor.Blaise.Data.DAL.FunctionTypeEnum.None;
                                    select.Select.Add(caseStatement, text);
                                    columnInfo = new ColumnInfo();
                                    columnInfo.ColumnName = text;
                                    columnInfo.FieldName = name;
                                    if (bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ScalarStatus)
                                    {
                                        columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ScalarStatus;
                                    }
                                    else
                                    {
                                        columnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow;
                                    }
                                    schemaTable.Add(columnInfo);
                                }
                                else
                                {
                                    // A Blocks table must have an ItemId-type column for this
                                    // selection; without one the statement cannot be built.
                                    throw new BlaiseDataProviderException("Cannot find FieldName column");
                                }
                            }
                            else
                            {
                                // An ordinary column is selected as alias.column AS alias, for
                                // example t2.Age AS Age, and kept as a group-by candidate.
                                // schemaTable may be null on this path, for example when the
                                // trigram index is built.
                                identifier = new Identifier(string.Format("{0}.{1}", selectedTable.AliasName, bestColumn.Name));
                                text = GetColumnAlias(name, null, schemaTable, functionType);
                                select.Select.Add(identifier, text);
                                this._groupByPotentials.Add(identifier);
                                columnInfo = new ColumnInfo();
                                columnInfo.ColumnName = text;
                                // A field's own column (DataInterfaceFactory creates it as BlaiseFieldColumn, a key
                                // field's as QuestionName) names its field; a key field's is the
                                // row's KeyValue column, as Shared.App's Download and the case browser
                                // (BrowserActivity) read the key from it.
                                if (bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.BlaiseFieldColumn || bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.QuestionName)
                                {
                                    columnInfo.FieldName = name;
                                }
                                columnInfo.ColumnType = bestColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.QuestionName ? PritaNor.Blaise.Data.Shared.ColumnTypeEnum.KeyValue : bestColumn.ColumnType;
                                if (schemaTable != null)
                                {
                                    schemaTable.Add(columnInfo);
                                }
                            }
                            break;
                        }
                    case StatementPartEnum.Where:
                        {
                            // An empty alias yields the bare column name, otherwise alias.column,
                            // which the caller wraps in a condition. The table is already
                            // registered at this point, so BuildFromClause will join it.
                            if (string.IsNullOrEmpty(selectedTable.AliasName))
                            {
                                return new Identifier(bestColumn.Name);
                            }
                            return new Identifier(string.Format("{0}.{1}", selectedTable.AliasName, bestColumn.Name));
                        }
                    case StatementPartEnum.OrderBy:
                        {
                            // The sort key is the alias.column text, with the direction computed
                            // by BuildSelectStatement, which may already have flipped it for a
                            // LAST query.
                            select.OrderBy.Add(string.Format("{0}.{1}", selectedTable.AliasName, bestColumn.Name), descending);
                            break;
                        }
                    case StatementPartEnum.GroupBy:
                        {
                            // GROUP BY uses the same alias.column form as the select list, so
                            // grouped and selected columns match.
                            select.GroupBy.Add(new Identifier(string.Format("{0}.{1}", selectedTable.AliasName, bestColumn.Name)));
                            break;
                        }
                }
            }
            return null;
        }





        /// <summary>
        /// Derives a result-column alias from an item name. A bracketed last part loses its
        /// brackets ([FORMID] gives FORMID). A bracketed second-to-last part is joined to the last
        /// part with an underscore (Person[1].Age gives Person1_Age). Otherwise brackets are
        /// dropped and only the text after the last dot is kept (Household.Age gives Age). A single
        /// plain name stays as it is.
        /// </summary>
        private string GetColumnAlias(string name, Column column, SchemaTable schemaTable, FunctionTypeEnum functionType)
        {
            string alias = name;

            // Build the alias for the column
            string[] parts = name.Split('.');
            int num = parts.Length;
            if (parts[num - 1].Contains("["))
            {
                alias = parts[num - 1].Replace("[", null);
                alias = alias.Replace("]", null);
            }
            else if (num > 1)
            {
                if (parts[num - 2].Contains("["))
                {
                    alias = string.Format("{0}_{1}", parts[num - 2], parts[num - 1]);
                    alias = alias.Replace("[", null);
                    alias = alias.Replace("]", null);
                }
                else
                {
                    alias = alias.Replace("[", null);
                    alias = alias.Replace("]", null);
                    // Strong FQN
                    if (alias.Contains('.'))
                    {
                        int i = alias.LastIndexOf('.');
                        alias = alias.Substring(i + 1, alias.Length - i - 1);
                    }
                }
            }
            // Functions other than None and CodeName append their name, so STATUS(Age) becomes
            // Age_Status. CODENAME keeps the plain alias.
            switch (functionType)
            {
                case FunctionTypeEnum.None:
                    {
                        break;
                    }
                case FunctionTypeEnum.CodeName:
                    {
                        break;
                    }
                default:
                    {
                        alias = string.Format("{0}_{1}", alias, functionType.ToString());
                        break;
                    }
            }

            // Collisions with existing schema column names are resolved by appending _1, _2 and so
            // on. Each attempt starts again from oldAlias, so the candidates are Age_1 and Age_2,
            // not Age_1_2. Without a schemaTable no check is made.
            int count = 0;
            string oldAlias = alias;
            if (schemaTable != null)
            {
                while (schemaTable.IsExistingColumnName(alias))
                {
                    count += 1;
                    alias = string.Format("{0}_{1}", oldAlias, count);
                }
            }
            return alias;
        }




        /// <summary>
        /// Writes FROM for the main table and one join per other selected table, in registration
        /// order. Each join matches every primary-key column present in both tables: key columns
        /// DMKey and FormID give t1.DMKey = t2.DMKey and t1.FormID = t2.FormID. This must run after
        /// every clause has registered its tables, because a table added later would be aliased in
        /// the SQL but never joined.
        /// </summary>
        private void BuildFromClause(SelectStatementBase select)
        {
            // Repeats the fallback to the first registered table, so callers that do not go
            // through BuildSelectStatement, such as the delete path, still get a main table.
            if (this._mainTable == null)
            {
                foreach (SelectedTable table in this._selectedTables)
                {
                    this._mainTable = table;
                    break;
                }
            }
            select.From.Add(this._mainTable.Table.FullyQualifiedName, this._mainTable.AliasName);
            Join join = null;

            foreach (SelectedTable selectedTable in this._selectedTables)
            {
                // Tables are compared by fully qualified name, so entries sharing the main table's
                // name are not joined to it.
                if (selectedTable.Table.FullyQualifiedName != this._mainTable.Table.FullyQualifiedName)
                {
                    int indexIncrease = 0;
                    foreach (Column column in this._primaryKey.ColumnList)
                    {
                        if ((selectedTable.Table.Columns.Contains(column.Name) && this._mainTable.Table.Columns.Contains(column.Name)))
                        {
                            // When either side is the DataModelInfo table, BeginStamp and
                            // AuditTrailId key columns are left out of the join. Every other
                            // shared key column is used.
                            if (!((selectedTable.Table.TableType == Table.TableTypeEnum.DataModelInfo) || (this._mainTable.Table.TableType == Table.TableTypeEnum.DataModelInfo)) || !((column.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.BeginStamp) || (column.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.AuditTrailId)))
                            {
                                // The first usable key column creates the Join with the table's
                                // inner or left type, and each later one adds an equality to that
                                // same Join.
                                if (indexIncrease == 0)
                                {
                                    if (selectedTable.JoinType == JoinTypeEnum.Inner)
                                    {
                                        join = new Join(selectedTable.Table.FullyQualifiedName, selectedTable.AliasName, string.Format("{0}.{1}", this._mainTable.AliasName, column.Name), string.Format("{0}.{1}", selectedTable.AliasName, column.Name), JoinTypes.Inner);
                                    }
                                    else
                                    {
                                        join = new Join(selectedTable.Table.FullyQualifiedName, selectedTable.AliasName, string.Format("{0}.{1}", this._mainTable.AliasName, column.Name), string.Format("{0}.{1}", selectedTable.AliasName, column.Name), JoinTypes.Left);
                                    }
                                    select.From.Add(join);
                                }
                                else if (selectedTable.Table.Columns.Contains(column.Name))
                                {
                                    join.AddCondition(string.Format("{0}.{1}", this._mainTable.AliasName, column.Name), string.Format("{0}.{1}", selectedTable.AliasName, column.Name));
                                }
                                indexIncrease++;
                            }
                        }
                    }
                    // For per-item block and instance joins, this also pins the table's
                    // ItemId-type column to the delimited FieldID, for example the ItemId column
                    // of t4 equal to '12'.
                    if ((selectedTable.HasAdditionalJoinCondition) && (join != null) && (!string.IsNullOrWhiteSpace(selectedTable.FieldID)))
                    {
                        join.AddCondition(string.Format("{0}.{1}", selectedTable.AliasName, selectedTable.Table.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ItemId).Name), new Literal(this._blaiseConnection.CommandBuilder.GetDelimitedString(selectedTable.FieldID)));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one select in a fixed order: reset state, detect a key search from the FROM name,
        /// apply TOP, LAST and OFFSET, resolve the select list, then ORDER BY, then WHERE and GROUP
        /// BY, then the DM-key and versioning filters, and last FROM. The order matters because
        /// each clause registers tables that BuildFromClause joins. Results also flow back through
        /// the ref flags, the schema table and postQueryItems.
        /// </summary>
        private SelectStatementBase BuildSelectStatement(SelectStatement statement, BlaiseCommand blaiseCommand, BlaiseParameterCollection parameters, System.Data.IDbCommand command, ref bool isSearchKey, ref bool isTrigramSearch, ref bool isBlaiseDataSet, ref System.Guid guid, PritaNor.Blaise.Data.Shared.SchemaTable schemaTable, ref PostQueryItems postQueryItems, IDataRecord dataRecord, PooledTableAdapters tableAdapters)
        {
            // The concrete select object comes from the command builder, so its rendering follows
            // the connected database.
            SelectStatementBase selectStatement = this._blaiseConnection.CommandBuilder.CreateSelect();
            SelectStatement parsedStatement = statement;
            selectStatement.Command = command;
            PritaNor.Blaise.Data.SQLParser.Expression expression = null;
            AliasedItem aliasedItem = parsedStatement.SingleQueryExpression.SelectItems;
            AliasedItem fromItem = parsedStatement.SingleQueryExpression.From;
            // Clears state left by the previous statement, so aliases restart at t1 and no earlier
            // table or group-by candidate leaks in.
            this._selectedTables.Clear();
            this._groupByPotentials.Clear();
            this._mainTable = null;
            this._addGroupByClause = false;
            // Each select starts in Actual mode, so AddDmKeyAndVersioningConditions keeps only
            // rows whose AuditTrailId is null.
            this._versioningRetrieveMode = VersioningRetrieveModeEnum.Actual;
            int selectItemCount = 0;
            int paramIndex = -1;
            string text = null;
            bool hasLastExpression = false;
            PooledConnection dbconnection = null;
            IKeyDefinition keyDefinition = null;
            try
            {
                if (fromItem != null)
                {
                    // The unquoted FROM name selects the mode. The data model's own name (compared
                    // case-insensitively) means a normal query, while the name of one of its keys
                    // means a key search over that key. A name matching neither also builds a
                    // normal query.
                    text = PritaNor.Blaise.Data.Common.Util.RemoveQuotes(((DbObject)(object)((PritaNor.Blaise.Data.SQLParser.Table)(object)fromItem.Item).Source).Identifier.ID);
                    IPreparedDatamodel preparedDataModel = this._blaiseConnection.DataModel;
                    if (!StringComparer.OrdinalIgnoreCase.Equals(text, preparedDataModel.Name))
                    {
                        foreach (IKeyDefinition key in preparedDataModel.Keys)
                        {
                            if (StringComparer.OrdinalIgnoreCase.Equals(text, key.Name))
                            {
                                keyDefinition = key;
                                break;
                            }
                        }
                    }
                }

                // TOP n becomes the statement limit. When a BlaiseCommand is present, the
                // requested and the used limit are mirrored onto it for the caller.
                if (parsedStatement.SingleQueryExpression.Top != null)
                {
                    if (blaiseCommand != null)
                    {
                        selectStatement.Limit = (int?)parsedStatement.SingleQueryExpression.Top.Value;
                        blaiseCommand.LimitSpecified = (int?)parsedStatement.SingleQueryExpression.Top.Value;
                        blaiseCommand.LimitUsed = selectStatement.Limit;
                    }
                    else
                    {
                        selectStatement.Limit = (int?)parsedStatement.SingleQueryExpression.Top.Value;
                    }
                }
                // LAST n requires an ORDER BY, because it is served by sorting the other way and
                // taking the first n rows. The way n is applied depends on the row-limit style.
                // TOP-style databases use AddTop, or the limit when an offset is present.
                // LIMIT-style databases always use the limit. ROWNUM-style databases set it only
                // without an offset.
                if (statement.SingleQueryExpression.Last != null)
                {
                    if (statement.OrderBy == null)
                    {
                        throw new ArgumentException("You cannot use a last expression if the order by is not set");
                    }
                    hasLastExpression = true;
                    switch (this._blaiseConnection.CommandBuilder.RowLimitType)
                    {
                        case CommandBuilderBase.RowLimitTypeEnum.Top:
                            if (statement.SingleQueryExpression.Offset != null)
                            {
                                selectStatement.Limit = (int?)statement.SingleQueryExpression.Last.Value;
                            }
                            else
                            {
                                selectStatement.Select.AddTop(statement.SingleQueryExpression.Last.Value);
                            }
                            break;
                        case CommandBuilderBase.RowLimitTypeEnum.Limit:
                            selectStatement.Limit = (int?)statement.SingleQueryExpression.Last.Value;
                            break;
                        case CommandBuilderBase.RowLimitTypeEnum.RowNum:
                            if (statement.SingleQueryExpression.Offset == null)
                            {
                                selectStatement.Limit = (int?)statement.SingleQueryExpression.Last.Value;
                            }
                            break;
                    }
                }
                // OFFSET n is stored on the statement. Databases whose builder includes the offset
                // in the select clause also get a [ROW_NUMBER] schema column at the end.
                if (statement.SingleQueryExpression.Offset != null)
                {
                    selectStatement.Offset = (int?)statement.SingleQueryExpression.Offset.Value;
                }
                // Walks the select items. A wildcard expands to every field of the data record by
                // full name, in record order. Other items are plain names or STATUS(name) and
                // CODENAME(name); any other function name throws NotImplementedException.
                while ((aliasedItem != null) || (selectItemCount == 0))
                {
                    FunctionTypeEnum functionType = FunctionTypeEnum.None;
                    if (aliasedItem.Item is Wildcard)
                    {
                        foreach (IField field in dataRecord.Fields)
                        {
                            this.ProcessItem(field.FullName, selectStatement, StatementPartEnum.Select, keyDefinition != null, ref isBlaiseDataSet, guid, schemaTable, postQueryItems, dataRecord, false, FunctionTypeEnum.None);
                            selectItemCount++;
                        }
                        aliasedItem = aliasedItem.Next;
                    }
                    else
                    {
                        expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)aliasedItem.Item;
                        if (expression.Right is FunctionCall)
                        {
                            FunctionCall functionCall = expression.Right as FunctionCall;
                            string functionName = functionCall.Name.ToLowerInvariant();
                            switch (functionName)
                            {
                                case "status":
                                    functionType = FunctionTypeEnum.Status;
                                    break;
                                case "codename":
                                    functionType = FunctionTypeEnum.CodeName;
                                    break;
                                default:
                                    throw new NotImplementedException(string.Format("{0} function has not been implemented yet", functionName));
                            }
                            // The function's argument replaces the item, so its name is resolved
                            // like a plain item while functionType carries the wrapper.
                            expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)functionCall.ExpressionArguments.Expression;
                        }
                        // The name is the identifier of the expression's right operand and is
                        // passed as written; ProcessItem strips backticks itself.
                        text = ((DbObject)(object)expression.Right).Identifier.ID;
                        this.ProcessItem(text, selectStatement, StatementPartEnum.Select, keyDefinition != null, ref isBlaiseDataSet, guid, schemaTable, postQueryItems, dataRecord, false, functionType);
                        aliasedItem = aliasedItem.Next;
                        selectItemCount++;
                    }
                }
                // Each ORDER BY item is either a key name, which expands to that key's fields in
                // order, or an ordinary item. Under LAST, ascending items are flipped to
                // descending in SQL so the last rows come first. The intended ascending order is
                // collected in postQueryItems.SortOrder, with ReverseSortOrder set. Example: LAST
                // 5 ORDER BY Name sorts by t1.Name DESC and records SortOrder as the schema column
                // name of Name.
                OrderExpression expressionItem = statement.OrderBy;
                while (expressionItem != null)
                {
                    expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)expressionItem.Expression;
                    // Quotes are removed from ORDER BY names, so a quoted key or item name
                    // resolves the same as an unquoted one.
                    text = PritaNor.Blaise.Data.Common.Util.RemoveQuotes(((PritaNor.Blaise.Data.SQLParser.DbObject)(object)expression.Right).Identifier.ID);
                    // The direction is read from each ORDER BY item.
                    bool descending = !expressionItem.Asc;
                    bool hasOrderItemInSelectClause = false;
                    // Only ascending items under LAST are flipped. A descending item keeps its
                    // direction and adds nothing to SortOrder.
                    if (hasLastExpression && !descending)
                    {
                        postQueryItems.ReverseSortOrder = true;
                        hasOrderItemInSelectClause = true;
                    }
                    bool orderItemFound = false;
                    // ORDER BY names are first matched case-insensitively against the data model's
                    // keys; only when none matches is the name treated as an item.
                    foreach (IKeyDefinition key in this._blaiseConnection.DataModel.Keys)
                    {
                        if (!StringComparer.OrdinalIgnoreCase.Equals(text, key.Name))
                        {
                            continue;
                        }
                        orderItemFound = true;
                        // A trigram key is recognized as a key but contributes no sort columns.
                        if (key.Kind == KeyKind.Trigram)
                        {
                            break;
                        }

                        bool orderDescending = descending;
                        if (hasOrderItemInSelectClause)
                        {
                            orderDescending = !orderDescending;
                        }
                        foreach (INameExpression item in key.Fields)
                        {
                            this.ProcessItem(item.ToString(), selectStatement, StatementPartEnum.OrderBy, keyDefinition != null, ref isBlaiseDataSet, guid, schemaTable, postQueryItems, dataRecord, orderDescending, FunctionTypeEnum.None);
                            if (!hasOrderItemInSelectClause)
                            {
                                continue;
                            }
                            // A key field that is not in the select list has no DataRow schema
                            // column and is left out of SortOrder.
                            ColumnInfo info = schemaTable.GetColumnInfoForField(item.ToString(), PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow);
                            if (info != null)
                            {
                                if ((postQueryItems.SortOrder != null) && (postQueryItems.SortOrder.Length != 0))
                                {
                                    postQueryItems.SortOrder += ", ";
                                }
                                postQueryItems.SortOrder += info.ColumnName;
                                if (descending)
                                {
                                    postQueryItems.SortOrder += " DESC";
                                }
                            }
                        }
                    }
                    if (!orderItemFound)
                    {
                        bool orderDescending = descending;
                        if (hasOrderItemInSelectClause)
                        {
                            orderDescending = !orderDescending;
                        }
                        this.ProcessItem(text, selectStatement, StatementPartEnum.OrderBy, keyDefinition != null, ref isBlaiseDataSet, guid, schemaTable, postQueryItems, dataRecord, orderDescending, FunctionTypeEnum.None);
                        if (hasOrderItemInSelectClause)
                        {
                            if ((postQueryItems.SortOrder != null) && (postQueryItems.SortOrder.Length > 0))
                            {
                                postQueryItems.SortOrder += ", ";
                            }
                            // [FORMID] is looked up in the schema by column type, and an ordinary
                            // name by field. In the latter case the item has to be selected so
                            // that its schema column exists.
                            if (text.StartsWith("["))
                            {
                                string upperInvariant = text.ToUpperInvariant();
                                if (upperInvariant == "[FORMID]")
                                {
                                    postQueryItems.SortOrder += schemaTable.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID).ColumnName;
                                }
                            }
                            else
                            {
                                postQueryItems.SortOrder += schemaTable.GetColumnInfoForField(text, PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DataRow).ColumnName;
                            }
                            if (descending)
                            {
                                postQueryItems.SortOrder += " DESC";
                            }
                        }
                    }
                    if (expressionItem.HasNext)
                    {
                        expressionItem = expressionItem.Next;
                    }
                    else
                    {
                        expressionItem = null;
                    }
                }

                // In case no "data" table has been selected, get the first available table from there
                if (this._mainTable == null)
                {
                    foreach (SelectedTable selTable in this._selectedTables)
                    {
                        this._mainTable = selTable;
                        break;
                    }
                }

                if (keyDefinition != null)
                {
                    // The where clause & group by clause must be processed before constructiong the FROM clause - to be sure that alle needed tables in the join-path
                    // are in the list of selected tables when generating the FROM clause
                    isSearchKey = true;
                    SelectedTable selectedTable;

                    switch (keyDefinition.Kind)
                    {
                        // Trigram search needs the key's trigram table and the trigram number
                        // table. The search argument from the WHERE is cut into trigrams. Rows
                        // matching any trigram are counted per group of selected columns, and the
                        // groups are filtered and ordered by that count.
                        case KeyKind.Trigram:
                            isTrigramSearch = true;
                            Table trigramNosTable = this._dataInterface.GetTableByBlaiseObject(keyDefinition.Name, Table.BlaiseObjectTypeEnum.Trigram);
                            if (trigramNosTable == null)
                            {
                                throw new BlaiseDataProviderException("Cannot search on trigram, because the trigram table is missing in the data interface");
                            }
                            if (this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.TrigramNumber) == null)
                            {
                                throw new BlaiseDataProviderException("Cannot search on trigram, because the trigram number table is missing in the data interface");
                            }

                            this.ProcessWhereClause(statement, selectStatement, parameters, ref paramIndex, true, ref isBlaiseDataSet, guid, null, dataRecord);
                            // The WHERE must supply [SEARCHARGUMENT]; a missing or blank argument
                            // stops the search here.
                            if (string.IsNullOrWhiteSpace(this._searchArgument))
                            {
                                throw new BlaiseDataProviderException("Search argument for key search has not been provided");
                            }
                            // This is the threshold for HAVING count(*) > equal. Arguments under 3
                            // characters need one matching trigram, and longer ones need at least
                            // two. For example "ab" gives 0 and "abc" gives 1.
                            int? equal = this._searchArgument.Length < 3 ? (int?)0 : (int?)1;
                            this.ProcessGroupByClause(statement, selectStatement, parameters, ref paramIndex, true, ref isBlaiseDataSet, guid, null, dataRecord);

                            // Add aggregate function
                            if (schemaTable.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FlatCount) == null)
                            {
                                selectStatement.Select.Add(new Keyword("COUNT(*)"));
                                ColumnInfo aggregateColumnInfo = new ColumnInfo();
                                aggregateColumnInfo.ColumnName = "COUNT(*)";
                                aggregateColumnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FlatCount;
                                schemaTable.Add(aggregateColumnInfo);
                            }

                            // Add join path to FROM clause
                            string fqName = trigramNosTable.FullyQualifiedName;
                            selectedTable = null;
                            if (!this.ContainsSelectedTable(fqName, null))
                            {
                                selectedTable = new SelectedTable();
                                selectedTable.Table = trigramNosTable;
                                selectedTable.AliasName = String.Format("t{0}", this._selectedTables.Count + 1);
                                selectedTable.JoinType = JoinTypeEnum.Inner;
                                this._selectedTables.Add(selectedTable);
                            }
                            else
                            {
                                selectedTable = GetSelectedTable(fqName, null);
                            }

                            // The DM-key and versioning filters and the FROM clause are built
                            // after the trigram table is registered, so it gets joined. The
                            // trigram conditions below add no new tables.
                            this.AddDmKeyAndVersioningConditions(selectStatement);
                            this.BuildFromClause(selectStatement);

                            // Add an OR condition for each trigram of the padded search argument
                            Column trigramColumn = trigramNosTable.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.TrigramValue);
                            // The argument is upper-cased and padded with one space on each side,
                            // and every 3-character window becomes an equality on the trigram
                            // value column. Example: "abc" pads to " ABC " (length 5), giving "
                            // AB", "ABC" and "BC ". The first window is ANDed onto the existing
                            // filters and the rest are ORed onto it. The boolean flags on the
                            // first and last calls are true only when there are at least two
                            // windows, marking where that OR group begins and ends.
                            string paddedString = string.Format(" {0} ", _searchArgument.ToUpperInvariant());

                            for (int i = 0; i < paddedString.Length - 2; i++)
                            {
                                string triGram = paddedString.Substring(i, 3);
                                if (i == 0)
                                {
                                    selectStatement.Where.And(new ConditionEqual(string.Format("{0}.{1}", selectedTable.AliasName, trigramColumn.Name), new Constant(triGram)), (paddedString.Length > 3), false);
                                }
                                else if (i < paddedString.Length - 3)
                                {
                                    selectStatement.Where.Or(new ConditionEqual(string.Format("{0}.{1}", selectedTable.AliasName, trigramColumn.Name), new Constant(triGram)), false, false);
                                }
                                else
                                {
                                    selectStatement.Where.Or(new ConditionEqual(string.Format("{0}.{1}", selectedTable.AliasName, trigramColumn.Name), new Constant(triGram)), false, (paddedString.Length > 3));
                                }
                            }

                            // Add the group by identifiers
                            foreach (Identifier identifier in this._groupByPotentials)
                            {
                                selectStatement.GroupBy.Add(identifier);
                            }

                            // Add having clause
                            if (this._groupByPotentials.Count > 0)
                            {
                                // HAVING count(*) > equal keeps the groups that match enough
                                // trigrams, and the descending count sort puts the best matches
                                // first. Both are skipped when nothing was selected to group by.
                                selectStatement.Having.And(new ConditionGreater(new Keyword("count(*)"), new Constant(equal)));
                                selectStatement.OrderBy.Add(new Keyword("count(*)"), true);
                            }
                            break;
                        // Ordinary key search: the search argument is split on ';' or ',' and each
                        // part becomes a lower bound on the matching key field, in key order.
                        // Example: key (Name, Age) with "smith;30" gives Name >= 'smith' AND Age
                        // >= 30, ordered by Name, Age. Parts beyond the key's field count are
                        // ignored, and fewer parts constrain only the leading fields.
                        default:
                            this.ProcessWhereClause(statement, selectStatement, parameters, ref paramIndex, true, ref isBlaiseDataSet, guid, null, dataRecord);
                            if (string.IsNullOrWhiteSpace(this._searchArgument))
                            {
                                throw new BlaiseDataProviderException("Search argument for key search has not been provided");
                            }
                            this.ProcessGroupByClause(statement, selectStatement, parameters, ref paramIndex, true, ref isBlaiseDataSet, guid, null, dataRecord);
                            string[] keys = this._searchArgument.Split(new char[] { ';', ',' });
                            for (int i = 0; i < keys.Length && i < keyDefinition.Fields.Count; i++)
                            {
                                // Each part is written into the record field with SetValue, and
                                // the value read back with GetValue is the constant that gets
                                // compared.
                                if (dataRecord.GetField((keyDefinition.Fields[i] as IAtomicNameExpression).Name) is IDataField field)
                                {
                                    IToken identifier = this.ProcessItem(field.Name, selectStatement, StatementPartEnum.Where, keyDefinition != null, ref isBlaiseDataSet, guid, schemaTable, postQueryItems, dataRecord, false, FunctionTypeEnum.None);
                                    DataRecordHelper.SetValue(field, keys[i]);
                                    object obj = DataRecordHelper.GetValue(field, dataRecord);
                                    CommandBuilderBase commandBuilder = this._blaiseConnection.CommandBuilder;
                                    // On case-sensitive databases, a text field is compared with
                                    // the upper-cased column, built from the builder's UpperString
                                    // format, against the upper-cased value. This makes the bound
                                    // case-insensitive.
                                    if (field.Value.DataType == DataType.Text && commandBuilder.IsCaseSensitive)
                                    {
                                        Literal upperString = new Literal(string.Format(commandBuilder.UpperString, identifier));
                                        selectStatement.Where.And(new ConditionGreateOrEqual(upperString, new Constant((obj as string).ToUpperInvariant())));
                                    }
                                    else
                                    {
                                        selectStatement.Where.And(new ConditionGreateOrEqual(identifier, new Constant(obj)));
                                    }
                                    // Each key field is also an ascending sort column in key
                                    // order, so the results start at the lower bound.
                                    selectStatement.OrderBy.Add(identifier, false);
                                }
                            }
                            // The filters and FROM come after the per-field conditions, so the key
                            // fields' tables are already registered and get joined.
                            this.AddDmKeyAndVersioningConditions(selectStatement);
                            this.BuildFromClause(selectStatement);
                            break;
                    }
                }
                else
                {
                    // Normal query: WHERE and GROUP BY register their tables first, then the
                    // filters and FROM are built. GROUP BY is extended with the collected select
                    // columns only when a CASE WHEN block column asked for it.
                    this.ProcessWhereClause(statement, selectStatement, parameters, ref paramIndex, false, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                    this.ProcessGroupByClause(statement, selectStatement, parameters, ref paramIndex, true, ref isBlaiseDataSet, guid, null, dataRecord);
                    this.AddDmKeyAndVersioningConditions(selectStatement);
                    this.BuildFromClause(selectStatement);
                    if (this._addGroupByClause)
                    {
                        foreach (Identifier identifier in this._groupByPotentials)
                        {
                            selectStatement.GroupBy.Add(identifier);
                        }
                    }
                }
                // Databases whose builder returns the offset row number as a select column get a
                // trailing [ROW_NUMBER] schema entry, keyed by the current column count, so the
                // schema matches the returned columns.
                if ((selectStatement.Offset != null) && (this._blaiseConnection.CommandBuilder.IncludesOffsetInSelectClause))
                {
                    ColumnInfo rowColumnInfo = new PritaNor.Blaise.Data.Shared.ColumnInfo();
                    rowColumnInfo.ColumnName = "[ROW_NUMBER]";
                    rowColumnInfo.ColumnType = PritaNor.Blaise.Data.Shared.ColumnTypeEnum.RowNumber;
                    schemaTable.Columns.Add(schemaTable.Columns.Count, rowColumnInfo);
                }
            }
            finally
            {
                if (dbconnection != null)
                {
                    dbconnection.Dispose();
                }
            }
            return selectStatement;
        }
        /// <summary>
        /// Restricts the query to this data model and the chosen version. It registers the first
        /// FormInfo table (inner-joined) if it is not already selected, then adds a filter on its
        /// DMKey column and, in Actual mode, AuditTrailId IS NULL. Without a FormInfo table or a
        /// DMKey column nothing is added. It must run before BuildFromClause so the FormInfo table
        /// gets joined.
        /// </summary>
        private void AddDmKeyAndVersioningConditions(SelectStatementBase selectStatement)
        {
            Table table = this._dataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
            SelectedTable selectedTable = null;
            if (table != null)
            {
                string fqName = table.FullyQualifiedName;
                if (!ContainsSelectedTable(fqName, null))
                {
                    selectedTable = new SelectedTable();
                    selectedTable.Table = table;
                    selectedTable.AliasName = String.Format("t{0}", this._selectedTables.Count + 1);
                    selectedTable.JoinType = JoinTypeEnum.Inner;
                    this._selectedTables.Add(selectedTable);
                }
                else
                {
                    selectedTable = GetSelectedTable(fqName, null);
                }
            }
            if (selectedTable != null)
            {
                Column column = selectedTable.Table.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.DMKey);
                if (column != null)
                {
                    // DMKey is inlined as a literal, so the first statement built by a composer
                    // queries the data model key before its SQL is complete.
                    selectStatement.Where.And(new ConditionEqual(string.Format("{0}.{1}", selectedTable.AliasName, column.Name), new Literal(System.Convert.ToString(this.DMKey))));
                    switch (this._versioningRetrieveMode)
                    {
                        case VersioningRetrieveModeEnum.Actual:
                            column = selectedTable.Table.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.AuditTrailId);
                            if (column != null)
                            {
                                selectStatement.Where.And(new ConditionIsNull(string.Format("{0}.{1}", selectedTable.AliasName, column.Name)));
                            }
                            break;
                        case VersioningRetrieveModeEnum.Historical:
                            column = this._mainTable.Table.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.AuditTrailId);
                            if (column != null)
                            {
                                selectStatement.Where.And(new ConditionIsNotNull(string.Format("{0}.{1}", selectedTable.AliasName, column.Name)));
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Unwraps a pattern operand and resolves its inner expression like any other operand.
        /// Anything other than an expression yields no token.
        /// </summary>
        private IToken ProcessPatternExpression(PatternExpression exp, SelectStatementBase select, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            if (exp.Expression is PritaNor.Blaise.Data.SQLParser.Expression)
            {
                return ProcessExpressionItem(exp.Expression as PritaNor.Blaise.Data.SQLParser.Expression, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
            }
            return null;
        }



        /// <summary>
        /// Builds the condition for [KEYNAME] = name AND [KEYVALUE] op value. It finds the record
        /// key with that name (case-insensitively), assigns the value string to it, resolves each
        /// key field to an identifier and reads the field's value. With = the result is one AND of
        /// equalities. Any other operator gives a lexicographic range; for fields A, B, C and &gt;,
        /// that is (A = a AND B = b AND C &gt; c) OR (A = a AND B &gt; b) OR (A &gt; a). The method
        /// returns null if either string is empty or no key matches.
        /// </summary>
        private ConditionBase BuildKeyValueCondition(string keyName, string keyValue, IDataRecord dataRecord, SelectStatementBase select, PostQueryItems postQueryItems, ref bool isBlaiseDataSet, StatementPartEnum statementPart, Guid guid)
        {
            ConditionBase condition = null;
            if ((string.IsNullOrEmpty(keyName) == false) && (string.IsNullOrEmpty(keyValue) == false))
            {
                foreach (IKey key in dataRecord.Keys)
                {
                    if (string.Compare(key.Name, keyName, true) == 0)
                    {
                        // KeyValue is assigned first because the field values are read from the
                        // key's fields only after this assignment.
                        key.KeyValue = keyValue;
                        int keySize = key.Fields.Count;
                        List<ConditionBase> keyconditions = new List<ConditionBase>();
                        List<IDataField> keyItems = new List<IDataField>(key.Fields);
                        List<IToken> tokens = new List<IToken>();
                        List<object> values = new List<object>();
                        ConditionBase cond = null;
                        object val = null;
                        // Tokens and values are collected by field position, so tokens[i] and
                        // values[i] belong to the same key field.
                        for (var i = 0; i < keySize; i++)
                        {
                            IToken token = ProcessItem((keyItems[i] as IField).FullName, select, statementPart, false, ref isBlaiseDataSet, guid, null, postQueryItems, dataRecord, false, FunctionTypeEnum.None);
                            tokens.Add(token);
                            val = DataRecordHelper.GetValue(keyItems[i], false, true);
                            values.Add(val);
                        }
                        int valIndex = -1;
                        foreach (IDataField keyItem in keyItems)
                        {
                            valIndex += 1;
                            // With =, a single AND chain over all key fields is enough: A = a AND
                            // B = b AND C = c.
                            if (this._keyValueOperator == "=")
                            {
                                if (cond == null)
                                {
                                    cond = new ConditionEqual(tokens[valIndex], new Constant(values[valIndex]));
                                    keyconditions.Add(cond);
                                }
                                else
                                {
                                    cond.And(new ConditionEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                }
                            }
                            else
                            {
                                // keyItemIndex selects an OR branch: branch k covers the first
                                // keySize - k fields, with equality on all of them but the last,
                                // which gets the operator. The outer loop visits fields in order,
                                // so field 0 creates each branch and later fields extend it. With
                                // 3 fields, branch 0 covers A, B and C, branch 1 covers A and B,
                                // and branch 2 covers A alone.
                                int keyItemIndex = -1;
                                foreach (IDataField field in key.Fields)
                                {
                                    keyItemIndex += 1;
                                    if (valIndex < (keySize - keyItemIndex))
                                    {
                                        if (keyItemIndex > (keyconditions.Count - 1))
                                        {
                                            if (valIndex == (keySize - keyItemIndex - 1))
                                            {
                                                switch (this._keyValueOperator)
                                                {
                                                    case ">":
                                                        cond = new ConditionGreater(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case ">=":
                                                        cond = new ConditionGreateOrEqual(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case "<":
                                                        cond = new ConditionSmaller(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case "<=":
                                                        cond = new ConditionSmallerOrEqual(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case "=":
                                                        cond = new ConditionEqual(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                cond = new ConditionEqual(tokens[valIndex], new Constant(values[valIndex]));
                                            }
                                            keyconditions.Add(cond);
                                        }
                                        else
                                        {
                                            // Existing branches are extended in place, so fields
                                            // are appended in key order to every branch long
                                            // enough to include them.
                                            cond = keyconditions[keyItemIndex];
                                            if (valIndex == (keySize - keyItemIndex - 1))
                                            {
                                                switch (this._keyValueOperator)
                                                {
                                                    case ">":
                                                        cond.And(new ConditionGreater(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case ">=":
                                                        cond.And(new ConditionGreateOrEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case "<":
                                                        cond.And(new ConditionSmaller(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case "<=":
                                                        cond.And(new ConditionSmallerOrEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case "=":
                                                        cond.And(new ConditionEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                cond.And(new ConditionEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The branches are ORed onto the first one, each with both bracket flags
                        // set, so every branch stays grouped as a unit.
                        for (int i = 0; i < keyconditions.Count; i++)
                        {
                            if (i == 0)
                            {
                                condition = keyconditions[i];
                            }
                            else
                            {
                                condition.Or(keyconditions[i], true, true);
                            }
                        }
                    }
                }
            }
            return condition;
        }



        /// <summary>
        /// Turns one operand into a token. A name becomes a column identifier through ProcessItem.
        /// Strings, integers and doubles become literals. A placeholder takes the next parameter as
        /// a Constant, and a pattern is unwrapped. While a search argument, key name or key value
        /// is being captured, a string or placeholder is stored instead and yields no token, except
        /// that a completed key value returns the finished key condition.
        /// </summary>
        private IToken ProcessExpressionItem(PritaNor.Blaise.Data.SQLParser.Expression exp, SelectStatementBase select, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            if (exp.Right is DbObject)
            {
                string name = (exp.Right as DbObject).Identifier.ID;
                return (ProcessItem(name, select, statementPart, searchKey, ref isBlaiseDataSet, guid, null, postQueryItems, dataRecord, false, FunctionTypeEnum.None));
            }
            else if (exp.Right is StringValue)
            {
                // Capture modes take precedence over producing a literal, and each mode clears
                // itself after taking one value.
                if (this._retrievingSearchArgument)
                {
                    this._searchArgument = Convert.ToString((exp.Right as StringValue));
                    this._retrievingSearchArgument = false;
                }
                else if (this._retrievingKeyName)
                {
                    this._keyName = Convert.ToString((exp.Right as StringValue).Value);
                    this._retrievingKeyName = false;
                }
                else if (this._retrievingKeyValue)
                {
                    // Completing the key value builds the key condition at once from the key name
                    // captured earlier and the operator recorded by ProcessSingleExpression.
                    this._keyValue = Convert.ToString((exp.Right as StringValue).Value);
                    this._retrievingKeyValue = false;
                    ConditionBase kcondition = BuildKeyValueCondition(this._keyName, this._keyValue, dataRecord, select, postQueryItems, ref isBlaiseDataSet, statementPart, guid);
                    return (kcondition);
                }
                else
                {
                    // Strings that are not being captured are inlined in the parser's quoted form.
                    return (new Literal((exp.Right as StringValue).QuotedValue));
                }
            }
            else if (exp.Right is IntegerValue)
            {
                if (exp.Operator != null)
                {
                    // A leading sign stays with the number, so -5 becomes the literal -5.
                    return (new Literal(string.Format("{0}{1}", exp.Operator.Value, Convert.ToString((exp.Right as IntegerValue).Value))));
                }
                else
                {
                    return (new Literal(Convert.ToString((exp.Right as IntegerValue).Value)));
                }
            }
            else if (exp.Right is DoubleValue)
            {
                if (exp.Operator != null)
                {
                    return (new Literal(string.Format("{0}{1}", exp.Operator.Value, Convert.ToString((exp.Right as DoubleValue).Value))));
                }
                else
                {
                    return (new Literal(Convert.ToString((exp.Right as DoubleValue).Value)));
                }
            }
            else if (exp.Right is Placeholder)
            {
                // Placeholders are numbered in order of appearance across the whole statement
                // through the shared paramIndex. Because it is incremented first, the first
                // placeholder reads parameters[0] and the second parameters[1].
                paramIndex++;
                if (this._retrievingSearchArgument)
                {
                    this._searchArgument = Convert.ToString(parameters[paramIndex].Value);
                    this._retrievingSearchArgument = false;
                }
                else if (this._retrievingKeyName)
                {
                    this._keyName = Convert.ToString(parameters[paramIndex].Value);
                    this._retrievingKeyName = false;
                }
                else if (this._retrievingKeyValue)
                {
                    this._keyValue = Convert.ToString(parameters[paramIndex].Value);
                    this._retrievingKeyValue = false;
                    ConditionBase kcondition = BuildKeyValueCondition(this._keyName, this._keyValue, dataRecord, select, postQueryItems, ref isBlaiseDataSet, statementPart, guid);
                    return (kcondition);
                }
                else
                {
                    // Parameter values go in as a Constant, whereas literals written in the SQL
                    // text are inlined as a Literal.
                    return (new Constant(parameters[paramIndex].Value));
                }
            }
            else if (exp.Right is PatternExpression)
            {
                return ProcessPatternExpression(exp.Right as PatternExpression, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
            }
            return null;
        }



        /// <summary>
        /// Builds one comparison from the left operand, the operator and the right operand. This
        /// overload is reached from ProcessGroupByClause, where it only resolves the item into the
        /// GROUP BY list. WHERE comparisons go through the ConditionClause overload below.
        /// </summary>
        private ConditionBase ProcessSingleExpression(PritaNor.Blaise.Data.SQLParser.Expression exp, SelectStatementBase select, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, PritaNor.Blaise.Data.SQLParser.ExpressionOperator conditionOperator, IDataRecord dataRecord)
        {
            IToken left = null;
            IToken right = null;

            switch (statementPart)
            {


                case StatementPartEnum.Where:
                    {
                        if (exp.Left is PritaNor.Blaise.Data.SQLParser.PatternExpression)
                        {
                            left = ProcessPatternExpression(exp.Left as PritaNor.Blaise.Data.SQLParser.PatternExpression, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        else
                        {
                            left = ProcessExpressionItem(exp.Left as PritaNor.Blaise.Data.SQLParser.Expression, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        // The operator is recorded between reading the two sides, because the key
                        // condition is built while the right side is read.
                        if (this._retrievingKeyValue)
                        {
                            this._keyValueOperator = exp.Operator.Value;
                        }
                        if (exp.Right is PritaNor.Blaise.Data.SQLParser.PatternExpression)
                        {
                            right = ProcessPatternExpression(exp.Right as PritaNor.Blaise.Data.SQLParser.PatternExpression, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        else
                        {
                            right = ProcessExpressionItem(exp.Right as PritaNor.Blaise.Data.SQLParser.Expression, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        // Both sides null means a capture comparison such as [SEARCHARGUMENT] = ?
                        // or [KEYNAME] = 'k', which adds no SQL. A null left side with a condition
                        // on the right is a completed [KEYVALUE] comparison, which is passed up as
                        // it is.
                        if ((left == null) && (right == null))
                        {
                            return null;
                        }
                        if ((left == null) && (right is ConditionBase))
                        {
                            return (right as ConditionBase);
                        }
                        // The operator text is matched exactly, so only upper-case LIKE gets
                        // ConditionLike. Any unlisted operator, lower-case like included, goes to
                        // ConditionCompare with its raw text.
                        switch (exp.Operator.Value)
                        {


                            case "=":
                                return new ConditionEqual(left, right);


                            case "<>":
                                return new ConditionNotEqual(left, right);


                            case ">=":
                                return new ConditionGreateOrEqual(left, right);


                            case ">":
                                return new ConditionGreater(left, right);


                            case "<=":
                                return new ConditionSmallerOrEqual(left, right);


                            case "<":
                                return new ConditionSmaller(left, right);
                            case "LIKE":
                                return new ConditionLike(left, right);
                            default:
                                return new ConditionCompare(left, exp.Operator.Value, right);
                        }
                    }


                case StatementPartEnum.GroupBy:
                    {
                        // For GROUP BY, ProcessItem appends the resolved column to select.GroupBy
                        // itself, so nothing is returned.
                        ProcessExpressionItem(exp, select, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        break;
                    }
            }

            return null;
        }



        /// <summary>
        /// Resolves each GROUP BY item of a parsed select, in order, into select.GroupBy. Other
        /// statement kinds have no GROUP BY. It runs before BuildFromClause so the tables of
        /// grouped columns are registered.
        /// </summary>
        private void ProcessGroupByClause(IStatement astStatement, SelectStatementBase select, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            PritaNor.Blaise.Data.SQLParser.Expression expression = null;
            if ((astStatement is SelectStatement) && ((astStatement as SelectStatement).SingleQueryExpression.GroupBy != null))
            {
                for (ExpressionItem currentItem = (astStatement as SelectStatement).SingleQueryExpression.GroupBy.Expression; currentItem != null; currentItem = currentItem.Next)
                {
                    expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)currentItem.Expression;
                    if (expression.IsComposed)
                    {
                        ProcessComposedExpression(expression, select.Where, StatementPartEnum.GroupBy, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, expression.Operator, dataRecord, null);
                    }
                    else
                    {
                        ProcessSingleExpression(expression, select, StatementPartEnum.GroupBy, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, null, dataRecord);
                    }
                }
            }
        }



        /// <summary>
        /// Passes the WHERE of a select or delete to ProcessComposedExpression, which appends
        /// conditions to select.Where; with no WHERE nothing is added. The items resolved on the
        /// way register their tables, which is why this runs before BuildFromClause.
        /// </summary>
        private void ProcessWhereClause(IStatement astStatement, SelectStatementBase select, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            PritaNor.Blaise.Data.SQLParser.Expression expression = null;
            this._addLeftParBeforeCondition = false;
            if (astStatement is SelectStatement)
            {
                expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)(astStatement as SelectStatement).SingleQueryExpression.Where;
            }
            else if (astStatement is DeleteStatement)
            {
                expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)(astStatement as DeleteStatement).Where;
            }
            if (expression != null)
            {
                ProcessComposedExpression(expression, select.Where, StatementPartEnum.Where, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, expression.Operator, dataRecord, null);
            }
        }



        /// <summary>
        /// Walks a WHERE tree recursively. When a node's left child is not composed, the node
        /// itself is handed to ProcessSingleExpression as one comparison. A composed child is
        /// walked again with a shared parentCondition that gathers its conditions and is added to
        /// the clause by the call that created it. conditionOperator is the AND or OR that joins
        /// this node to what precedes it.
        /// </summary>
        private ConditionBase ProcessComposedExpression(PritaNor.Blaise.Data.SQLParser.Expression exp, ConditionClause conditionClause, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, PritaNor.Blaise.Data.SQLParser.ExpressionOperator conditionOperator, IDataRecord dataRecord, ConditionBase parentCondition)
        {
            PritaNor.Blaise.Data.SQLParser.Expression expression = null;
            bool parentConditionCreated = false;
            if (statementPart == StatementPartEnum.Where)
            {
                // The joining AND or OR is emitted only inside a parent condition, and not while a
                // key name or key value is still being captured.
                if (parentCondition != null && (!this._retrievingKeyName && !this._retrievingKeyValue))
                {
                    if (string.Compare(conditionOperator.Value, "or", true) == 0)
                    {
                        parentCondition.AddOr();
                    }
                    else if (string.Compare(conditionOperator.Value, "and", true) == 0)
                    {
                        parentCondition.AddAnd();
                    }
                }
                // A bracketed node opens its parenthesis before its children and closes it after
                // them, on the parent condition when there is one and otherwise on the clause
                // itself.
                if (exp.IsBracketed)
                {
                    if (parentCondition != null)
                    {
                        parentCondition.AddLPar();
                    }
                    else
                    {
                        conditionClause.AddLPar();
                    }
                }
                if (exp.Left is PritaNor.Blaise.Data.SQLParser.Expression)
                {
                    expression = exp.Left as PritaNor.Blaise.Data.SQLParser.Expression;
                    if (expression.IsComposed)
                    {
                        // The parent condition is created lazily, the first time a composed child
                        // appears.
                        if (parentCondition == null)
                        {
                            parentCondition = new ConditionBase();
                            parentConditionCreated = true;
                        }
                        ProcessComposedExpression(expression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, expression.Operator, dataRecord, parentCondition);
                    }
                    else
                    {
                        ConditionBase condition = ProcessSingleExpression(exp, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, conditionOperator, dataRecord);
                        // A null condition, as produced by capture comparisons, adds nothing.
                        // Without a parent, the condition is joined to the clause by OR or AND
                        // according to conditionOperator, or added bare for any other operator.
                        if ((condition != null) && (this._retrievingKeyName == false) && (this._retrievingKeyValue == false))
                        {
                            if (parentCondition != null)
                            {
                                parentCondition.Add(condition, false, false);
                            }
                            else if (string.Compare(conditionOperator.Value, "or", true) == 0)
                            {
                                conditionClause.Or(condition, false, false);
                            }
                            else if (string.Compare(conditionOperator.Value, "and", true) == 0)
                            {
                                conditionClause.And(condition);
                            }
                            else
                            {
                                conditionClause.Add(condition);
                            }
                        }
                    }
                    if (exp.Right is PritaNor.Blaise.Data.SQLParser.Expression)
                    {
                        expression = exp.Right as PritaNor.Blaise.Data.SQLParser.Expression;
                        if (expression != null && expression.IsComposed)
                        {
                            if (parentCondition == null)
                            {
                                parentCondition = new ConditionBase();
                                parentConditionCreated = true;
                            }
                            // The right subtree is walked with this node's operator, the one
                            // between its two children, so it is joined to the left part by that
                            // AND or OR.
                            ProcessComposedExpression(expression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, exp.Operator, dataRecord, parentCondition);
                        }
                    }
                }
                // Only the call that created parentCondition adds it to the clause, so nested
                // calls cannot add it twice.
                if (parentConditionCreated)
                {
                    conditionClause.Add(parentCondition);
                }
                if (exp.IsBracketed)
                {
                    if (parentCondition != null)
                    {
                        parentCondition.AddRPar();
                    }
                    else
                    {
                        conditionClause.AddRPar();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// ConditionClause counterpart of the pattern unwrapping above, used by the WHERE path.
        /// </summary>
        private IToken ProcessPatternExpression(PatternExpression exp, ConditionClause conditionClause, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            if (exp.Expression is PritaNor.Blaise.Data.SQLParser.Expression)
            {
                return ProcessExpressionItem(exp.Expression as PritaNor.Blaise.Data.SQLParser.Expression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
            }
            return null;
        }
        /// <summary>
        /// Same key-condition builder as the overload above, but the key fields are resolved with
        /// no select, because a WHERE needs only their identifiers and table registration.
        /// </summary>
        private ConditionBase BuildKeyValueCondition(string keyName, string keyValue, IDataRecord dataRecord, ConditionClause conditionClause, PostQueryItems postQueryItems, ref bool isBlaiseDataSet, StatementPartEnum statementPart, Guid guid)
        {
            ConditionBase condition = null;
            if ((string.IsNullOrEmpty(keyName) == false) && (string.IsNullOrEmpty(keyValue) == false))
            {
                foreach (IKey key in dataRecord.Keys)
                {
                    if (string.Compare(key.Name, keyName, true) == 0)
                    {
                        key.KeyValue = keyValue;
                        int keySize = key.Fields.Count;
                        List<ConditionBase> keyconditions = new List<ConditionBase>();
                        List<IDataField> keyItems = new List<IDataField>(key.Fields);
                        List<IToken> tokens = new List<IToken>();
                        List<object> values = new List<object>();
                        ConditionBase cond = null;
                        object val = null;
                        for (var i = 0; i < keySize; i++)
                        {
                            IToken token = ProcessItem((keyItems[i] as IField).FullName, null, statementPart, false, ref isBlaiseDataSet, guid, null, postQueryItems, dataRecord, false, FunctionTypeEnum.None);
                            tokens.Add(token);
                            val = DataRecordHelper.GetValue(keyItems[i], false, true);
                            values.Add(val);
                        }
                        int valIndex = -1;
                        foreach (IDataField keyItem in keyItems)
                        {
                            valIndex += 1;
                            if (this._keyValueOperator == "=")
                            {
                                if (cond == null)
                                {
                                    cond = new ConditionEqual(tokens[valIndex], new Constant(values[valIndex]));
                                    keyconditions.Add(cond);
                                }
                                else
                                {
                                    cond.And(new ConditionEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                }
                            }
                            else
                            {
                                int keyItemIndex = -1;
                                foreach (IDataField field in key.Fields)
                                {
                                    keyItemIndex += 1;
                                    if (valIndex < (keySize - keyItemIndex))
                                    {
                                        if (keyItemIndex > (keyconditions.Count - 1))
                                        {
                                            if (valIndex == (keySize - keyItemIndex - 1))
                                            {
                                                switch (this._keyValueOperator)
                                                {
                                                    case ">":
                                                        cond = new ConditionGreater(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case ">=":
                                                        cond = new ConditionGreateOrEqual(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case "<":
                                                        cond = new ConditionSmaller(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case "<=":
                                                        cond = new ConditionSmallerOrEqual(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    case "=":
                                                        cond = new ConditionEqual(tokens[valIndex], new Constant(values[valIndex]));
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                cond = new ConditionEqual(tokens[valIndex], new Constant(values[valIndex]));
                                            }
                                            keyconditions.Add(cond);
                                        }
                                        else
                                        {
                                            cond = keyconditions[keyItemIndex];
                                            if (valIndex == (keySize - keyItemIndex - 1))
                                            {
                                                switch (this._keyValueOperator)
                                                {
                                                    case ">":
                                                        cond.And(new ConditionGreater(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case ">=":
                                                        cond.And(new ConditionGreateOrEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case "<":
                                                        cond.And(new ConditionSmaller(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case "<=":
                                                        cond.And(new ConditionSmallerOrEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    case "=":
                                                        cond.And(new ConditionEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                cond.And(new ConditionEqual(tokens[valIndex], new Constant(values[valIndex])), false, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < keyconditions.Count; i++)
                        {
                            if (i == 0)
                            {
                                condition = keyconditions[i];
                            }
                            else
                            {
                                condition.Or(keyconditions[i], true, true);
                            }
                        }
                    }
                }
            }
            return condition;
        }
        /// <summary>
        /// WHERE-path counterpart of the operand resolver above. The rules are identical, but
        /// ProcessItem gets a null select, since a WHERE operand needs only its identifier and the
        /// registration of its table.
        /// </summary>
        private IToken ProcessExpressionItem(PritaNor.Blaise.Data.SQLParser.Expression exp, ConditionClause conditionClause, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            if (exp.Right is DbObject)
            {
                string name = (exp.Right as DbObject).Identifier.ID;
                return (ProcessItem(name, null, statementPart, searchKey, ref isBlaiseDataSet, guid, null, postQueryItems, dataRecord, false, FunctionTypeEnum.None));
            }
            else if (exp.Right is StringValue)
            {
                if (this._retrievingSearchArgument)
                {
                    this._searchArgument = Convert.ToString((exp.Right as StringValue));
                    this._retrievingSearchArgument = false;
                }
                else if (this._retrievingKeyName)
                {
                    this._keyName = Convert.ToString((exp.Right as StringValue).Value);
                    this._retrievingKeyName = false;
                }
                else if (this._retrievingKeyValue)
                {
                    this._keyValue = Convert.ToString((exp.Right as StringValue).Value);
                    this._retrievingKeyValue = false;
                    ConditionBase kcondition = BuildKeyValueCondition(this._keyName, this._keyValue, dataRecord, conditionClause, postQueryItems, ref isBlaiseDataSet, statementPart, guid);
                    return (kcondition);
                }
                else
                {
                    return (new Literal((exp.Right as StringValue).QuotedValue));
                }
            }
            else if (exp.Right is IntegerValue)
            {
                if (exp.Operator != null)
                {
                    return (new Literal(string.Format("{0}{1}", exp.Operator.Value, Convert.ToString((exp.Right as IntegerValue).Value))));
                }
                else
                {
                    return (new Literal(Convert.ToString((exp.Right as IntegerValue).Value)));
                }
            }
            else if (exp.Right is DoubleValue)
            {
                if (exp.Operator != null)
                {
                    return (new Literal(string.Format("{0}{1}", exp.Operator.Value, Convert.ToString((exp.Right as DoubleValue).Value))));
                }
                else
                {
                    return (new Literal(Convert.ToString((exp.Right as DoubleValue).Value)));
                }
            }
            else if (exp.Right is Placeholder)
            {
                paramIndex++;
                if (this._retrievingSearchArgument)
                {
                    this._searchArgument = Convert.ToString(parameters[paramIndex].Value);
                    this._retrievingSearchArgument = false;
                }
                else if (this._retrievingKeyName)
                {
                    this._keyName = Convert.ToString(parameters[paramIndex].Value);
                    this._retrievingKeyName = false;
                }
                else if (this._retrievingKeyValue)
                {
                    this._keyValue = Convert.ToString(parameters[paramIndex].Value);
                    this._retrievingKeyValue = false;
                    ConditionBase kcondition = BuildKeyValueCondition(this._keyName, this._keyValue, dataRecord, conditionClause, postQueryItems, ref isBlaiseDataSet, statementPart, guid);
                    return (kcondition);
                }
                else
                {
                    return (new Constant(parameters[paramIndex].Value));
                }
            }
            else if (exp.Right is PatternExpression)
            {
                return ProcessPatternExpression(exp.Right as PatternExpression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
            }
            return null;
        }
        /// <summary>
        /// Same steps as the SelectStatementBase overload, but operands are resolved through the
        /// ConditionClause overloads. This is the overload ProcessComposedExpression uses for every
        /// WHERE comparison.
        /// </summary>
        private ConditionBase ProcessSingleExpression(PritaNor.Blaise.Data.SQLParser.Expression exp, ConditionClause conditionClause, StatementPartEnum statementPart, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, PritaNor.Blaise.Data.SQLParser.ExpressionOperator conditionOperator, IDataRecord dataRecord)
        {
            IToken left = null;
            IToken right = null;

            switch (statementPart)
            {


                case StatementPartEnum.Where:
                    {
                        if (exp.Left is PritaNor.Blaise.Data.SQLParser.PatternExpression)
                        {
                            left = ProcessPatternExpression(exp.Left as PritaNor.Blaise.Data.SQLParser.PatternExpression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        else
                        {
                            left = ProcessExpressionItem(exp.Left as PritaNor.Blaise.Data.SQLParser.Expression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        if (this._retrievingKeyValue)
                        {
                            this._keyValueOperator = exp.Operator.Value;
                        }
                        if (exp.Right is PritaNor.Blaise.Data.SQLParser.PatternExpression)
                        {
                            right = ProcessPatternExpression(exp.Right as PritaNor.Blaise.Data.SQLParser.PatternExpression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        else
                        {
                            right = ProcessExpressionItem(exp.Right as PritaNor.Blaise.Data.SQLParser.Expression, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        }
                        if ((left == null) && (right == null))
                        {
                            return null;
                        }
                        if ((left == null) && (right is ConditionBase))
                        {
                            return (right as ConditionBase);
                        }
                        switch (exp.Operator.Value)
                        {


                            case "=":
                                return new ConditionEqual(left, right);


                            case "<>":
                                return new ConditionNotEqual(left, right);


                            case ">=":
                                return new ConditionGreateOrEqual(left, right);


                            case ">":
                                return new ConditionGreater(left, right);


                            case "<=":
                                return new ConditionSmallerOrEqual(left, right);


                            case "<":
                                return new ConditionSmaller(left, right);
                            case "LIKE":
                                return new ConditionLike(left, right);
                            default:
                                return new ConditionCompare(left, exp.Operator.Value, right);
                        }
                    }


                case StatementPartEnum.GroupBy:
                    {
                        ProcessExpressionItem(exp, conditionClause, statementPart, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, dataRecord);
                        break;
                    }
            }

            return null;
        }
        /// <summary>
        /// Same as the overload above, but appends to any condition clause, such as a delete
        /// statement's own WHERE.
        /// </summary>
        private void ProcessWhereClause(IStatement astStatement, ConditionClause conditionClause, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems, IDataRecord dataRecord)
        {
            PritaNor.Blaise.Data.SQLParser.Expression expression = null;
            this._addLeftParBeforeCondition = false;
            if (astStatement is SelectStatement)
            {
                expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)(astStatement as SelectStatement).SingleQueryExpression.Where;
            }
            else if (astStatement is DeleteStatement)
            {
                expression = (PritaNor.Blaise.Data.SQLParser.Expression)(object)(astStatement as DeleteStatement).Where;
            }
            if (expression != null)
            {
                ProcessComposedExpression(expression, conditionClause, StatementPartEnum.Where, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, expression.Operator, dataRecord, null);
            }
        }



        /// <summary>
        /// Checks that the statement names a key and that the connection's data interface holds a
        /// trigram table for that key and a trigram number table; each missing piece throws
        /// BlaiseDataProviderException. It then prepares an insert into the trigram table and a
        /// select from the trigram number table aliased TRN, and resolves the key's item into that
        /// select.
        /// </summary>
        private List<StatementBase> BuildCreateTrigramIndexStatements(CreateTrigramIndexStatement statement, BlaiseParameterCollection parameters, ref int paramIndex, IDataRecord dataRecord)
        {
            List<StatementBase> dataSqlStatements = new List<StatementBase>();
            // The key name must be non-blank. It is used to find the trigram table, and the item
            // to index is taken from the same KeyName again, converted as a whole.
            string keyName = Convert.ToString(statement.KeyName.Identifier);
            if (string.IsNullOrWhiteSpace(keyName))
            {
                throw new BlaiseDataProviderException("Key name has not been specified in create trigramindex statement");
            }

            try
            {
                Table trigramTable;
                DataInterface dataInterface = this._blaiseConnection.DataInterface;

                DeleteStatementBase deleteTrigramStatement = this._blaiseConnection.CommandBuilder.CreateDelete();
                trigramTable = dataInterface.GetTableByBlaiseObject(keyName, Table.BlaiseObjectTypeEnum.Trigram);
                if (trigramTable == null)
                {
                    throw new BlaiseDataProviderException(string.Format("No trigram table found for key {0} in the data interface", keyName));
                }
                Table trigramNosTable = dataInterface.GetFirstTableByType(Table.TableTypeEnum.TrigramNumber);
                if (trigramNosTable == null)
                {
                    throw new BlaiseDataProviderException("No trigram number table has been defined in the data interface");
                }
                InsertStatementBase insertStatement = this._blaiseConnection.CommandBuilder.CreateInsert();
                insertStatement.TableName = trigramTable.Name;
                SelectStatementBase selectStatement = this._blaiseConnection.CommandBuilder.CreateSelect();
                selectStatement = this._blaiseConnection.CommandBuilder.CreateSelect();
                selectStatement.From.Add(trigramNosTable.Name, "TRN");
                string fieldName = Convert.ToString(statement.KeyName);
                if (string.IsNullOrWhiteSpace(fieldName))
                {
                    throw new BlaiseDataProviderException("FieldName has not been specified for the trigram index");
                }
                bool isBlaiseDataSet = false;
                // No schema table or post-query items are passed; ProcessItem's ordinary-column
                // branch checks schemaTable for null before adding to it.
                this.ProcessItem(fieldName, selectStatement, StatementPartEnum.Select, false, ref isBlaiseDataSet, Guid.Empty, null, null, dataRecord, false, FunctionTypeEnum.None);

            }
            catch (Exception)
            {
                throw;
            }
            return dataSqlStatements;
        }

        /// <summary>
        /// Routes an UPDATE on the [METATABLES] pseudo-table (matched case-insensitively) to the
        /// meta builder, and any other target to the data builder.
        /// </summary>
        private List<StatementBase> BuildUpdateStatements(UpdateStatement statement, BlaiseParameterCollection parameters, ref int paramIndex)
        {
            if (string.Compare(statement.Table.Identifier.ID, "[METATABLES]", true) == 0)
            {
                return BuildUpdateMetaTablesStatements(statement, parameters, ref paramIndex);
            }
            return BuildUpdateDataTablesStatements(statement, parameters, ref paramIndex);
        }

        private List<StatementBase> BuildUpdateDataTablesStatements(UpdateStatement statement, BlaiseParameterCollection parameters, ref int paramIndex)
        {
            return new List<StatementBase>();
        }

        private List<StatementBase> BuildUpdateMetaTablesStatements(UpdateStatement statement, BlaiseParameterCollection parameters, ref int paramIndex)
        {
            return new List<StatementBase>();
        }

        /// <summary>
        /// Builds a delete as a sequence that must run in this order. First, insert one marker row
        /// per record to delete into the Dml (marker) table: a fresh guid plus the record key, selected
        /// with the user's WHERE. Next, delete from every record table the rows whose key matches a
        /// marker row with that guid. Last, remove the marker rows. Without a WHERE every record
        /// table is emptied. The generic layout deletes straight from the DataRow table.
        /// </summary>
        private List<StatementBase> BuildDeleteStatements(DeleteStatement statement, BlaiseParameterCollection parameters, ref int paramIndex, IDataRecord dataRecord)
        {
            List<StatementBase> dataSqlStatements = new List<StatementBase>();
            // Non-generic layouts go through the Dml marker table. Without a Dml table, the list
            // comes back empty.
            if (this._dataInterface.DataPartitionType != DataPartitionTypeEnum.GenericStream)
            {
                Table table = this._blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.Dml);
                if (table != null)
                {
                    if (statement.Where != null)
                    {
                        // One guid per delete ties together the marker rows, the per-table deletes
                        // and the final cleanup. It is embedded as the same quoted literal in all
                        // three.
                        Guid guid = Guid.NewGuid();
                        InsertStatementBase insertStatement = this._blaiseConnection.CommandBuilder.CreateInsert();
                        insertStatement.TableName = table.Name;
                        // Resets the table registry and the versioning mode so the marker select
                        // gets its own aliases and current-version filter.
                        this._selectedTables.Clear();
                        this._mainTable = null;
                        this._versioningRetrieveMode = VersioningRetrieveModeEnum.Actual;
                        SelectStatementBase selectStatement = this._blaiseConnection.CommandBuilder.CreateSelect();
                        StringValue guidString = new StringValue(guid.ToString());
                        selectStatement.Select.Add(new Literal(guidString.QuotedValue));
                        bool isblaiseDataset = false;
                        // The marker select lists the guid literal followed by the record key. For
                        // generic interfaces that is [FORMID] and [BEGINSTAMP]. Otherwise it is
                        // each primary-key column, using pseudo-names for FormID and BeginStamp
                        // and field names for the rest. This column order is what the insert into
                        // the Dml table receives.
                        if (this._dataInterface.IsGeneric)
                        {
                            this.ProcessItem("[FORMID]", selectStatement, StatementPartEnum.Select, false, ref isblaiseDataset, Guid.Empty, null, null, null, false, FunctionTypeEnum.None);
                            this.ProcessItem("[BEGINSTAMP]", selectStatement, StatementPartEnum.Select, false, ref isblaiseDataset, Guid.Empty, null, null, null, false, FunctionTypeEnum.None);
                        }
                        else
                        {
                            foreach (Column keyColumn in this._primaryKey.ColumnList)
                            {
                                switch (keyColumn.ColumnType)
                                {
                                    case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID:
                                        this.ProcessItem("[FORMID]", selectStatement, StatementPartEnum.Select, false, ref isblaiseDataset, Guid.Empty, null, null, dataRecord, false, FunctionTypeEnum.None);
                                        break;
                                    case PritaNor.Blaise.Data.Shared.ColumnTypeEnum.BeginStamp:
                                        this.ProcessItem("[BEGINSTAMP]", selectStatement, StatementPartEnum.Select, false, ref isblaiseDataset, Guid.Empty, null, null, dataRecord, false, FunctionTypeEnum.None);
                                        break;
                                    default:
                                        this.ProcessItem(keyColumn.FieldName, selectStatement, StatementPartEnum.Select, false, ref isblaiseDataset, Guid.Empty, null, null, dataRecord, false, FunctionTypeEnum.None);
                                        break;
                                }
                            }
                        }
                        // The user's WHERE is applied to the marker select, so only matching
                        // records get marker rows, and the tables it touches are registered for
                        // the FROM built next.
                        this.ProcessWhereClause(statement, selectStatement, parameters, ref paramIndex, false, ref isblaiseDataset, guid, null, dataRecord);
                        // Only current rows of this data model get a marker, so historical
                        // versions are not matched. The filters are added before FROM is built,
                        // so the Data table they select is joined.
                        this.AddDmKeyAndVersioningConditions(selectStatement);
                        this.BuildFromClause(selectStatement);
                        insertStatement.SelectStatement = selectStatement;
                        dataSqlStatements.Add(insertStatement);
                        // The registry is cleared after the marker select, because the per-table
                        // deletes refer to tables by name rather than by alias.
                        this._selectedTables.Clear();
                        this._mainTable = null;
                        foreach (Catalog catalog in this._dataInterface.Catalogs.Values)
                        {
                            foreach (Schema schema in catalog.Schemas.Values)
                            {
                                foreach (Table tab in schema.Tables.Values)
                                {
                                    // Each table of the listed record types, in every catalog and
                                    // schema, gets its own delete.
                                    switch (tab.TableType)
                                    {
                                        case Table.TableTypeEnum.DataRow:
                                        case Table.TableTypeEnum.Blocks_Instances:
                                        case Table.TableTypeEnum.Blocks:
                                        case Table.TableTypeEnum.FormInfo:
                                        case Table.TableTypeEnum.Metadata:
                                        case Table.TableTypeEnum.AuxFields:
                                        case Table.TableTypeEnum.Fields:
                                        case Table.TableTypeEnum.Subfields:
                                            {
                                                DeleteStatementBase deleteStatement = this._blaiseConnection.CommandBuilder.CreateDelete();
                                                deleteStatement.TableName = tab.Name;
                                                // The EXISTS subquery looks for a Dml row with this
                                                // guid whose key columns equal the target row's, for
                                                // each primary-key column the target table has. Its
                                                // select list holds only one key column, because
                                                // EXISTS ignores what is selected. Example: DELETE
                                                // FROM Data WHERE EXISTS (SELECT dml.FormID FROM Dml
                                                // dml WHERE dml.<guid column> = '<guid>' AND
                                                // dml.FormID = Data.FormID).
                                                SelectStatementBase subSelectStatement = this._blaiseConnection.CommandBuilder.CreateSelect();
                                                subSelectStatement.From.Add(table.Name, "dml");
                                                if (this._dataInterface.IsGeneric)
                                                {
                                                    subSelectStatement.Select.Add(new Identifier(string.Format("{0}.{1}", "dml", "FormID")));
                                                }
                                                else
                                                {
                                                    foreach (Column keyColumn in this._primaryKey.ColumnList)
                                                    {
                                                        if (keyColumn.ColumnType == PritaNor.Blaise.Data.Shared.ColumnTypeEnum.FormID)
                                                        {
                                                            subSelectStatement.Select.Add(new Identifier(string.Format("{0}.{1}", "dml", "FormID")));
                                                            break;
                                                        }
                                                        subSelectStatement.Select.Add(new Identifier(string.Format("{0}.{1}", "dml", keyColumn.Name)));
                                                        break;
                                                    }
                                                }
                                                // The outer side of each key equality is qualified
                                                // with the target table's plain name, which
                                                // correlates the subquery with each row being
                                                // deleted.
                                                subSelectStatement.Where.And(new ConditionEqual(new Identifier(string.Format("{0}.{1}", "dml", table.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.GUID).Name)), new Literal(guidString.QuotedValue)));
                                                foreach (Column keyColumn in this._primaryKey.ColumnList)
                                                {
                                                    if (tab.Columns.Contains(keyColumn.Name))
                                                    {
                                                        subSelectStatement.Where.And(new ConditionEqual(new Identifier(string.Format("{0}.{1}", "dml", keyColumn.Name)), new Identifier(string.Format("{0}.{1}", tab.Name, keyColumn.Name))));
                                                    }
                                                }
                                                deleteStatement.Where.And(new ConditionExists(subSelectStatement));
                                                dataSqlStatements.Add(deleteStatement);
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                        // Last, the marker rows with this guid are removed, so the Dml table keeps
                        // nothing from this delete.
                        DeleteStatementBase deleteAuditStatement = this._blaiseConnection.CommandBuilder.CreateDelete();
                        deleteAuditStatement.TableName = table.Name;
                        deleteAuditStatement.Where.And(new ConditionEqual(new Identifier(table.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.GUID).Name), new Literal(guidString.QuotedValue)));
                        dataSqlStatements.Add(deleteAuditStatement);
                    }
                    else
                    {
                        // Without a WHERE, each table of the listed record types gets an
                        // unconditional delete by its fully qualified name, which empties it.
                        foreach (Catalog catalog in this._dataInterface.Catalogs.Values)
                        {
                            foreach (Schema schema in catalog.Schemas.Values)
                            {
                                foreach (Table tab in schema.Tables.Values)
                                {
                                    switch (tab.TableType)
                                    {
                                        case Table.TableTypeEnum.DataRow:
                                        case Table.TableTypeEnum.Blocks_Instances:
                                        case Table.TableTypeEnum.Blocks:
                                        case Table.TableTypeEnum.FormInfo:
                                        case Table.TableTypeEnum.Metadata:
                                        case Table.TableTypeEnum.AuxFields:
                                        case Table.TableTypeEnum.Fields:
                                        case Table.TableTypeEnum.Subfields:
                                            {
                                                DeleteStatementBase deleteStatement = this._blaiseConnection.CommandBuilder.CreateDelete();
                                                deleteStatement.TableName = tab.FullyQualifiedName;
                                                dataSqlStatements.Add(deleteStatement);
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // GenericStream layout: a single delete on the first DataRow table, with the
                // user's WHERE written straight into its own condition clause. No marker table and
                // no DM-key or versioning filter are involved.
                Table parallelDataTable = this._blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.DataRow);
                DeleteStatementBase deleteStatement = this._blaiseConnection.CommandBuilder.CreateDelete();
                deleteStatement.TableName = parallelDataTable.FullyQualifiedName;
                dataSqlStatements.Add(deleteStatement);
                if (statement.Where != null)
                {
                    bool isblaiseDataset = false;
                    Guid guid = System.Guid.NewGuid();
                    this.ProcessWhereClause(statement, deleteStatement.Where, parameters, ref paramIndex, false, ref isblaiseDataset, guid, null, dataRecord);
                }
            }
            return dataSqlStatements;
        }


        #endregion INTERNAL METHODS
    }
}
