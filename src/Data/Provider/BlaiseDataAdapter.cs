/*
 * Moves case data between a BlaiseConnection's data interface and ADO.NET tables, data sets and
 * record lists, in both directions. Reads run the select command through the base DbDataAdapter.
 * For RDBMS storage, GetBlaiseDataSet tags the selected keys with a GUID in an auxiliary table,
 * joins every data table to those keys and links the results to FormInfo with DataRelations.
 * Writes enter through the Update overloads, which call CheckState before writing and then
 * dispatch on the data format: database storage goes through pooled table adapters inside
 * transactions, with separate writers for text and XML files. The adapter keeps only its
 * connection, which is replaced whenever SelectCommand is set, and a cached primary key index.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.TextFileUtils;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.RulesEngine;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
    using Constants = PritaNor.Blaise.Data.Common.Constants; // the namespace PritaNor.Blaise.Constants would be found first
    /// <summary>
    /// Data adapter that reads and writes Blaise data.
    /// </summary>
    public class BlaiseDataAdapter : DbDataAdapter
    {
        /// <summary>
        /// Outcome of the table adapters' DetermineUpdateKind checks, and the mode passed to every
        /// adapter Update call. The update methods start each record or row at Insert and switch to
        /// Update only when a lookup reports an existing row. The keyless FormInfo path of the data
        /// set writer is the exception: it passes Update directly after allocating the form ID.
        /// PrimaryKeyExists and FormIDExists also answer their questions by comparing against
        /// Update.
        /// </summary>
        internal enum UpdateKindEnum
        {
            Update = 0,
            Insert = 1
        }

        /// <summary>
        /// The one connection that all reads and writes use. Constructors set it, the hiding
        /// SelectCommand setter overwrites it with the command's connection, and ConnectionOpen
        /// fills it from the select command while it is still null. Dispose disposes whatever it
        /// holds at that moment, whoever created it, so the adapter treats it as its own.
        /// </summary>
        BlaiseConnection _blaiseConnection;
        /// <summary>
        /// Primary index of the connection's main table. It is looked up the first time an RDBMS
        /// FillDataSet reaches its join step and reused after that. Nothing resets it, so assigning
        /// a SelectCommand whose connection has a different data model keeps the index that was
        /// found for the earlier one.
        /// </summary>
        Index _primaryKey = null;

        /// <summary>
        /// Occurs during an update operation to signal progess.
        /// </summary>
        public event ProgressEventHandler OnUpdateProgress;

        #region [ Disposal ]
        /// <summary>
        /// Disposes the connection when disposing.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The adapter disposes the connection even when the caller passed it in. A
            // BlaiseConnection shared across adapters is therefore unusable after any one of them
            // is disposed.
            base.Dispose(disposing);

            // base.Dispose runs before the connection is disposed, so the inherited adapter state
            // is released first. A null field is skipped, as left by the parameterless constructor
            // when no select command was ever set.
            if (_blaiseConnection != null)
            {
                _blaiseConnection.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the BlaiseDataAdapter class.
        /// </summary>
        public BlaiseDataAdapter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BlaiseDataAdapter class with an sql select command and a BlaiseConnection. 
        /// </summary>
        /// <param name="selectCommandText">An SQL SELECT statement to be used by the data adapter to fetch rows.</param> 
        /// <param name="selectConnection">The BlaiseConnection.</param> 
        public BlaiseDataAdapter(string selectCommandText, BlaiseConnection selectConnection)
        {
            // The caller's connection object itself is stored. The adapter therefore sees the
            // caller's current Open or Closed state on every call, not a snapshot taken at
            // construction.
            _blaiseConnection = selectConnection;

            // Going through base avoids the hiding SelectCommand setter, which would replace
            // _blaiseConnection with whatever connection the new command carries at that moment.
            // On a freshly constructed adapter the base property is null, so a new BlaiseCommand
            // is created here.
            if (base.SelectCommand == null)
            {
                base.SelectCommand = new BlaiseCommand();
            }

            // The command gets the same connection object the adapter holds. The base Fill
            // therefore runs on the connection that the adapter's own open checks look at.
            base.SelectCommand.Connection = selectConnection;
            base.SelectCommand.CommandText = selectCommandText;
        }

        /// <summary>
        /// Initializes a new instance of the BlaiseDataAdapter class with a given BlaiseConnection.
        /// </summary>
        /// <param name="selectConnection"></param>
        public BlaiseDataAdapter(BlaiseConnection selectConnection)
        {
            // Only the connection is stored. No select command exists yet, so GetBlaiseDataSet
            // rejects the call until one is assigned. The write methods and UpdateMetaTables need
            // only the connection.
            _blaiseConnection = selectConnection;
        }

        /// <summary>
        /// Initializes a new instance of the BlaiseDataAdapter class with an sql select command a given connection-string.
        /// </summary>
        /// <param name="selectCommandText">An SQL SELECT statement to be used by the data adapter to fetch rows.</param> 
        /// <param name="selectConnectionString">A string containing a connection to a Blaise data interface</param>
        public BlaiseDataAdapter(string selectCommandText, string selectConnectionString)
        {
            // The adapter builds this connection itself and does not open it. Reads and writes
            // check for the Open state, so the caller must open it before using the adapter, for
            // example through SelectCommand.Connection.
            _blaiseConnection = new BlaiseConnection();
            _blaiseConnection.ConnectionString = selectConnectionString;

            if (base.SelectCommand == null)
            {
                base.SelectCommand = new BlaiseCommand();
            }

            base.SelectCommand.Connection = _blaiseConnection;
            base.SelectCommand.CommandText = selectCommandText;
        }

        /// <summary>
        /// Initializes a new instance of the BlaiseDataAdapter class with a BlaiseCommand.
        /// </summary>
        /// <param name="selectCommand"></param>
        public BlaiseDataAdapter(BlaiseCommand selectCommand)
        {
            // The select command's connection becomes the adapter's connection, so the command
            // must already carry a BlaiseConnection.
            this._blaiseConnection = selectCommand.Connection;
            // The hiding setter runs here, so _blaiseConnection is taken from the command a second
            // time. A command without a connection leaves the adapter with none.
            this.SelectCommand = selectCommand;
            this.SelectCommand = SelectCommand;
        }

        /// <summary>
        /// Initializes a new instance of the BlaiseDataAdapter class with a DataInterface.
        /// </summary>
        /// <param name="dataInterface"></param>
        public BlaiseDataAdapter(DataInterface dataInterface)
        {
            // The connection is created around the given data interface. No select command is set,
            // so reads through GetBlaiseDataSet need one assigned first, while the Update
            // overloads and UpdateMetaTables work from the connection alone.
            _blaiseConnection = new BlaiseConnection(dataInterface);
        }

        /// <summary>
        /// Adopts the select command's connection when none was given to a constructor. Returns
        /// true only for an open BlaiseConnection.
        /// </summary>
        private bool ConnectionOpen()
        {
            // A select command assigned through a DbDataAdapter reference bypasses the hiding
            // setter and leaves the field null. This lookup picks up that command's connection on
            // first use, and keeps it for every later call.
            if (_blaiseConnection == null)
            {
                // The type test also fails for a null connection. In that case the field stays
                // null and the method returns false.
                if (this.SelectCommand != null && this.SelectCommand.Connection is BlaiseConnection)
                {
                    _blaiseConnection = this.SelectCommand.Connection;
                }
            }

            // Any state other than Open, including Connecting or Executing, counts as not open.
            return _blaiseConnection != null && _blaiseConnection.State == ConnectionState.Open;
        }

        /// <summary>
        /// Copies the table's metadata, columns and indexes into the first schema of the first
        /// catalog of the given interface. Index columns are rebuilt as new Column objects rather
        /// than shared with the table's column list. The interface must already have at least one
        /// catalog with one schema, or the indexer throws.
        /// </summary>
        private static void CloneAndAddTable(DataInterface dataInterface, Table table)
        {
            // Every clone goes into Catalogs[0].Schemas[0]. The relation step in FillDataSet later
            // enumerates exactly this schema to find the filled tables, so anything placed
            // elsewhere would get no relation.
            Schema destinationSchema = dataInterface.Catalogs[0].Schemas[0];
            Table clonedTable = new Table();
            clonedTable.Name = table.Name;
            clonedTable.BlaiseObjectName = table.BlaiseObjectName;
            clonedTable.BaseTableName = table.BaseTableName;
            clonedTable.BlaiseObjectType = table.BlaiseObjectType;
            clonedTable.DatabaseObjectType = table.DatabaseObjectType;
            clonedTable.TableType = table.TableType;
            clonedTable.SpecialAnswerFieldNames = table.SpecialAnswerFieldNames;
            clonedTable.OpenFieldNames = table.OpenFieldNames;
            // The table is added to the schema before its columns are copied. A failure while
            // copying columns therefore still leaves a partly filled table in the schema.
            destinationSchema.Tables.Add(clonedTable);

            // Columns are rebuilt from name and type, plus the field name and the identifier and
            // primary key flags. This method sets no other Column properties.
            foreach (Column column in table.Columns.Values)
            {
                Column clonedColumn = new Column(column.Name, column.ColumnType);
                clonedColumn.FieldName = column.FieldName;
                clonedColumn.IsIdentifierColumn = column.IsIdentifierColumn;
                clonedColumn.IsPrimaryKeyColumn = column.IsPrimaryKeyColumn;
                clonedTable.Columns.Add(clonedColumn);
            }

            // Each index keeps only its name, its type and its column list, which is copied column
            // by column below.
            foreach (Index index in table.Indexes.Values)
            {
                Index clonedIndex = new Index();
                clonedIndex.Name = index.Name;
                clonedIndex.IndexType = index.IndexType;

                // Index columns are fresh objects. An index column and the table column of the
                // same name are distinct instances, so code that needs to match them must compare
                // by name.
                foreach (Column column in index.ColumnList)
                {
                    Column clonedColumn = new Column(column.Name, column.ColumnType);
                    clonedColumn.FieldName = column.FieldName;
                    clonedColumn.IsIdentifierColumn = column.IsIdentifierColumn;
                    clonedColumn.IsPrimaryKeyColumn = column.IsPrimaryKeyColumn;
                    clonedIndex.ColumnList.Add(clonedColumn);
                }

                clonedTable.Indexes.Add(clonedIndex);
            }
        }

        /// <summary>
        /// Fills the data set for the connection's data format. For Internal_4_8 it marks the
        /// selected keys with a fresh GUID in an auxiliary table, joins every related table to
        /// those marked keys, and then deletes the marks. If that route fails, it falls back to a
        /// plain Fill of the first FormInfo or XDIData table. The other formats always use the
        /// plain Fill.
        /// </summary>
        internal void FillDataSet(IDataSet dataSet, PooledTableAdapters tableAdapters, ConnectionBase connection)
        {
            // The field is tested directly instead of through ConnectionOpen, so a connection
            // known only to the select command is not adopted here. GetBlaiseDataSet calls
            // ConnectionOpen first and so arrives with the field set.
            if (_blaiseConnection == null || _blaiseConnection.State != ConnectionState.Open)
            {
                throw new BlaiseDataProviderException("Connection must be valid and open");
            }

            // Assigned only on the RDBMS auxiliary route, which is also the only place that reads
            // it.
            Guid sqlGuid;
            System.Data.DataTable dataTable = null;
            // The destination interface is cloned without its tables (second argument false) and
            // given one empty catalog and schema. CloneAndAddTable later writes into
            // Catalogs[0].Schemas[0], so this catalog and schema must be the first ones present.
            DataInterface destinationDataInterface = DataInterface.Clone(_blaiseConnection.DataInterface, false);
            Catalog catalog = new Catalog();
            destinationDataInterface.Catalogs.Add(catalog);
            Schema schema = new Schema();
            catalog.Schemas.Add(schema);
            ((ExclusiveDataSet)dataSet).DataInterface = destinationDataInterface;
            // Holds the first matching table for whichever branch runs. The RDBMS fallback reuses
            // it for its own FormInfo and XDIData lookups.
            Table table = null;
            // The switch handles Delimited, Internal and RDBMS only. Any other format matches no
            // case, and the data set keeps its cloned interface with an empty schema and no
            // DataTables, without raising an error.
            switch (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType)
            {
                case DataFormatTypeEnum.Delimited:
                    // Delimited data is one flat XDIData table, read whole through
                    // Fill(DataTable). Without such a table the data set stays empty and no error
                    // is raised.
                    table = _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);

                    if (table != null)
                    {
                        dataTable = new System.Data.DataTable();
                        dataTable.TableName = table.Name;
                        // Fill(DataTable) runs the select command through the base adapter,
                        // attaches the schema and limit extended properties, and runs any cleanup
                        // command. The table therefore arrives here with those properties already
                        // set.
                        Fill(dataTable);
                        ((ExclusiveDataSet)dataSet).DataSet.Tables.Add(dataTable);
                        // The metadata clone is made after the DataTable is added. The destination
                        // interface and the inner DataSet then describe the same table under the
                        // same name.
                        CloneAndAddTable(dataSet.DataInterface, table);
                    }
                    break;

                case DataFormatTypeEnum.Internal:
                    // Internal data is read the same way, from the first FormInfo table. As with
                    // Delimited, a missing table leaves the data set empty without error.
                    table = _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);

                    if (table != null)
                    {
                        dataTable = new System.Data.DataTable();
                        dataTable.TableName = table.Name;
                        Fill(dataTable);
                        ((ExclusiveDataSet)dataSet).DataSet.Tables.Add(dataTable);
                        CloneAndAddTable(dataSet.DataInterface, table);
                    }
                    break;

                case DataFormatTypeEnum.RDBMS:
                    // The auxiliary fields table is looked up in the connection's own interface.
                    // If the external auxiliary database is used later, auxTable is switched to
                    // that database's table.
                    Table auxTable = _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.AuxiliaryFieldsTable);
                    // This starts true only when the data interface itself has an auxiliary fields
                    // table. It is then cleared on any failure along the way, and a false value at
                    // the end sends the method to the plain Fill fallback further down.
                    bool auxWasSuccessful = auxTable != null;

                    if (auxWasSuccessful)
                    {
                        // Write guid to auxiliary table
                        string originalCommandText = this.SelectCommand.CommandText;
                        // Set only when the built-in insert failed and an external auxiliary
                        // database was then created or loaded. A non-null value later selects the
                        // aux-qualified table name, and also the delete branch that detaches the
                        // database afterwards.
                        PritaNor.Blaise.Data.Interface.DataInterface auxDataInterface = null;
                        string auxFileName = null;

                        // Any failure inside this block surfaces as a BlaiseDataProviderException
                        // carrying only the message, raised by the catch at the end of the RDBMS
                        // branch. This covers the join loop, the delete and the relation step as
                        // well, so their own exception texts appear nested inside the fill
                        // message.
                        try
                        {
                            // One GUID tags every key row this call inserts. The later selects
                            // filter on it and the final delete removes only these rows, so
                            // concurrent fills with different GUIDs do not see each other's keys.
                            sqlGuid = Guid.NewGuid();

                            // The start and completion entries carry the same GUID. A log reader
                            // can therefore pair them and match them to the tagged rows in the
                            // auxiliary table.
                            if (_blaiseConnection.DoSqlLog)
                            {
                                _blaiseConnection.AddToSqlLog(String.Format("Executing BlaiseDataAdapter FillDataSet(): Guid {0}\r\n{1}", sqlGuid.ToString(), originalCommandText));
                                // Parameters are logged by the string form of their values, comma
                                // separated. For example, two parameters holding 5 and Smith are
                                // logged as "5, Smith", and an empty parameter slot is written as
                                // null.
                                if (SelectCommand.Parameters != null)
                                {
                                    StringBuilder parameters = new StringBuilder();
                                    BlaiseParameter currentParameter = null;

                                    for (int cnt = 0; cnt < SelectCommand.Parameters.Count; cnt++)
                                    {
                                        if (cnt > 0)
                                        {
                                            parameters.Append(", ");
                                        }

                                        currentParameter = SelectCommand.Parameters[cnt];
                                        if (currentParameter == null)
                                        {
                                            parameters.Append("null");
                                        }
                                        else
                                        {
                                            parameters.Append(currentParameter.Value.ToString());
                                        }
                                    }

                                    _blaiseConnection.AddToSqlLog(String.Format("Executing BlaiseDataAdapter FillDataSet(): Parameters: {0}", parameters.ToString()));
                                }
                            }

                            // A fresh data record for the connection's data model. It is passed to
                            // GetInsertKeysStatement for both the main attempt and the auxiliary
                            // attempt.
                            PritaNor.Blaise.Data.DataStructure.IDataRecord record = PritaNor.Blaise.Data.DataStructure.DataFactory.GetDataRecord(_blaiseConnection.DataModel);

                            // One command object, created from the pooled connection passed in,
                            // serves three purposes in turn: the first insert statement, the
                            // ATTACH, and the auxiliary insert. Each use gives it new text.
                            IDbCommand dmlCommand = connection.CreateCommand();
                            InsertStatementBase insertStatement = null;

                            // On a read-only connection insertStatement stays null. The
                            // ExecuteNonQuery below is then expected to fail, which routes the
                            // work to the external auxiliary file.
                            if (!_blaiseConnection.ConnectionStringBuilder.ReadOnly)
                            {
                                insertStatement = this.SelectCommand
                                    .GetInsertKeysStatement(sqlGuid, dmlCommand, record, tableAdapters, connection, null);
                            }

                            // Any failure inserting into the built-in auxiliary table is swallowed
                            // here. It only switches to the external auxiliary database path.
                            try
                            {
                                connection.ExecuteNonQuery(insertStatement, false);
                            }
                            catch
                            {
                                auxWasSuccessful = false;
                            }

                            if (!auxWasSuccessful)
                            {
                                // A relative AuxilaryFile is resolved against the data interface's
                                // folder. With no AuxilaryFile set, "<datafile name>.aux.bdix" in
                                // the temp folder is used. For example, data file C:\d\survey.bdbx
                                // gives %TEMP%\survey.aux.bdix.
                                string auxFile = _blaiseConnection.ConnectionStringBuilder.AuxilaryFile;
                                if (!string.IsNullOrEmpty(auxFile))
                                {
                                    if (!Path.IsPathRooted(auxFile))
                                    {
                                        // For example, an AuxilaryFile of keys.bdix with the data
                                        // interface at C:\d\survey.bdix resolves to
                                        // C:\d\keys.bdix. A rooted value is used as written.
                                        auxFile = Path.Combine(Path.GetDirectoryName(_blaiseConnection.DataInterface.FileName), auxFile);
                                    }
                                }
                                else
                                {
                                    auxFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(_blaiseConnection.DataInterface.FileName) + ".aux.bdix");
                                }

                                // A missing auxiliary file is created from the current data model.
                                // An existing one is loaded and its database file name is taken
                                // from its connection info.
                                if (!File.Exists(auxFile))
                                {
                                    // The new auxiliary database takes the file name without its
                                    // extension as its name. That same name is what the ATTACH
                                    // below resolves as the database file, against the auxiliary
                                    // file's folder.
                                    auxFileName = Path.GetFileNameWithoutExtension(auxFile);
                                    auxDataInterface = DataInterfaceFactory.CreateAuxiliaryDatabase(
                                        _blaiseConnection.DataInterface,
                                        _blaiseConnection.DataInterface.DataModelFileName,
                                        auxFileName,
                                        auxFile,
                                        _blaiseConnection.DataInterface.LibrarySearchPath,
                                        DataSourceTypeEnum.Internal);
                                }
                                else
                                {
                                    auxDataInterface = DataInterfaceFactory.LoadFromFile(auxFile, null, false);
                                    auxFileName = auxDataInterface.ConnectionInfo.GetDatabaseFileName();
                                }

                                // When creation or loading yields null, auxWasSuccessful stays
                                // false and nothing is attached. The plain Fill fallback after
                                // this block then runs.
                                if (auxDataInterface != null)
                                {
                                    // From here on, auxTable refers to the auxiliary database's
                                    // table. The GUID column and the key column checks in the join
                                    // loop therefore use that table's columns, not the
                                    // connection's.
                                    auxTable = auxDataInterface.GetFirstTableByType(Table.TableTypeEnum.AuxiliaryFieldsTable);

                                    try
                                    {
                                        // A relative database name is resolved against the folder
                                        // of the auxiliary definition file, not the data file. For
                                        // example, keys.db beside C:\t\survey.aux.bdix becomes
                                        // C:\t\keys.db.
                                        if (!Path.IsPathRooted(auxFileName))
                                        {
                                            auxFileName = Path.Combine(Path.GetDirectoryName(auxDataInterface.FileName), auxFileName);
                                        }

                                        // The auxiliary database is attached under the schema name
                                        // "aux". Single quotes in the path are doubled so the path
                                        // stays one SQL string literal. For example, O'Neil.db
                                        // becomes 'O''Neil.db'.
                                        dmlCommand.CommandText = string.Format("ATTACH DATABASE '{0}' AS {1};",
                                            auxFileName.Replace("'", "''"),
                                            _blaiseConnection.CommandBuilder.GetIdentifierString("aux"));

                                        // The ATTACH must succeed before the insert is rebuilt,
                                        // because the rebuilt statement writes into the attached
                                        // schema. A failed ATTACH goes straight to the catch below
                                        // and to the plain Fill fallback.
                                        connection.ExecuteNonQuery(dmlCommand, false);

                                        // The insert statement is rebuilt against auxDataInterface
                                        // so that the key rows go into the attached "aux" database
                                        // and not the main one.
                                        insertStatement = this.SelectCommand
                                            .GetInsertKeysStatement(sqlGuid, dmlCommand, record, tableAdapters, connection, auxDataInterface);

                                        // This time the statement is rendered to text and run
                                        // through the shared command. The first attempt instead
                                        // passed the statement object itself to ExecuteNonQuery.
                                        dmlCommand.CommandText = insertStatement.GetCommandText(dmlCommand);
                                        connection.ExecuteNonQuery(dmlCommand, false);

                                        auxWasSuccessful = true;
                                    }
                                    catch
                                    {
                                        auxWasSuccessful = false;
                                        // The select text is restored because
                                        // GetInsertKeysStatement may have changed it during the
                                        // failed attempt. The later Fill fallback reads
                                        // SelectCommand.CommandText.
                                        this.SelectCommand.CommandText = originalCommandText;
                                    }
                                }
                            }

                            // The joins, the delete and the relations all need the GUID-tagged key
                            // rows. They therefore run only after one of the two inserts
                            // succeeded.
                            if (auxWasSuccessful)
                            {
                                // select guid from the auxiliary table...
                                SelectStatementBase selectStatement = null;
                                // This builder comes from the pooled connection and creates the
                                // select and delete statements. The aux identifier is quoted by
                                // the connection-level builder instead.
                                CommandBuilderBase cb = connection.CommandBuilder;

                                // The primary key index is looked up once and kept on the adapter
                                // for later calls. If the main table has no PrimaryKey index,
                                // _primaryKey stays null and the join loop below dereferences it.
                                if (_primaryKey == null)
                                {
                                    // MainTable comes from the connection's interface, and only
                                    // its first index of type Primary is kept.
                                    Table mainTable = _blaiseConnection.DataInterface.MainTable;
                                    if (mainTable != null)
                                    {
                                        foreach (Index index in mainTable.Indexes.Values)
                                        {
                                            if (index.IndexType == Index.IndexTypeEnum.Primary)
                                            {
                                                _primaryKey = index;
                                                break;
                                            }
                                        }
                                    }
                                }

                                // count advances only for tables that are actually selected, so
                                // table types skipped by the switch do not use up an alias. With
                                // three data tables the aliases are t0, t1 and t2, whatever other
                                // tables lie between them.
                                int count = 0;
                                string tableAs = null;
                                string tableAlias = "DML";
                                // When an external auxiliary database is attached, the key table
                                // is addressed as aux.<table name> instead of by its own fully
                                // qualified name.
                                string auxFullyQualifiedName = auxTable.FullyQualifiedName;

                                if (auxDataInterface != null)
                                {
                                    // For example, an auxiliary fields table named AuxKeys is
                                    // addressed as aux.AuxKeys.
                                    auxFullyQualifiedName = string.Format("{0}.{1}", "aux", auxDataInterface.GetFirstTableByType(Table.TableTypeEnum.AuxiliaryFieldsTable).Name);
                                }

                                Join auxKeyJoin = null;

                                // The GUID column drives both the row filter of every select and
                                // the final delete. It comes from whichever auxiliary table
                                // auxTable refers to at this point.
                                Column GuidColumn = auxTable.Columns.GetFirstColumnByType(ColumnTypeEnum.GUID);

                                // Tables are visited catalog by catalog and schema by schema, in
                                // collection order. This order fixes the alias numbering and the
                                // order in which DataTables are added to the data set.
                                foreach (Catalog cat in _blaiseConnection.DataInterface.Catalogs.Values)
                                {
                                    foreach (Schema sch in cat.Schemas.Values)
                                    {
                                        foreach (Table currentTable in sch.Tables.Values)
                                        {
                                            // Only data-bearing table types are read. Each
                                            // selected table gets the alias t0, t1, ... in visit
                                            // order, while the auxiliary key table is always
                                            // aliased DML.
                                            int joinCount = 0;
                                            // The switch has no default. Table types not listed
                                            // are neither read nor cloned, and they get no alias.
                                            switch (currentTable.TableType)
                                            {
                                                case Table.TableTypeEnum.XDIData:
                                                case Table.TableTypeEnum.KeyInfo:
                                                case Table.TableTypeEnum.KeyInfoMemberTable:
                                                case Table.TableTypeEnum.FormInfo:
                                                case Table.TableTypeEnum.AuxiliaryFieldsMemberTable:
                                                case Table.TableTypeEnum.PreloadTable:
                                                case Table.TableTypeEnum.DataEntryTable:

                                                    // Create the select command
                                                    selectStatement = cb.CreateSelect();
                                                    // Each table gets its own command and select
                                                    // statement, and its rows are read into a separate
                                                    // DataTable.
                                                    IDbCommand selectCommand = connection.CreateCommand();
                                                    selectStatement.Command = selectCommand;

                                                    tableAs = "t" + count.ToString();

                                                    foreach (Column column in currentTable.Columns.Values)
                                                    {
                                                        // Every metadata column is selected with its table
                                                        // alias, for example t1.Region. Columns of the
                                                        // auxiliary table itself are not selected.
                                                        selectStatement.Select.Add(String.Format("{0}.{1}", tableAs, column.Name));
                                                    }

                                                    // The auxiliary table is the FROM source, and each
                                                    // data table is left-joined onto it. Under left
                                                    // outer join rules, every tagged key therefore
                                                    // yields a row, even where the data table has no
                                                    // match.
                                                    selectStatement.From.Add(auxFullyQualifiedName, tableAlias);

                                                    // Join the current table on the primary key columns it shares with the auxiliary table
                                                    joinCount = 0;
                                                    // Builds a left outer join from DML to the current
                                                    // table on each primary key column present in both
                                                    // tables. The first shared column creates the join
                                                    // and later ones add AND conditions. For example,
                                                    // key (Region, Id) gives DML.Region = t0.Region AND
                                                    // DML.Id = t0.Id. If no column is shared, auxKeyJoin
                                                    // keeps the value from the previous table.
                                                    foreach (Column column in _primaryKey.ColumnList)
                                                    {
                                                        // A key column counts only when both the data table
                                                        // and the auxiliary table contain it. A key column
                                                        // missing from either is skipped and does not
                                                        // advance joinCount.
                                                        if (currentTable.Columns.Contains(column.Name) && auxTable.Columns.Contains(column.Name))
                                                        {
                                                            if (joinCount == 0)
                                                            {
                                                                // The first shared key column creates a new Join for
                                                                // this table, replacing the one left over from the
                                                                // previous table.
                                                                auxKeyJoin = new Join(currentTable.FullyQualifiedName, tableAs, string.Format("{0}.{1}", tableAlias, column.Name), string.Format("{0}.{1}", tableAs, column.Name), JoinTypes.LeftOuterJoin);
                                                            }
                                                            else if (currentTable.Columns.Contains(column.Name))
                                                            {
                                                                auxKeyJoin.AddCondition(string.Format("{0}.{1}", tableAlias, column.Name), string.Format("{0}.{1}", tableAs, column.Name));
                                                            }
                                                            joinCount++;
                                                        }

                                                    }
                                                    // The finished join is added once all key conditions
                                                    // have been collected.
                                                    selectStatement.From.Add(auxKeyJoin);
                                                    // Restricts the rows to the keys tagged by this
                                                    // call's GUID, so rows left behind by other fills
                                                    // are not returned.
                                                    selectStatement.Where.And(new ConditionEqual(new Identifier(string.Format("{0}.{1}", tableAlias, GuidColumn.Name)), new Constant(sqlGuid.ToString())));

                                                    try
                                                    {
                                                        // Both branches make the same call. The attached
                                                        // database is reached through the aux-qualified
                                                        // table name already built into the statement.
                                                        if ((auxDataInterface != null))
                                                        {
                                                            dataTable = connection.ExecuteDataTable(selectStatement, false);
                                                        }
                                                        else
                                                        {
                                                            dataTable = connection.ExecuteDataTable(selectStatement, false);
                                                        }

                                                        // The DataTable is named after the metadata table.
                                                        // The relation step relies on this name to find the
                                                        // DataTable again.
                                                        dataTable.TableName = currentTable.Name;
                                                        ((ExclusiveDataSet)dataSet).DataSet.Tables.Add(dataTable);
                                                        // Cloning happens only after a successful read, so
                                                        // the cloned metadata matches the DataTables
                                                        // actually added.
                                                        CloneAndAddTable(dataSet.DataInterface, currentTable);
                                                    }
                                                    catch (System.Exception sqlEx)
                                                    {
                                                        // Only the message of the inner exception is kept.
                                                        // The original exception object is not attached.
                                                        throw new BlaiseDataProviderException(String.Format("Could not fill DataSet. The following error occured\r\n:{0}", sqlEx.Message));
                                                    }

                                                    count++;
                                                    break;
                                            }
                                        }
                                    }
                                }

                                // Delete the auxiliary data
                                try
                                {
                                    // The delete addresses the same table as the selects. It names
                                    // the GUID column without the DML alias, because the delete
                                    // statement gives the table no alias.
                                    DeleteStatementBase deleteStatement = cb.CreateDelete();
                                    deleteStatement.TableName = auxFullyQualifiedName;
                                    deleteStatement.Where.And(new ConditionEqual(new Identifier(GuidColumn.Name), new Constant(sqlGuid.ToString())));

                                    if ((auxDataInterface != null))
                                    {
                                        // With an attached database, the delete must run before
                                        // the detach, because the aux table is out of reach once
                                        // the database is detached.
                                        connection.ExecuteNonQuery(deleteStatement, false);

                                        IDbCommand detachDbCommand = connection.CreateCommand();
                                        detachDbCommand.CommandText = string.Format("DETACH DATABASE {0}", _blaiseConnection.CommandBuilder.GetIdentifierString("aux"));
                                        // The detach uses true for the second ExecuteNonQuery
                                        // argument, while every other call in this method passes
                                        // false.
                                        connection.ExecuteNonQuery(detachDbCommand, true);
                                    }
                                    else
                                    {
                                        connection.ExecuteNonQuery(deleteStatement, false);
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    throw new BlaiseDataProviderException(String.Format("Error while deleting from auxiliary table. The following error occured\r\n:{0}", e.Message));
                                }

                                #region Create relations

                                // FormInfo is the parent of every relation. Each child table must
                                // contain all primary key columns by name, and the child key
                                // column types are coerced to the parent's types, because
                                // DataRelation requires matching column types.
                                Table caseInfoTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                                DataTable guidTable = null;

                                if (caseInfoTable != null)
                                {
                                    // The FormInfo DataTable must have been filled by the join
                                    // loop. Otherwise an exception is thrown here, which the outer
                                    // catch rewraps with the fill message.
                                    if (((ExclusiveDataSet)dataSet).DataSet.Tables.Contains(caseInfoTable.Name) == true)
                                    {
                                        guidTable = ((ExclusiveDataSet)dataSet).DataSet.Tables[caseInfoTable.Name];
                                    }
                                    else
                                        throw new BlaiseDataProviderException("Error while building BlaiseDataSet. The internal DataSet does not contain a FormInfo table");

                                    // Parent columns follow the primary index's column order, and
                                    // the child arrays below are built in the same order.
                                    // DataRelation pairs parent and child columns by position, so
                                    // the two orders must agree.
                                    DataColumn[] primaryColumns = new DataColumn[_primaryKey.ColumnList.Count];

                                    for (int cnt = 0; cnt < _primaryKey.ColumnList.Count; cnt++)
                                    {
                                        // Each parent column is found by the index column's name.
                                        // A name missing from the FormInfo table leaves a null
                                        // entry in the array.
                                        primaryColumns[cnt] = guidTable.Columns[_primaryKey.ColumnList[cnt].Name];
                                    }

                                    DataTable curTable = null;

                                    // The relation step walks the cloned tables, which are exactly
                                    // those the join loop filled, in the same order.
                                    foreach (Table datatable in ((ExclusiveDataSet)dataSet).DataInterface.Catalogs[0].Schemas[0].Tables.Values)
                                    {
                                        curTable = null;
                                        DataColumn[] childPrimaryColumns = null;
                                        DataRelation relation = null;
                                        // FormInfo is not among these types, so it never becomes
                                        // its own child. Table types not listed get no relation.
                                        switch (datatable.TableType)
                                        {
                                            case Table.TableTypeEnum.XDIData:
                                            case Table.TableTypeEnum.KeyInfo:
                                            case Table.TableTypeEnum.KeyInfoMemberTable:
                                            case Table.TableTypeEnum.AuxiliaryFieldsMemberTable:
                                            case Table.TableTypeEnum.PreloadTable:
                                            case Table.TableTypeEnum.DataEntryTable:

                                                if (((ExclusiveDataSet)dataSet).DataSet.Tables.Contains(datatable.Name) == true)
                                                {
                                                    curTable = ((ExclusiveDataSet)dataSet).DataSet.Tables[datatable.Name];
                                                }
                                                else
                                                    throw new BlaiseDataProviderException(String.Format("Error while building BlaiseDataSet. The internal DataSet does not contain a table named {0}", datatable.Name));
                                                childPrimaryColumns = new DataColumn[_primaryKey.ColumnList.Count];

                                                for (int cnt = 0; cnt < _primaryKey.ColumnList.Count; cnt++)
                                                {
                                                    childPrimaryColumns[cnt] = curTable.Columns[_primaryKey.ColumnList[cnt].Name];
                                                    if (childPrimaryColumns[cnt].DataType != primaryColumns[cnt].DataType)
                                                    {
                                                        childPrimaryColumns[cnt].DataType = primaryColumns[cnt].DataType;
                                                        // Make sure the datatable also has the same type
                                                        curTable.Columns[_primaryKey.ColumnList[cnt].Name].DataType = childPrimaryColumns[cnt].DataType;
                                                    }
                                                }

                                                // The relation is named <FormInfo table>_<child
                                                // table>. Table names are unique within the data
                                                // set, so the relation names are unique too.
                                                relation = new DataRelation(String.Format("{0}_{1}", caseInfoTable.Name, datatable.Name), primaryColumns, childPrimaryColumns);
                                                ((ExclusiveDataSet)dataSet).DataSet.Relations.Add(relation);
                                                break;

                                            case Table.TableTypeEnum.FormInfoTableView:
                                                // Views of the FormInfo table are linked only for
                                                // non-generic interfaces.
                                                if (!destinationDataInterface.IsGeneric)
                                                {
                                                    if (((ExclusiveDataSet)dataSet).DataSet.Tables.Contains(datatable.Name) == true)
                                                    {
                                                        curTable = ((ExclusiveDataSet)dataSet).DataSet.Tables[datatable.Name];
                                                    }
                                                    else
                                                        throw new BlaiseDataProviderException(String.Format("Error while building BlaiseDataSet. The internal DataSet does not contain a table named {0}", datatable.Name));
                                                    childPrimaryColumns = new DataColumn[_primaryKey.ColumnList.Count];

                                                    for (int cnt = 0; cnt < _primaryKey.ColumnList.Count; cnt++)
                                                    {
                                                        childPrimaryColumns[cnt] = curTable.Columns[_primaryKey.ColumnList[cnt].Name];
                                                        if (childPrimaryColumns[cnt].DataType != primaryColumns[cnt].DataType)
                                                        {
                                                            childPrimaryColumns[cnt].DataType = primaryColumns[cnt].DataType;
                                                            // Make sure the datatable also has the same type
                                                            curTable.Columns[_primaryKey.ColumnList[cnt].Name].DataType = childPrimaryColumns[cnt].DataType;
                                                        }
                                                    }

                                                    relation = new DataRelation(String.Format("{0}_{1}", caseInfoTable.Name, datatable.Name), primaryColumns, childPrimaryColumns);
                                                    ((ExclusiveDataSet)dataSet).DataSet.Relations.Add(relation);
                                                }
                                                break;
                                        }
                                    }
                                }

                                #endregion
                            }

                            // The completion entry is written whether or not the auxiliary route
                            // succeeded. When it failed, the plain Fill below still runs after
                            // this entry.
                            if (_blaiseConnection.DoSqlLog)
                            {
                                _blaiseConnection.AddToSqlLog(String.Format("BlaiseDataAdapter FillDataSet() executed: Guid {0}", sqlGuid.ToString()));
                            }
                        }
                        catch (System.Exception e)
                        {
                            throw new BlaiseDataProviderException(String.Format("Could not fill BlaiseDataSet. The following error occured\r\n:{0}", e.Message));
                        }
                    }

                    // This is the fallback when the auxiliary table route is unavailable or
                    // failed: a plain Fill of the first FormInfo table, or failing that the first
                    // XDIData table. With neither present, the method throws.
                    if (!auxWasSuccessful)
                    {
                        table = _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);

                        if (table != null)
                        {
                            dataTable = new System.Data.DataTable();
                            dataTable.TableName = table.Name;
                            // The fallback uses SelectCommand.CommandText as it stands after the
                            // auxiliary attempt. The inner catch restores that text when the
                            // external attempt fails.
                            Fill(dataTable);
                            ((ExclusiveDataSet)dataSet).DataSet.Tables.Add(dataTable);
                            CloneAndAddTable(((ExclusiveDataSet)dataSet).DataInterface, table);
                        }
                        else
                        {
                            table = _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);
                            if (table != null)
                            {
                                dataTable = new System.Data.DataTable();
                                dataTable.TableName = table.Name;
                                Fill(dataTable);
                                ((ExclusiveDataSet)dataSet).DataSet.Tables.Add(dataTable);
                                CloneAndAddTable(dataSet.DataInterface, table);
                            }
                            else
                            {
                                throw new NotImplementedException("ReadRecord has not been implemented yet for a data interface with this data partition type");
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a BlaiseDataSet containing records based on the specified DataTable
        /// </summary>
        /// <returns>A BlaiseDataSet containing records based on the specified DataTable</returns>
        public IDataSet GetBlaiseDataSet()
        {
            IDataSet dataSet = null;
            PooledTableAdapters pooledTableAdapters = null;
            PooledConnection pooledConnection = null;

            try
            {
                // ConnectionOpen adopts the select command's connection when the field is unset,
                // so an adapter given only a command works here. A closed connection ends in the
                // else branch.
                if (ConnectionOpen())
                {
                    if (this.SelectCommand == null)
                    {
                        // This check comes after ConnectionOpen, so a closed connection is
                        // reported before a missing command.
                        throw new BlaiseDataProviderException("Cannot retrieve BlaiseDataSet. No select command specified");
                    }

                    // Both pooled objects come from the one connection and are handed to
                    // FillDataSet. The table adapters are passed on to GetInsertKeysStatement
                    // there.
                    pooledConnection = _blaiseConnection.GetPooledConnection();
                    pooledTableAdapters = _blaiseConnection.GetTableAdapters();

                    // Exclusive access mode gets an ExclusiveDataSet, and every other mode a
                    // SharedDataSet. Both are built on the connection's interface with false as
                    // the second argument.
                    if (_blaiseConnection.ConnectionStringBuilder.AccessMode == AccessModeEnum.Exclusive)
                    {
                        dataSet = new ExclusiveDataSet(_blaiseConnection.DataInterface, false);
                    }
                    else
                    {
                        dataSet = new SharedDataSet(_blaiseConnection.DataInterface, false);
                    }

                    // A null pooled connection is passed on as a null ConnectionBase.
                    FillDataSet(dataSet, pooledTableAdapters, pooledConnection == null ? null : pooledConnection.ConnectionBase);
                    // Extended properties are added after the fill. The select command's limits
                    // are compared with the data set's record count, and the surplus record is
                    // dropped if needed.
                    AddExtendedProperties(dataSet);
                }
                else
                {
                    throw new BlaiseDataProviderException("Connection must be open");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The pooled adapters and connection are released on both success and failure. The
                // returned data set keeps no reference to them.
                if (pooledTableAdapters != null)
                {
                    // The table adapters are released before the connection they were taken with.
                    pooledTableAdapters.Dispose();
                }

                if (pooledConnection != null)
                {
                    pooledConnection.Dispose();
                }
            }

            // Null is not returned here: an unopened connection or a missing select command throws
            // before this point.
            return dataSet;
        }

        /// <summary>
        /// Adds or refreshes rows in the DataTable to match those in the data source.
        /// </summary>
        /// <param name="dataTable">A DataTable to fill with records and, if necessary, schema.</param> 
        /// <returns>The number of rows successfully added to or refreshed in the DataTable.</returns>
        public int Fill(System.Data.DataTable dataTable)
        {
            int rowsAdded = 0;

            PooledConnection connection = null;

            try
            {
                // The pooled connection is held across the base Fill and is used only for the
                // cleanup command afterwards. The base Fill itself runs the select command on the
                // command's own connection.
                connection = _blaiseConnection.GetPooledConnection();
            
                // Both branches do the same work. The logged one also times the base Fill, the
                // extended properties and the cleanup, and writes start and end entries tagged
                // with a new GUID.
                if (_blaiseConnection.DoSqlLog)
                {
                    Stopwatch watch = new Stopwatch();
                    Guid guid = Guid.NewGuid();

                    _blaiseConnection.AddToSqlLog(String.Format("Executing BlaiseDataAdapter Fill(DataTable): Guid {0}\r\n{1}", guid.ToString(), SelectCommand.CommandText));
                    watch.Start();
                    // The count is what the base adapter added or refreshed, and nothing lowers it
                    // afterwards. For example, with LimitSpecified 10 and LimitUsed 11, an 11-row
                    // result returns 11, even though AddExtendedProperties deletes the last row.
                    rowsAdded = base.Fill(dataTable);
                    AddExtendedProperties(dataTable);

                    // The cleanup runs only after a successful base Fill. If Fill throws, the
                    // cleanup command is skipped, and only the pooled connection is released.
                    if (connection != null)
                    {
                        CleanUp(connection.ConnectionBase);
                    }

                    watch.Stop();
                    _blaiseConnection.AddToSqlLog(String.Format("BlaiseDataAdapter Fill(DataTable) executed: Guid {0}\r\nTime elapsed: {1}", guid.ToString(), watch.Elapsed.ToString()));
                }
                else
                {
                    rowsAdded = base.Fill(dataTable);
                    AddExtendedProperties(dataTable);

                    if (connection != null)
                    {
                        CleanUp(connection.ConnectionBase);
                    }
                }
            }
            finally
            {
                if (connection != null)
                {
                    connection.Dispose();
                }
            }

            return rowsAdded;
        }

        /// <summary>
        /// Records whether the fill reached the end of the selection. The command fetches LimitUsed
        /// rows while the caller asked for LimitSpecified. If the row count is at most
        /// LimitSpecified, everything was read. If exactly LimitUsed rows came back and LimitUsed
        /// is larger, the extra probe row is deleted. For example, with a limit of 10 and 11
        /// fetched: 11 rows means more exist, so row 11 is removed and the flag is false; 7 rows
        /// gives a flag of true.
        /// </summary>
        void AddExtendedProperties(DataTable dataTable)
        {
            // Without a select command neither property is added, so readers of the table must
            // allow both keys to be missing.
            if (this.SelectCommand != null)
            {
                SchemaTable metaData = this.SelectCommand.SchemaTable;
                // ExtendedProperties is a Hashtable-based collection whose Add requires the key to
                // be absent. A DataTable can therefore pass through here only once, and a second
                // Fill into the same table throws at this line.
                dataTable.ExtendedProperties.Add(Constants.SCHEMATABLENAME, metaData);

                // Find out if all records have been read

                // Take a record more then specified in the SelectCommand,
                // If after the Fill there are that many records, there might be more records,
                // unless those limits were not specified.
                // If there are less records than the Limit, all records have been read

                bool containsAllRecordsInSelection = false;
                // With no LimitUsed or no LimitSpecified, the flag stays false even when every row
                // was read.
                int? limit = this.SelectCommand.LimitUsed;
    
                if (limit != null)
                {
                    int? limitSpecified = this.SelectCommand.LimitSpecified;
                    
                    if(limitSpecified != null)
                    {
                        int actualFillCount = dataTable.Rows.Count;

                        if ((actualFillCount <= limitSpecified) && (limitSpecified != null))
                        {
                            containsAllRecordsInSelection = true;
                        }

                        if (!containsAllRecordsInSelection)
                        {
                            if (limit > limitSpecified && (limitSpecified != null))
                            {
                                // Only an exact count of LimitUsed triggers the delete. For
                                // example, with LimitSpecified 10 and LimitUsed 12, a result of 11
                                // rows keeps every row and leaves the flag false, while 12 rows
                                // delete only the twelfth.
                                if (actualFillCount == limit)
                                {
                                    // One record too many was read; remove the last row from the datatable.
                                    dataTable.Rows[actualFillCount - 1].Delete();
                                }
                            }
                        }
                    }
                }

                // The flag is added after any deletion, so it describes the trimmed table.
                dataTable.ExtendedProperties.Add(Constants.CONTAINS_ALL_RECORDS_IN_SELECTION, containsAllRecordsInSelection);
            }
        }

        /// <summary>
        /// Same rule as the DataTable overload, counted in records. The surplus record is located
        /// as the last record along the "PRIMARY" key, or along [FORMID] when there is no such key
        /// and form IDs are supported. If neither exists, nothing is removed.
        /// </summary>
        void AddExtendedProperties(IDataSet blaiseDataSet)
        {
            // Unlike the DataTable overload, no schema table is stored here. The flag is added to
            // the inner DataSet rather than to a table.
            if (this.SelectCommand != null)
            {
                // Take a record more than specified in the SelectCommand,
                // If after the Fill there are that many records, there might be more records,
                // unless those limits were not specified.
                // If there are less records than the Limit, all records have been read

                bool containsAllRecordsInSelection = false;
                int? limit = this.SelectCommand.LimitUsed;

                if (limit != null)
                {
                    int? limitSpecified = this.SelectCommand.LimitSpecified;

                    if (limitSpecified != null)
                    {
                        // The count is the data set's RecordCount, not the row count of any single
                        // DataTable.
                        int actualFillCount = blaiseDataSet.RecordCount;

                        if ((actualFillCount <= limitSpecified) && (limitSpecified != null))
                        {
                            containsAllRecordsInSelection = true;
                        }

                        DataRow record = null;

                        if (!containsAllRecordsInSelection)
                        {
                            if (limit > limitSpecified && (limitSpecified != null))
                            {
                                if (actualFillCount == limit)
                                {
                                    // One record too many was read; remove the last record from the dataset.
                                    if (blaiseDataSet.DataModel.Keys.IndexOf("PRIMARY") >= 0)
                                    {
                                        record = blaiseDataSet.Navigate(NavigationTypeEnum.Last, "PRIMARY", null);
                                    }
                                    else if (blaiseDataSet.DataInterface.SupportsFormIDs)
                                    {
                                        record = blaiseDataSet.Navigate(NavigationTypeEnum.Last, "[FORMID]", null);
                                    }
                                    
                                    // Neither key path applies when the model has no PRIMARY key
                                    // and form IDs are not supported. The surplus record then
                                    // stays in the data set, and the flag is still false.
                                    if (record != null)
                                    {
                                        (blaiseDataSet as ExclusiveDataSet).DeleteRecord(record);
                                    }
                                }
                            }
                        }
                    }
                }

                ((ExclusiveDataSet)blaiseDataSet).DataSet.ExtendedProperties.Add(Constants.CONTAINS_ALL_RECORDS_IN_SELECTION, containsAllRecordsInSelection);
            }
        }

        /// <summary>
        /// Runs the command's optional cleanup statement after a fill. Both a null connection and a
        /// null select command are tolerated.
        /// </summary>
        void CleanUp(ConnectionBase connectionBase)
        {
            if (connectionBase != null && this.SelectCommand != null)
            {
                // The cleanup command is read from the current select command, so it changes
                // whenever SelectCommand is replaced.
                IDbCommand cleanUp = this.SelectCommand.CleanUpCommand;
                if (cleanUp != null)
                {
                    connectionBase.ExecuteNonQuery(cleanUp, true);
                }
            }
        }

        /// <summary>
        /// Fills the DataSet through the base adapter. Use the method Fill(DataTable dataTable) to get the number of rows.
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns>Always 0.</returns>
        public override int Fill(System.Data.DataSet dataSet)
        {
            // ConnectionOpen may adopt the select command's connection here. Unlike
            // Fill(DataTable), this overload adds no extended properties and runs no cleanup
            // command.
            if (ConnectionOpen())
            {
                base.Fill(dataSet);
            }
            else
            {
                throw new BlaiseDataProviderException("Connection must be open");
            }

            
            return 0;
        }

        /// <summary>
        /// Gets or sets an SQL statement used to select records in the data set.
        /// </summary>
        new public BlaiseCommand SelectCommand
        {
            // The cast requires the base property to hold a BlaiseCommand or null. A different
            // DbCommand set through the base class makes this getter throw an
            // InvalidCastException.
            get { return (BlaiseCommand)base.SelectCommand; }
            set
            {
                // Setting SelectCommand also replaces the adapter's connection, so a null value
                // throws here before the base property is set.
                _blaiseConnection = value.Connection;
                base.SelectCommand = value;
            }
        }

        /// <summary>
        /// Writes data to the internal Blaise DataInterface, based on the values of the keyfields and the streamdata.
        /// </summary>
        /// <param name="keyFields">A list of fields and their values used to determine the primary key value.</param>
        /// <param name="recordData">The actual case data.</param>
        /// <param name="validationStatus">The validation status of the case.</param>
        /// <param name="dataEntryStatus">Indicates the record status such as partial or full.</param>
        /// <param name="activeMode">Indicates the mode the record was created in.</param>
        /// <param name="formID">Optional, either the FormID will retrieved from the internal datamodel, or this formID will be used</param>
        /// <returns>The FormID of the updated record</returns>
        public int Update(IEnumerable<IFieldData> keyFields, int? formID, ValidationStatus validationStatus, byte[] recordData, string dataEntryStatus = "", string activeMode = "")
        {
            // CheckState throws for a missing or closed connection before any pooled resource is
            // taken.
            CheckState();

            // A null list becomes empty. The primary key filter in the stream path then finds no
            // fields, and key lookups run with none.
            if (keyFields == null)
            {
                keyFields = new List<IFieldData>();
            }

            // -1 is returned when no writer runs, for example for record-stream storage whose
            // format is not RDBMS.
            int returnValue = -1;

            if (_blaiseConnection == null)
            {
                throw new BlaiseDataProviderException("Error while updating. Connection has not been assigned.");
            }

            // The using blocks dispose the pooled connection and the table adapters whether the
            // write returns or throws.
            using (PooledConnection currentConnection = _blaiseConnection.GetPooledConnection())
            {
                // GetPooledConnection returns null for data formats without a database connection,
                // and these are rejected here.
                if (currentConnection == null)
                {
                    throw new BlaiseDataProviderException("Error while updating record data. Unsupported data format.");
                }

                using (PooledTableAdapters currentPooledTableAdapters = _blaiseConnection.GetTableAdapters())
                {
                    // Stream-capable interfaces are written only when their format is RDBMS. Other
                    // stream-capable formats leave the result at -1 and write nothing.
                    if (_blaiseConnection.DataInterface.SupportsRecordStreams)
                    {
                        if (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
                        {
                            // The single-record stream write returns the FormInfo form ID, or -1
                            // on paths that set none.
                            returnValue = UpdateStreamBasedStorage(keyFields, formID, validationStatus, recordData, currentPooledTableAdapters, currentConnection, dataEntryStatus, activeMode);
                        }
                    }
                    else
                    {
                        returnValue = UpdateSingleTableDataFile(keyFields, formID, validationStatus, recordData, currentPooledTableAdapters, currentConnection);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the records to the internal Blaise DataInterface
        /// </summary>
        /// <param name="records">A List of records that are to be updated.</param>
        /// <param name="insertOnly">Do not update if an existing record is found, but insert a new record instead.</param>
        /// <returns>Always null.</returns>
        public IEnumerable<int> Update(List<IDataRecord> records, bool insertOnly = false)
        {
            IEnumerable<int> resultCount = null;

            if (records != null)
            {
                // CheckState runs only for a non-null list, so a null list returns null even on a
                // closed connection.
                CheckState();

                switch (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType)
                {
                    // Database storage takes no prebuilt data records through this overload. The
                    // call returns null without writing.
                    case DataFormatTypeEnum.RDBMS:
                        break;

                    case DataFormatTypeEnum.Internal:
                        // Internal format goes to the XML writer with no forced append, so
                        // AppendFile decides between appending and overwriting.
                        UpdateXMLFile(records, false);
                        break;

                    case DataFormatTypeEnum.Delimited:
                        // Delimited format writes the records as given, without decoding any
                        // stream.
                        UpdateTextFile(records);
                        break;

                    case DataFormatTypeEnum.Unknown:
                        // Unknown format is rejected after CheckState, before anything is written.
                        throw new BlaiseDataProviderException("Error while updating record data. Unknown data format.");
                }
            }

            return resultCount;
        }


        /// <summary>
        /// Anwsers the question: does a record with the same primary key already exist.
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public bool PrimaryKeyExists(IRecordData record)
        {
            // Returns false without touching the database when the record is null, the data model
            // has no "PRIMARY" key, or there is no FormInfo table. An existing case is one for
            // which the FormInfo adapter would choose Update.
            if (record != null && _blaiseConnection.DataModel.Keys.IndexOf("PRIMARY") > -1 && _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo) != null)
            {
                using (PooledConnection currentConnection = _blaiseConnection.GetPooledConnection())
                {
                    using (PooledTableAdapters currentPooledTableAdapters = _blaiseConnection.GetTableAdapters())
                    {
                        // -1 is used as the data model key when there is no data model info
                        // adapter.
                        long dmKey = -1;
                        if (currentPooledTableAdapters.DataModelInfoTableAdapter != null)
                        {
                            dmKey = currentPooledTableAdapters.DataModelInfoTableAdapter.GetDataModelKey(currentConnection.ConnectionBase);
                        }

                        // A record without a form ID is looked up with -1, so only its key fields
                        // can match.
                        long formID = -1;

                        if (record.FormID.HasValue)
                        {
                            formID = record.FormID.Value;
                        }

                        // DetermineUpdateKind receives all of the record's fields, not only the
                        // primary key fields that the update paths pass.
                        return currentPooledTableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dmKey, formID, record.Fields, currentConnection.ConnectionBase) == UpdateKindEnum.Update;  
                    }
                } 
            }
            return false;   
        }

        /// <summary>
        /// Anwsers the question: does a record with the same formid already exist.
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public bool FormIDExists(IRecordData record)
        {
            // Form IDs of zero or below are never looked up and give false.
            if (record != null && record.FormID != null && record.FormID > 0 && _blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo) != null)
            {
                using (PooledConnection currentConnection = _blaiseConnection.GetPooledConnection())
                {
                    using (PooledTableAdapters currentPooledTableAdapters = _blaiseConnection.GetTableAdapters())
                    {
                        // This DetermineUpdateKind overload takes only the form ID, so neither the
                        // key fields nor the data model key play any part.
                        return currentPooledTableAdapters.FormInfoTableAdapter.DetermineUpdateKind(record.FormID.Value, currentConnection.ConnectionBase) == UpdateKindEnum.Update;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Writes the records to the internal Blaise DataInterface
        /// </summary>
        /// <param name="records"></param>
        /// <param name="insertOnly">Forces an insert, even if a record with the same keys is found.</param>
        /// <returns>For database storage the return values of the individual record updates, -1 if the record has not been updated; otherwise null.</returns>
        public IEnumerable<int> Update(List<IRecordData> records, bool insertOnly = false, bool enforceAppendFile = false, bool blaise4CompatibleXml = false, IHierarchicalRecord dataRecord = null, bool renew = true)
        {
            IEnumerable<int> resultCount = null;

            if (records != null)
            {
                CheckState();

                DataFormatTypeEnum dataFormatTypeEnum = _blaiseConnection.DataInterface.ConnectionInfo.DataFormatType;

                switch (dataFormatTypeEnum)
                {
                    case DataFormatTypeEnum.RDBMS:
                        PooledTableAdapters currentPooledTableAdapters = null;
                        // The pooled connection is taken before the try, so it is disposed only if
                        // this call returns normally. Inside the try, both pooled objects are
                        // disposed in the finally.
                        PooledConnection currentConnection = _blaiseConnection.GetPooledConnection();
                        try
                        {
                            currentPooledTableAdapters = _blaiseConnection.GetTableAdapters();

                            // Stream support in the target picks the writer: the FormInfo-based
                            // path for streams, otherwise the flat-table path, which decodes each
                            // stream.
                            if (_blaiseConnection.DataInterface.SupportsRecordStreams)
                            {
                                // insertOnly and renew reach the per-record path. There, renew set
                                // to false lets cases whose key already exists be skipped.
                                resultCount = UpdateStreamBasedStorage(records, currentPooledTableAdapters, currentConnection, insertOnly, renew);
                            }
                            else
                            {
                                // The flat-table path applies insertOnly and renew to the first
                                // flat table's existence check.
                                resultCount = UpdateSingleTableDataFile(records, currentPooledTableAdapters, currentConnection, insertOnly, renew);
                            }

                            // Returning from inside the try still runs the finally, so both pooled
                            // objects are released after the result list is complete.
                            return resultCount;
                        }
                        finally
                        {
                            if (currentPooledTableAdapters != null)
                            {
                                currentPooledTableAdapters.Dispose();
                            }

                            if (currentConnection != null)
                            {
                                currentConnection.Dispose();
                            }

                        }

                    case DataFormatTypeEnum.Internal:
                        // When given, dataRecord becomes the record that the XML writer fills for
                        // every stream. Null makes the writer take one from the connection.
                        UpdateXMLFile(records, enforceAppendFile, blaise4CompatibleXml, dataRecord);
                        break;

                    case DataFormatTypeEnum.Delimited:
                        // The same argument is cast to IDataRecord for the text writer, so a
                        // non-null value must implement both interfaces. Null lets the writer take
                        // a record from the connection.
                        UpdateTextFile(records, enforceAppendFile, (IDataRecord)dataRecord);
                        break;

                    case DataFormatTypeEnum.Unknown:
                        throw new BlaiseDataProviderException("Error while updating record data. Unknown data format.");
                }
            }

            // Only the RDBMS branch returns a list; the file formats return null.
            return resultCount;
        }

        /// <summary>
        /// Writes one record stream inside a single transaction. The order is fixed: first the data
        /// model key and the trigram numbering, then the FormInfo row that yields the form ID, then
        /// every dependent table keyed by that form ID and by the FormInfo begin stamps. Any
        /// failure rolls back all tables.
        /// </summary>
        private int UpdateStreamBasedStorage(IEnumerable<IFieldData> keyFields, int? formID, ValidationStatus validationStatus, byte[] recordData, PooledTableAdapters tableAdapters, PooledConnection connection, string dataEntryStatus = "", string activeMode = "")
        {
            // Created by the first InitDataRecord call and disposed in finally. Later calls find
            // it set and skip reloading, so the stream is decoded at most once per call.
            IDataRecord dataRecord = null;

            // dmKey stays -1 without a data model info adapter. formInfoKey stays -1 on the
            // undefined-partition path, and that -1 becomes the return value.
            int dmKey = -1;
            int formInfoKey = -1;

            try
            {
                // The transaction opens before the data model key lookup, so the trigram numbering
                // update also rolls back on failure.
                connection.ConnectionBase.BeginTransaction();

                if (tableAdapters.DataModelInfoTableAdapter != null)
                {
                    // GetDataModelKey runs inside the transaction opened above.
                    dmKey = tableAdapters.DataModelInfoTableAdapter.GetDataModelKey(connection.ConnectionBase);
                }

                if (tableAdapters.TrigramNumberTableAdapter != null)
                {
                    tableAdapters.TrigramNumberTableAdapter.Update(dmKey, connection.ConnectionBase);
                }

                // deleteKeys stays false throughout and is passed unchanged to each adapter.
                bool deleteKeys = false;
                int updateProgressCounter = 0;

                UpdateKindEnum updateKind;

                // updateProgressCounter is 0 at this point, so this always reports "record 1 of 1"
                // when a handler is attached.
                if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                {
                    OnUpdateProgress(new ProgressEventArgs(1, 1, string.Format("Updating record {0} of {1}", 1, 1)));
                }

                // Key handling is decided by the connection's data model, not by which fields the
                // caller sent.
                bool datamodelHasPrimaryKey = _blaiseConnection.DataModel.Keys.IndexOf("PRIMARY") >= 0;

                updateKind = UpdateKindEnum.Insert;
                // Guid.Empty is passed for keyed cases. A new GUID is generated only for keyless
                // ones.
                Guid updateGUID = Guid.Empty;

                IEnumerable<IFieldData> primaryKeyFields = null;

                // Getting mainfields from a key is not guaranteed to return only mainfields, so assume the provided keyfields are the master keyfields.
                IUpdateRecord upr = PritaNor.Blaise.Runtime.RulesEngine.DataFactory.CreateUpdateRecord();
                // Only fields that resolve to primary key fields in the connection's own data
                // record are kept, whatever the caller sends. Unknown names are dropped, so an
                // empty result means no key match is possible.
                foreach (IFieldData f in keyFields)
                {
                    try
                    {
                        // Do not trust user input - Get the field from the DataRecord and test IsPrimaryKey
                        if (((IDataField)_blaiseConnection.DataInterface.DataRecord.GetField(f.Name)).IsPrimaryKeyField)
                        {
                            upr.Fields.AddCopyOf(f);
                        }
                    }
                    catch
                    {
                        // Fields that cannot be resolved are skipped.
                    }
                }

                primaryKeyFields = upr.Fields;

                // Without data partitions, the first flat table decides Insert or Update for all
                // flat tables, and the form ID stays -1.
                if (_blaiseConnection.DataInterface.DataPartitionType == DataPartitionTypeEnum.Undefined)
                {
                    // cnt limits the existence check to the first flat table, and every flat table
                    // then gets the same update kind.
                    int cnt = 0;

                    foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                    {
                        if (cnt == 0)
                        {
                            // The first flat adapter is cast to FlatDataTableAdapter to reach
                            // DetermineUpdateKind, so it must be of that type.
                            updateKind = ((FlatDataTableAdapter)baseTableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                        }
                        if (dataRecord == null)
                        {
                            InitDataRecord(ref dataRecord, recordData);
                        }

                        // On this path, flat tables get the caller's keyFields unfiltered, -1 for
                        // both keys, and no begin stamps.
                        baseTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                        cnt++;
                    }
                }
                else
                {
                    // With a case info table, a data model without a primary key gets a new GUID
                    // and a form ID is allocated for it. With a key, the form ID is found from the
                    // key fields and Insert or Update is decided from it.
                    if (tableAdapters.CaseInfoTableAdapter != null)
                    {
                        // Keyless data models never look for an existing case on this branch. Each
                        // call takes a new GUID and with it a new form ID.
                        if (!datamodelHasPrimaryKey)
                        {
                            updateGUID = Guid.NewGuid();
                            // With a fresh GUID, GetFormID yields the form ID for a new keyless
                            // case, and updateKind stays Insert.
                            formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dmKey, updateGUID, connection.ConnectionBase);
                            tableAdapters.FormInfoTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, recordData, validationStatus, deleteKeys, updateKind, connection.ConnectionBase, dataEntryStatus, activeMode);
                        }
                        else
                        {
                            // The form ID is looked up from the filtered key fields first. The
                            // update kind is then decided from that ID and the same keys.
                            formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dmKey, primaryKeyFields, connection.ConnectionBase);
                            updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dmKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                            // FormInfo receives the raw stream and the caller's full keyFields
                            // rather than the filtered set.
                            tableAdapters.FormInfoTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, recordData, validationStatus, deleteKeys, updateKind, connection.ConnectionBase, dataEntryStatus, activeMode);
                        }
                    }
                    else if (tableAdapters.FormInfoTableAdapter != null)
                    {
                        if (datamodelHasPrimaryKey)
                        {
                            // With only a FormInfo table, the row is written first and the form ID
                            // is read back by key afterwards, because it may not exist before an
                            // insert.
                            updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dmKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                            tableAdapters.FormInfoTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, recordData, validationStatus, deleteKeys, updateKind, connection.ConnectionBase, dataEntryStatus, activeMode);
                            formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(dmKey, primaryKeyFields, connection.ConnectionBase);
                        }
                        else
                        {
                            updateGUID = Guid.NewGuid();
                            // Without a primary key, a positive caller form ID selects an existing
                            // case. Otherwise a new row is inserted under a fresh GUID. In both
                            // cases the form ID is then read back by that GUID.
                            if (formID != null && formID.Value > 0)
                            {
                                // The existence check by form ID decides between Update and Insert
                                // for that ID.
                                updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(formID.Value, connection.ConnectionBase);
                                tableAdapters.FormInfoTableAdapter.Update(dmKey, formID.Value, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, recordData, validationStatus, deleteKeys, updateKind, connection.ConnectionBase, dataEntryStatus, activeMode);
                            }
                            else
                            {
                                // A null, zero or negative form ID sends -1 as the form ID, with
                                // updateKind Insert.
                                tableAdapters.FormInfoTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, recordData, validationStatus, deleteKeys, updateKind, connection.ConnectionBase, dataEntryStatus, activeMode);
                            }
                            formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(updateGUID, connection.ConnectionBase);
                        }
                    }

                    // The dependent tables take BeginStamp and OldBeginStamp from the FormInfo
                    // adapter's last Update, so they must run after it. The record stream is
                    // decoded lazily, only when the first of these tables needs it.
                    if (tableAdapters.FormInfoTableAdapter != null)
                    {
                        // Each dependent adapter receives the decoded record, the form ID found
                        // above and the same update kind that FormInfo was written with.
                        if (tableAdapters.KeyInfoTableAdapter != null)
                        {
                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }
                            tableAdapters.KeyInfoTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }
                        if (tableAdapters.InDepthTableAdapter != null)
                        {
                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }
                            tableAdapters.InDepthTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }

                        // Fields with properties
                        if (tableAdapters.FieldPropertyTableAdapter != null)
                        {
                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }
                            tableAdapters.FieldPropertyTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }

                        // Flat tables are written after field properties and before check info, in
                        // the same order the batch per-record path uses.
                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }
                            baseTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }
                        if (tableAdapters.CheckInfoTableAdapter != null)
                        {
                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }
                            tableAdapters.CheckInfoTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }

                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                        {
                            if (dataRecord == null)
                            {
                                InitDataRecord(ref dataRecord, recordData);
                            }
                            baseTableAdapter.Update(dmKey, formInfoKey, keyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }
                    }
                }

                // Commit follows the last adapter call, so the case is committed only as a whole.
                connection.ConnectionBase.CommitTransaction();

                if (OnUpdateProgress != null)
                {
                    // Completion is reported only after the commit succeeded.
                    OnUpdateProgress(new ProgressEventArgs(1, 1, "Update completed"));
                }
            }
            catch (System.Exception e)
            {
                if (OnUpdateProgress != null)
                {
                    OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                }

                // Progress listeners are told about the failure before rollback, and then the
                // exception propagates.
                connection.ConnectionBase.RollbackTransaction();
                throw e;
            }
            finally
            {
                // The pooled data record is returned to its pool whether the update succeeded or
                // failed.
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }

            // Returns the FormInfo form ID, or -1 when no form ID step ran.
            return formInfoKey;
        }

        /// <summary>
        /// Writes all records in one transaction. One failed record rolls back every record before
        /// it. The data model key and the trigram numbering are computed once for the batch.
        /// </summary>
        private IEnumerable<int> UpdateStreamBasedStorage(List<IRecordData> records, PooledTableAdapters tableAdapters, PooledConnection connection, bool insertOnly = false, bool renew = true)
        {
            List<int> resultCount = null;

            if (records != null)
            {
                resultCount = new List<int>(records.Count);

                try
                {
                    // One transaction covers the whole batch, including the data model key lookup
                    // and the trigram numbering update.
                    connection.ConnectionBase.BeginTransaction();

                    int dmKey = -1;

                    if (tableAdapters.DataModelInfoTableAdapter != null)
                    {
                        dmKey = tableAdapters.DataModelInfoTableAdapter.GetDataModelKey(connection.ConnectionBase);
                    }

                    if (tableAdapters.TrigramNumberTableAdapter != null)
                    {
                        tableAdapters.TrigramNumberTableAdapter.Update(dmKey, connection.ConnectionBase);
                    }

                    int updateProgressCounter = 0;
                    int result;
                    // Computed once and passed to each record, since it depends only on the
                    // connection's data model.
                    bool datamodelHasPrimaryKey = _blaiseConnection.DataModel.Keys.IndexOf("PRIMARY") >= 0;

                    foreach (IRecordData currentRecord in records)
                    {
                        // Progress is reported for records 0, 50, 100, and so on, and then once
                        // more at completion.
                        if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                        {
                            // For example, a batch of 120 records reports 0 of 120, 50 of 120 and
                            // 100 of 120, then the final 120 of 120 after commit.
                            OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, records.Count, string.Format("Updating record {0} of {1}", updateProgressCounter, records.Count)));
                        }

                        // Each entry is the per-record form ID, or -1 when the record returned
                        // early or had no form ID step.
                        result = UpdateStreamBasedStorage(currentRecord, tableAdapters, connection, dmKey, datamodelHasPrimaryKey, insertOnly, renew);
                        resultCount.Add(result);
                        updateProgressCounter++;
                    }

                    connection.ConnectionBase.CommitTransaction();

                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(records.Count, records.Count, "Data has been updated."));
                    }
                }
                catch (System.Exception e)
                {
                    if (OnUpdateProgress != null)
                    {
                        // The failure message carries the full exception text rather than only the
                        // message, as the single-record path uses.
                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.ToString())));
                    }

                    connection.ConnectionBase.RollbackTransaction();

                    // throw without an argument rethrows the original exception with its stack
                    // trace.
                    throw;
                }
            }

            // Null only for a null list. An empty list yields an empty result after an empty
            // commit.
            return resultCount;
        }

        /// <summary>
        /// Per-record body of the batch update. It runs inside the caller's transaction and neither
        /// commits nor rolls back. When renew is false and the key already exists, the record is
        /// left untouched and -1 is returned.
        /// </summary>
        private int UpdateStreamBasedStorage(IRecordData record, PooledTableAdapters tableAdapters, PooledConnection connection, int dmKey, bool hasPk, bool insertOnly = false, bool renew = true)
        {
            int formInfoKey = -1;

            // A null record returns -1 without writing, and the batch still records that -1.
            if (record != null)
            {
                IDataRecord dataRecord = null;
                try
                {
                    bool deleteKeys = false;
                    UpdateKindEnum updateKind;
                    updateKind = UpdateKindEnum.Insert;

                    Guid updateGUID = Guid.Empty;
                    IEnumerable<IFieldData> primaryKeyFields = null;

                    // Without a primary key, primaryKeyFields stays null for the rest of the
                    // method.
                    if (hasPk)
                    {
                        // Getting mainfields from a key is not guaranteed to return only mainfields, so assume the provided keyfields are the master keyfields.
                        IUpdateRecord upr = PritaNor.Blaise.Runtime.RulesEngine.DataFactory.CreateUpdateRecord();
                        foreach (IFieldData f in record.Fields)
                        {
                            try
                            {
                                // Do not trust user input - Get the field from the DataRecord and test IsPrimaryKey
                                if (((IDataField)_blaiseConnection.DataInterface.DataRecord.GetField(f.Name)).IsPrimaryKeyField)
                                {
                                    upr.Fields.AddCopyOf(f);
                                }
                            }
                            catch
                            {
                                // Fields that cannot be resolved are skipped.
                            }
                        }

                        primaryKeyFields = upr.Fields;
                    }

                    // Case info or FormInfo storage sends the record through the form ID path.
                    // With neither, the flat-table branch at the end handles it.
                    if (tableAdapters.CaseInfoTableAdapter != null || tableAdapters.FormInfoTableAdapter != null)
                    {
                        if (tableAdapters.CaseInfoTableAdapter != null)
                        {
                            if (!hasPk)
                            {
                                updateGUID = Guid.NewGuid();
                                formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dmKey, updateGUID, connection.ConnectionBase);
                            }
                            else
                            {
                                // With insertOnly, updateKind stays Insert even when the key
                                // matches, though the form ID is still looked up.
                                formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dmKey, primaryKeyFields, connection.ConnectionBase);
                                if (!insertOnly)
                                {
                                    updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dmKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                                }
                            }
                        }
                        else if (tableAdapters.FormInfoTableAdapter != null)
                        {
                            if (hasPk)
                            {
                                // With insertOnly, the existing-row check is skipped and the
                                // record is always inserted, even when a case with the same key
                                // exists.
                                if (!insertOnly)
                                {
                                    updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dmKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                                }

                                // The early return comes before any table is written, and
                                // formInfoKey is still -1 at this point.
                                if (updateKind == UpdateKindEnum.Update && !renew)
                                {
                                    return formInfoKey;
                                }
                            }
                            else
                            {
                                // A keyless record always gets a new GUID, so without a positive
                                // form ID it becomes a new case.
                                updateGUID = Guid.NewGuid();
                            }
                        }

                        // With case info storage, FormInfo is written here, after its form ID was
                        // obtained above.
                        if (tableAdapters.FormInfoTableAdapter != null)
                        {
                            if (hasPk)
                            {
                                // FormInfo takes the record's compressed stream, validation
                                // status, data entry status and active mode directly, not the
                                // decoded record.
                                tableAdapters.FormInfoTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, DateTime.MinValue, DateTime.MinValue, record.CompressedData, record.ValidationStatus, deleteKeys, updateKind, connection.ConnectionBase, record.DataEntryStatus, record.ActiveMode);
                                // With only a FormInfo table, the form ID exists once the row is
                                // written, so it is read back by key.
                                if (tableAdapters.CaseInfoTableAdapter == null)
                                {
                                    formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(dmKey, primaryKeyFields, connection.ConnectionBase);
                                }
                            }
                            else
                            {
                                // A positive form ID updates that case unless insertOnly is set.
                                // Otherwise a fresh GUID insert is made. The resulting form ID is
                                // read back by GUID in both branches.
                                if (record.FormID != null && record.FormID > 0 && !insertOnly)
                                {
                                    updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(record.FormID.Value, connection.ConnectionBase);
                                    tableAdapters.FormInfoTableAdapter.Update(dmKey, record.FormID.Value, record.Fields, updateGUID, DateTime.MinValue, DateTime.MinValue, record.CompressedData, record.ValidationStatus, deleteKeys, updateKind, connection.ConnectionBase, record.DataEntryStatus, record.ActiveMode);
                                    formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(updateGUID, connection.ConnectionBase);
                                }
                                else
                                {
                                    // The insert is sent with -1 as the form ID, and the new form
                                    // ID is read back by the GUID just written.
                                    tableAdapters.FormInfoTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, DateTime.MinValue, DateTime.MinValue, record.CompressedData, record.ValidationStatus, deleteKeys, updateKind, connection.ConnectionBase, record.DataEntryStatus, record.ActiveMode);
                                    formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(updateGUID, connection.ConnectionBase);
                                }
                            }
                        }

                        if (tableAdapters.KeyInfoTableAdapter != null)
                        {
                            // InitDataRecord reuses the same pooled record and only reloads the
                            // stream, so calling it before each table costs a decode but no
                            // allocation.
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            // BeginStamp and OldBeginStamp are read from FormInfoTableAdapter, so
                            // the dependent writes here rely on that adapter being present.
                            tableAdapters.KeyInfoTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }
                        if (tableAdapters.InDepthTableAdapter != null)
                        {
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            tableAdapters.InDepthTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }

                        // Fields with properties
                        if (tableAdapters.FieldPropertyTableAdapter != null)
                        {
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            tableAdapters.FieldPropertyTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }

                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            baseTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }
                        if (tableAdapters.CheckInfoTableAdapter != null)
                        {
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            tableAdapters.CheckInfoTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }

                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                        {
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            baseTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                        }
                    }
                    else
                    {
                        // Without case info or FormInfo tables, each flat table decides Insert or
                        // Update on its own.
                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            // Without insertOnly, each flat table checks its own rows, so tables
                            // can receive different update kinds for the same record.
                            if (!insertOnly)
                            {
                                updateKind = ((FlatDataTableAdapter)baseTableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                            }
                            InitDataRecord(ref dataRecord, record.CompressedData);
                            baseTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                        }

                        // The trigram adapters reuse the update kind left by the last flat table
                        // check.
                        if (tableAdapters.TrigramTableAdapters != null)
                        {
                            foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                            {
                                InitDataRecord(ref dataRecord, record.CompressedData);
                                // Trigram adapters here get no begin stamps, since no FormInfo row
                                // exists on this branch.
                                baseTableAdapter.Update(dmKey, formInfoKey, record.Fields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                            }
                        }
                    }
                }
                finally
                {
                    if (dataRecord != null)
                    {
                        ((PooledDataRecord)dataRecord).Dispose();
                    }
                }
            }

            return formInfoKey;
        }

        /// <summary>
        /// Creates the pooled data record on first use and loads the stream into it on every call.
        /// It throws when the connection cannot supply a record.
        /// </summary>
        private void InitDataRecord(ref IDataRecord dataRecord, byte[] recordData)
        {
            if (dataRecord == null)
            {
                // The record comes from the connection's pool, and the caller disposes it as a
                // PooledDataRecord.
                dataRecord = _blaiseConnection.GetDataRecord();
            }

            if (dataRecord != null)
            {
                DataRecordHelper.SetRecordStream(dataRecord, recordData);
            }
            else
            {
                throw new ArgumentNullException("Error in BlaiseDataAdapter. Cannot initialize DataRecord");
            }
        }

        /// <summary>
        /// Single-record write for interfaces without per-case FormInfo storage. Text file sources
        /// are appended, stream-capable sources go to the flat tables, and any other source needs
        /// an XDIData table. The form ID stays -1 except on the text path.
        /// </summary>
        private int UpdateSingleTableDataFile(IEnumerable<IFieldData> keyFields, int? formID, ValidationStatus validationStatus, byte[] recordData, PooledTableAdapters tableAdapters, PooledConnection connection)
        {
            IDataRecord dataRecord = null;
            int formInfoKey = -1;

            try
            {
                // The record is taken before the branch and returned to the pool in finally, on
                // every path.
                dataRecord = _blaiseConnection.GetDataRecord();

                //This is the only version in which a TDF can be written...
                if (_blaiseConnection.DataInterface.ConnectionInfo.DataSource == DataSourceTypeEnum.Text)
                {
                    // The text path returns its own result, which is always -1.
                    formInfoKey = UpdateTextFile(recordData, dataRecord, tableAdapters, connection);
                }
                else if (_blaiseConnection.DataInterface.SupportsRecordStreams)
                {
                    // Both keys are passed as -1 to every flat table on this path.
                    int dataModelKey = -1;

                    try
                    {
                        // The stream path opens its own transaction. The text path above uses
                        // none.
                        connection.ConnectionBase.BeginTransaction();

                        // Unlike the XDIData branch below, the record is not cleared before the
                        // stream is loaded.
                        DataRecordHelper.SetRecordStream(dataRecord, recordData);

                        UpdateKindEnum updateKind;

                        updateKind = UpdateKindEnum.Insert;
                        Guid updateGUID = Guid.Empty;

                        int cnt = 0;

                        foreach (BaseTableAdapter tableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            if (cnt == 0)
                            {
                                // The caller's keyFields are used unfiltered for the existence
                                // check.
                                updateKind = ((FlatDataTableAdapter)tableAdapter).DetermineUpdateKind(keyFields, connection.ConnectionBase);
                            }
                            tableAdapter.Update(dataModelKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                            cnt++;
                        }

                        connection.ConnectionBase.CommitTransaction();

                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(1, 1, "Update completed"));
                        }
                    }
                    catch (System.Exception e)
                    {
                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                        }

                        connection.ConnectionBase.RollbackTransaction();
                        throw e;
                    }
                }
                else
                {
                    // Non-stream interfaces must have an XDIData table before anything is written.
                    // Without it the call throws before a transaction is opened.
                    if (_blaiseConnection.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData) != null)
                    {
                        int dataModelKey = -1;

                        try
                        {
                            connection.ConnectionBase.BeginTransaction();

                            // The record is cleared before the stream is loaded, so fields absent
                            // from the stream do not keep values from an earlier use of the pooled
                            // record.
                            dataRecord.ClearData();
                            DataRecordHelper.SetRecordStream(dataRecord, recordData);

                            UpdateKindEnum updateKind;
                            IKey primaryKey = null;

                            // The key is read from the decoded record's own key list, not from
                            // keyFields.
                            int primaryKeyIndex = dataRecord.Keys.IndexOf("PRIMARY");

                            if (primaryKeyIndex >= 0)
                            {
                                primaryKey = dataRecord.Keys[primaryKeyIndex];
                            }

                            updateKind = UpdateKindEnum.Insert;
                            Guid updateGUID = Guid.Empty;

                            int cnt = 0;

                            foreach (BaseTableAdapter tableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                            {
                                // Without a "PRIMARY" key the record is always inserted, because
                                // there is no key to match existing rows.
                                if (cnt == 0 && primaryKey != null)
                                {
                                    updateKind = ((FlatDataTableAdapter)tableAdapter).DetermineUpdateKind(keyFields, connection.ConnectionBase);
                                }

                                tableAdapter.Update(dataModelKey, formInfoKey, keyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                                cnt++;
                            }

                            connection.ConnectionBase.CommitTransaction();

                            if (OnUpdateProgress != null)
                            {
                                OnUpdateProgress(new ProgressEventArgs(1, 1, "Update completed"));
                            }
                        }
                        catch (System.Exception e)
                        {
                            if (OnUpdateProgress != null)
                            {
                                OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                            }

                            connection.ConnectionBase.RollbackTransaction();
                            throw e;
                        }
                    }
                    else
                    {
                        throw new BlaiseDataProviderException("Error while updating. BlaiseDataSet does not contain a flat data table.");
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }

            return formInfoKey;
        }
        
        /// <summary>
        /// Batch write to flat tables in one transaction, returning -1 for each record. One pooled
        /// data record is reused for all records and reloaded from each stream.
        /// </summary>
        private IEnumerable<int> UpdateSingleTableDataFile(List<IRecordData> records, PooledTableAdapters tableAdapters, PooledConnection connection, bool insertOnly = false, bool renew = true)
        {
            List<int> resultCount = null;

            if (records != null)
            {
                resultCount = new List<int>(records.Count);

                try
                {
                    // One transaction covers every record, so a failure in any record rolls back
                    // all earlier ones.
                    connection.ConnectionBase.BeginTransaction();

                    int updateProgressCounter = 0;
                    IDataRecord recordData = _blaiseConnection.GetDataRecord();

                    foreach (IRecordData currentRecord in records)
                    {
                        if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                        {
                            OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, records.Count, string.Format("Updating record {0} of {1}", updateProgressCounter, records.Count)));
                        }

                        // Each record's stream replaces the reused record's contents. The record
                        // is not cleared first.
                        DataRecordHelper.SetRecordStream(recordData, currentRecord.CompressedData);

                        IEnumerable<IFieldData> primaryKeyFields = null;

                        // Key fields come from the decoded stream, so each record's own key values
                        // drive the check.
                        int primaryKeyIndex = recordData.Keys.IndexOf("PRIMARY");
                        if (primaryKeyIndex >= 0)
                        {
                            primaryKeyFields = recordData.Keys[primaryKeyIndex].Fields;
                        }

                        UpdateKindEnum updateKind = UpdateKindEnum.Insert;

                        int cnt = 0;

                        foreach (BaseTableAdapter tableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                        {
                            // Only the first flat table decides the kind for a record. Without a
                            // PRIMARY key the record is inserted.
                            if (cnt == 0 && primaryKeyFields != null)
                            {
                                if (!insertOnly)
                                {
                                    updateKind = ((FlatDataTableAdapter)tableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                                }

                                // When renew is false and the key exists, the break skips every
                                // flat table for this record, but it still counts in the results.
                                if (updateKind == UpdateKindEnum.Update && !renew)
                                {
                                    break;
                                }
                            }
                            // Flat tables get -1 for both keys, Guid.Empty and the decoded key
                            // fields.
                            tableAdapter.Update(-1, -1, primaryKeyFields, Guid.Empty, DateTime.MinValue, DateTime.MinValue, recordData, false, updateKind, connection.ConnectionBase);
                            cnt++;
                        }

                        // -1 is added even for a record skipped because of renew, so the result
                        // has one entry per input record.
                        resultCount.Add(-1);
                        updateProgressCounter++;
                    }
                    connection.ConnectionBase.CommitTransaction();

                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(records.Count, records.Count, "Update completed"));
                    }
                }
                catch (System.Exception e)
                {
                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                    }

                    connection.ConnectionBase.RollbackTransaction();
                    throw e;
                }
            }

            return resultCount;
        }

        /// <summary>
        /// Appends one record to the delimited text file. A header line is written first only when
        /// the file does not exist yet and headers are enabled. The header comes from the record
        /// before the stream is loaded, so it depends only on the data model.
        /// </summary>
        private int UpdateTextFile(byte[] recordData, IDataRecord dataRecord, PooledTableAdapters tableAdapters, PooledConnection connection)
        {
            int result = -1;

            // The connection string is rebuilt from the interface's connection info using the
            // internal password, and the text format settings are read from it.
            BlaiseConnectionStringBuilder connectionStringBuilder = new BlaiseConnectionStringBuilder(_blaiseConnection.DataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD()));
            TextFileSettings textFileSettings = new TextFileSettings(connectionStringBuilder);
            // DataSource names the text file. A relative value is replaced by the interface's
            // rooted data file.
            string textFileName = connectionStringBuilder.DataSource;
            if (!Path.IsPathRooted(textFileName))
            {
                textFileName = _blaiseConnection.DataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
            }

            try
            {
                // The optional header and the record line are built in one buffer and written
                // together.
                StringBuilder sb = new StringBuilder();
                //if data file does not exist and header == true, write header
                if (!File.Exists(textFileName) && textFileSettings.Header)
                {
                    TextFileUtils.TextFileUtils.WriteRecordData(dataRecord, sb, textFileSettings, textFileSettings.Header);
                    sb.AppendLine();
                }

                DataRecordHelper.SetRecordStream(dataRecord, recordData);

                // Rules run after the stream is loaded and before the line is written, so route
                // markers reflect this record.
                ExecuteRulesIfNeeded(dataRecord, textFileSettings);
                TextFileUtils.TextFileUtils.WriteRecordData(dataRecord, sb, textFileSettings, false);
                sb.AppendLine();

                // Opening with append true creates the file when it is missing.
                using (StreamWriter sw = new StreamWriter(textFileName, true, textFileSettings.Encoding))
                {
                    sw.Write(sb.ToString());
                }

                if (OnUpdateProgress != null)
                {
                    OnUpdateProgress(new ProgressEventArgs(1, 1, "Data has been exported."));
                }
            }
            catch (Exception e)
            {
                if (OnUpdateProgress != null)
                {
                    OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                }

                throw e;
            }

            // The result is -1, since nothing assigns it.
            return result;
        }

        /// <summary>
        /// Submits the changes to the BlaiseDataSet to the internal DataInterface. 
        /// </summary>
        /// <param name="dataSet">The BlaiseDataSet from which the updates are retrieved.</param>
        /// <param name="updateAll">Only write rows that have been declared as the original ones.</param>
        /// <param name="insertOnly">Do not update if an existing record is found, but insert a new record instead.</param>
        public int Update(IDataSet dataSet, bool updateAll, bool insertOnly = false)
        {
            CheckState();
            PooledTableAdapters pooledTableAdapters = null;
            PooledConnection pooledConnection = null;

            try
            {
                pooledTableAdapters = _blaiseConnection.GetTableAdapters();
                pooledConnection = _blaiseConnection.GetPooledConnection();

                // A data set without tables writes nothing and still returns -1.
                if (((ExclusiveDataSet)dataSet).DataSet.Tables.Count > 0)
                {   
                    SubmitUpdates(dataSet, true, pooledTableAdapters, pooledConnection, insertOnly);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (pooledTableAdapters != null)
                {
                    pooledTableAdapters.Dispose();
                }

                if (pooledConnection != null)
                {
                    pooledConnection.Dispose();
                }
            }

            // Returns -1 whatever was written.
            return -1;
        }

        /// <summary>
        /// The shared precondition of the write entry points: an assigned connection in the Open
        /// state. Each of the two failures has its own message.
        /// </summary>
        private void CheckState()
        {
            if (_blaiseConnection == null)
            {
                throw new BlaiseDataProviderException("Error while updating BlaiseDataSet. BlaiseConnection has not been set");
            }

            if (_blaiseConnection.State != ConnectionState.Open)
            {
                throw new BlaiseDataProviderException("Cannot update BlaiseDataSet. BlaiseConnection is not open.");
            }

        }

        /// <summary>
        /// Writes a data set into record-stream storage. FormInfo rows carry a "DataStream" byte
        /// column. Without a FormInfo table, XDIData rows are rebuilt field by field. Internal
        /// formats go to XML and other formats are rejected.
        /// </summary>
        private void UpdateStreamBasedStorage(IDataSet dataSet, bool updateAll, PooledTableAdapters tableAdapters, PooledConnection connection, bool insertOnly = false)
        {
            DataRow[] dataRows = null;
            IDataRecord dataRecord = null;

            try
            {
                dataRecord = _blaiseConnection.GetDataRecord();
                // The FormInfo table is the stream source: each of its rows holds a whole case in
                // the DataStream column.
                Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);

                if (flatDataTable != null)
                {
                    // Select() with no filter returns the current rows and leaves out rows marked
                    // as deleted.
                    dataRows = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name].Select();
                    int dataModelKey = -1;
                    long formInfoKey = -1;
                    int rowCount = dataRows.Length;

                    try
                    {
                        // Internal formats bypass the transaction and go to XML. Only RDBMS uses
                        // the table adapters.
                        switch (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType)
                        {
                            case DataFormatTypeEnum.Internal:
                                UpdateXMLFile(dataSet, updateAll, dataRecord, tableAdapters);
                                break;

                            case DataFormatTypeEnum.RDBMS:
                                // Only the RDBMS branch opens a transaction. The XML branch above
                                // writes without one.
                                connection.ConnectionBase.BeginTransaction();

                                if (tableAdapters.DataModelInfoTableAdapter != null)
                                {
                                    dataModelKey = tableAdapters.DataModelInfoTableAdapter.GetDataModelKey(connection.ConnectionBase);
                                }
                                if (tableAdapters.TrigramNumberTableAdapter != null)
                                {
                                    tableAdapters.TrigramNumberTableAdapter.Update(dataModelKey, connection.ConnectionBase);
                                }

                                bool deleteKeys = false;
                                int updateProgressCounter = 0;

                                UpdateKindEnum updateKind;
                                Guid updateGUID = Guid.Empty;

                                #region Create the key field list

                                // The key list gathers fields of every key that is not an
                                // additional key, each field once. The same field objects are
                                // refilled when each row's stream is loaded, so this list tracks
                                // the current row.
                                List<IFieldData> primaryKeyFields = new List<IFieldData>();
                                foreach (IKey key in dataRecord.Keys)
                                {
                                    if (key.Definition.Kind != KeyKind.Secondary)
                                    {
                                        foreach (IFieldData field in key.Fields)
                                        {
                                            if (!primaryKeyFields.Contains(field))
                                            {
                                                primaryKeyFields.Add(field);
                                            }
                                        }
                                    }
                                }
                                // A data model without "PRIMARY" treats every row as new and gives
                                // it a GUID-based form ID.
                                bool datamodelHasPrimaryKey = dataRecord.Keys.IndexOf("PRIMARY") > -1;
                                #endregion

                                foreach (DataRow row in dataRows)
                                {
                                    if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                                    {
                                        OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rowCount, string.Format("Updating record {0} of {1}", updateProgressCounter, rowCount)));
                                    }

                                    DataRecordHelper.SetRecordStream(dataRecord, row["DataStream"] as byte[]);

                                    // Both are reset for each row, so a form ID or update kind
                                    // from one row never carries over to the next.
                                    formInfoKey = -1;
                                    updateKind = UpdateKindEnum.Insert;

                                    if (tableAdapters.CaseInfoTableAdapter != null)
                                    {
                                        if (!datamodelHasPrimaryKey)
                                        {
                                            updateGUID = Guid.NewGuid();
                                            formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dataModelKey, updateGUID, connection.ConnectionBase);
                                        }
                                        else
                                        {
                                            formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dataModelKey, primaryKeyFields, connection.ConnectionBase);
                                            updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dataModelKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                                        }

                                        // FormInfo gets null as the data entry status, along with
                                        // the record's own ActiveMode.
                                        tableAdapters.FormInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, row["DataStream"] as byte[], dataRecord.ValidationStatus, deleteKeys, updateKind, connection.ConnectionBase, null, dataRecord.ActiveMode);

                                        if (tableAdapters.KeyInfoTableAdapter != null)
                                        {
                                            tableAdapters.KeyInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                        }
                                        if (tableAdapters.InDepthTableAdapter != null)
                                        {
                                            tableAdapters.InDepthTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                        }
                                        // Fields with properties
                                        if (tableAdapters.FieldPropertyTableAdapter != null)
                                        {
                                            tableAdapters.FieldPropertyTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                        }
                                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                                        {
                                            baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                        }
                                        if (tableAdapters.CheckInfoTableAdapter != null)
                                        {
                                            tableAdapters.CheckInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                        }

                                        // Edit History Trigrams & Shifts
                                        foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                                        {
                                            baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                        }
                                    }
                                    else
                                    {
                                        if (tableAdapters.FormInfoTableAdapter != null)
                                        {
                                            if (datamodelHasPrimaryKey)
                                            {
                                                // insertOnly forces Insert here even when the key
                                                // already exists.
                                                if (insertOnly)
                                                {
                                                    updateKind = UpdateKindEnum.Insert;
                                                }
                                                else
                                                {
                                                    updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dataModelKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                                                }

                                                // On this path FormInfo is given -1 as the form ID,
                                                // since keyed rows without case info never look one
                                                // up here.
                                                tableAdapters.FormInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, row["DataStream"] as byte[], dataRecord.ValidationStatus, deleteKeys, updateKind, connection.ConnectionBase, null, dataRecord.ActiveMode);
                                            }
                                            else
                                            {
                                                updateGUID = Guid.NewGuid();
                                                // For keyless models without case info, FormInfo
                                                // allocates the form ID from the new GUID, and the
                                                // row is then written with kind Update.
                                                formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(dataModelKey, updateGUID, connection.ConnectionBase);
                                                tableAdapters.FormInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, row["DataStream"] as byte[], dataRecord.ValidationStatus, deleteKeys, UpdateKindEnum.Update, connection.ConnectionBase, null, dataRecord.ActiveMode);
                                            }
                                            // The trigram adapters read the FormInfo stamps on
                                            // this path as well.
                                            foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                                            {
                                                baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                            }
                                        }
                                        else
                                        {
                                            // Without FormInfo, the first flat table decides the
                                            // kind, and a new GUID is passed along.
                                            int cnt = 0;
                                            updateGUID = Guid.NewGuid();
                                            foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                                            {
                                                if (cnt == 0)
                                                {
                                                    updateKind = ((FlatDataTableAdapter)baseTableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                                                }
                                                baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                                                cnt++;
                                            }

                                            // Edit History Trigrams & Shifts
                                            foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                                            {
                                                baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                            }
                                        }
                                    }

                                    updateProgressCounter++;
                                }

                                connection.ConnectionBase.CommitTransaction();
                                break;

                            default:
                                // Unsupported formats are rejected inside the try, so progress
                                // listeners are told and a rollback is called.
                                throw new BlaiseDataProviderException("Update is not supported for this DataInterface");
                        }

                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(rowCount, rowCount, "Update completed"));
                        }
                    }
                    catch (System.Exception e)
                    {
                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                        }

                        connection.ConnectionBase.RollbackTransaction();
                        throw e;
                    }
                }
                else
                {
                    // Without a FormInfo table, only Delimited, RDBMS and Internal are handled.
                    // Other formats write nothing.
                    switch (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType)
                    {

                        case DataFormatTypeEnum.Delimited:
                        case DataFormatTypeEnum.RDBMS:
                            Table table = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);
                            if (table != null)
                            {
                                // Rows are read from the XDIData table and rebuilt column by
                                // column into the reused record.
                                dataRows = ((ExclusiveDataSet)dataSet).DataSet.Tables[table.Name].Select();
                                Guid updateGUID = Guid.Empty;
                                List<IFieldData> primaryKeyFields = new List<IFieldData>();
                                foreach (IKey key in dataRecord.Keys)
                                {
                                    if (key.Definition.Kind != KeyKind.Secondary)
                                    {
                                        foreach (IFieldData field in key.Fields)
                                        {
                                            if (!primaryKeyFields.Contains(field))
                                            {
                                                primaryKeyFields.Add(field);
                                            }
                                        }
                                    }
                                }


                                {
                                    int dataModelKey = -1;
                                    long formInfoKey = -1;

                                    try
                                    {
                                        // One transaction spans all rows of the table.
                                        connection.ConnectionBase.BeginTransaction();

                                        UpdateKindEnum updateKind;

                                        int rowCount = dataRows.Length;
                                        int updateProgressCounter = 0;

                                        foreach (DataRow row in dataRows)
                                        {
                                            if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                                            {
                                                OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rowCount, string.Format("Updating record {0} of {1}", updateProgressCounter, rowCount)));
                                            }

                                            // Clear out existing data and just copy the values
                                            dataRecord.ClearData();

                                            // Each column that has a field name fills the matching
                                            // field of the cleared record.
                                            foreach (Column column in table.Columns.Values)
                                            {
                                                if (!string.IsNullOrWhiteSpace(column.FieldName))
                                                {
                                                    IDataField field = dataRecord.GetField(column.FieldName) as IDataField;
                                                    // Column.Name is tried first. Fixed fields keep
                                                    // their field name as the column name, so FieldName
                                                    // is tried next. DBNull values leave the field empty
                                                    // after ClearData.
                                                    if (row.Table.Columns.Contains(column.Name))
                                                    {
                                                        if (row[column.Name] != System.DBNull.Value)
                                                        {
                                                            DataRecordHelper.SetValue(field, row[column.Name]);
                                                        }
                                                    }
                                                    // Fixed fields will not have their column renamed
                                                    else if (row.Table.Columns.Contains(column.FieldName))
                                                    {
                                                        if (row[column.FieldName] != System.DBNull.Value)
                                                        {
                                                            DataRecordHelper.SetValue(field, row[column.FieldName]);
                                                        }
                                                    }
                                                }
                                            }

                                            // The data model key and trigram numbering are
                                            // refreshed for every row here, inside the one
                                            // transaction.
                                            if (tableAdapters.DataModelInfoTableAdapter != null)
                                            {
                                                dataModelKey = tableAdapters.DataModelInfoTableAdapter.GetDataModelKey(connection.ConnectionBase);
                                            }
                                            if (tableAdapters.TrigramNumberTableAdapter != null)
                                            {
                                                tableAdapters.TrigramNumberTableAdapter.Update(dataModelKey, connection.ConnectionBase);
                                            }

                                            bool deleteKeys = false;

                                            formInfoKey = -1;
                                            updateKind = UpdateKindEnum.Insert;

                                            if (tableAdapters.CaseInfoTableAdapter != null)
                                            {
                                                // primaryKeyFields is never null here. The list may
                                                // be empty when the model has no keys.
                                                if (primaryKeyFields == null)
                                                {
                                                    updateGUID = Guid.NewGuid();
                                                    formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dataModelKey, updateGUID, connection.ConnectionBase);
                                                }
                                                else
                                                {
                                                    formInfoKey = tableAdapters.CaseInfoTableAdapter.GetFormID(dataModelKey, primaryKeyFields, connection.ConnectionBase);
                                                    updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dataModelKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                                                }

                                                // This FormInfo overload takes the assembled record
                                                // instead of a stream.
                                                tableAdapters.FormInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);

                                                if (tableAdapters.KeyInfoTableAdapter != null)
                                                {
                                                    tableAdapters.KeyInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }

                                                if (tableAdapters.InDepthTableAdapter != null)
                                                {
                                                    tableAdapters.InDepthTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }

                                                // Fields with properties
                                                if (tableAdapters.FieldPropertyTableAdapter != null)
                                                {
                                                    tableAdapters.FieldPropertyTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }

                                                foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                                                {
                                                    baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }

                                                if (tableAdapters.CheckInfoTableAdapter != null)
                                                {
                                                    tableAdapters.CheckInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }

                                                // Edit History Trigrams & Shifts
                                                foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                                                {
                                                    baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }
                                            }
                                            else if (tableAdapters.FormInfoTableAdapter != null)
                                            {
                                                if (primaryKeyFields != null)
                                                {
                                                    // With only a FormInfo adapter, the form ID is
                                                    // looked up by key before the kind is decided.
                                                    // FormInfo is then written from the assembled
                                                    // record.
                                                    formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(dataModelKey, primaryKeyFields, connection.ConnectionBase);
                                                    updateKind = tableAdapters.FormInfoTableAdapter.DetermineUpdateKind(dataModelKey, formInfoKey, primaryKeyFields, connection.ConnectionBase);
                                                    tableAdapters.FormInfoTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }
                                                else
                                                {
                                                    updateGUID = Guid.NewGuid();
                                                    formInfoKey = tableAdapters.FormInfoTableAdapter.GetFormID(dataModelKey, updateGUID, connection.ConnectionBase);
                                                }

                                                foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                                                {
                                                    baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }
                                            }
                                            else
                                            {
                                                int cnt = 0;
                                                updateGUID = Guid.NewGuid();

                                                foreach (BaseTableAdapter baseTableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                                                {
                                                    if (cnt == 0)
                                                    {
                                                        updateKind = ((FlatDataTableAdapter)baseTableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                                                    }
                                                    baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                                                    cnt++;
                                                }

                                                foreach (BaseTableAdapter baseTableAdapter in tableAdapters.TrigramTableAdapters.Values)
                                                {
                                                    baseTableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, tableAdapters.FormInfoTableAdapter.BeginStamp, tableAdapters.FormInfoTableAdapter.OldBeginStamp, dataRecord, deleteKeys, updateKind, connection.ConnectionBase);
                                                }
                                            }

                                            updateProgressCounter++;
                                        }

                                        connection.ConnectionBase.CommitTransaction();

                                        if (OnUpdateProgress != null)
                                        {
                                            OnUpdateProgress(new ProgressEventArgs(rowCount, rowCount, "Update completed"));
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        if (OnUpdateProgress != null)
                                        {
                                            OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                                        }

                                        connection.ConnectionBase.RollbackTransaction();
                                        throw e;
                                    }
                                }
                            }
                            break;

                        case DataFormatTypeEnum.Internal:
                            {
                                // An empty data set writes nothing, so an existing XML file stays
                                // as it is.
                                if (dataSet.RecordCount > 0)
                                {
                                    // Rows come from the first XDIData table. Without one, nothing
                                    // is written.
                                    Table dataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);

                                    if (dataTable != null)
                                    {
                                        // Rows are first turned into compressed streams, then
                                        // written by the stream-based XML writer.
                                        List<IRecordData> records = GetRecordsFromFlatDataTable(dataSet, dataTable, dataRecord);
                                        UpdateXMLFile(records);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }
        }

        /// <summary>
        /// Converts flat-table rows into compressed record streams, one per row, in row order.
        /// Resolved fields are cached by field name, because GetField lookups repeat for every row.
        /// Returns null if any argument is null.
        /// </summary>
        private List<IRecordData> GetRecordsFromFlatDataTable(IDataSet dataSet, Table flatDataTable, IDataRecord dataRecord)
        {
            List<IRecordData> recordList = null;
            if (dataSet != null && flatDataTable != null && dataRecord != null)
            {
                // The capacity follows RecordCount; it sizes the list but does not limit it.
                recordList = new List<IRecordData>(dataSet.RecordCount);
                Dictionary<string, IFieldData> recordFieldList = new Dictionary<string, IFieldData>();
                IFieldData field = null;

                DataTable dataTable = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name];

                foreach (DataRow row in dataTable.Select())
                {
                    // Clearing for each row keeps the previous row's values out of fields that
                    // this row leaves null.
                    dataRecord.ClearData();

                    foreach (Column column in flatDataTable.Columns.Values)
                    {
                        // Uses the renamed column when it exists, and otherwise the field name, as
                        // fixed fields keep it.
                        string columnName = dataTable.Columns.Contains(column.Name) ? column.Name : column.FieldName;

                        // A column without a field name, or with a DBNull value, leaves its field
                        // as cleared.
                        if (!string.IsNullOrWhiteSpace(column.FieldName) && row[columnName] != DBNull.Value)
                        {
                            if (recordFieldList.ContainsKey(column.FieldName))
                            {
                                field = recordFieldList[column.FieldName];
                            }
                            else
                            {
                                // The cache relies on the same record object being filled for
                                // every row. Field objects found for the first row are reused for
                                // later ones.
                                field = dataRecord.GetField(column.FieldName) as IFieldData;
                                recordFieldList.Add(column.FieldName, field);
                            }
                            DataRecordHelper.SetValue(field, row[columnName]);
                        }
                    }
                    // Only the compressed stream is set on each result. Its other properties are
                    // not set here.
                    IRecordData result = new RecordData();

                    result.CompressedData = GetCompressedData(dataRecord);
                    recordList.Add(result);
                }
            }
            return recordList;
        }

        /// <summary>
        /// Serialises the record's current values. A null record gives an empty array and not null.
        /// </summary>
        internal static byte[] GetCompressedData(IDataRecord dataRecord)
        {
            byte[] compressedData = new byte[0];
            if (dataRecord != null)
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    dataRecord.WriteCompressedData(stream);
                    compressedData = stream.ToArray();
                }
            }
            return compressedData;
        }

        #region Update Textfiles

        /// <summary>
        /// Text format settings come from the interface's connection string, rebuilt with the
        /// internal password.
        /// </summary>
        private TextFileSettings GetTextFileSetttings()
        {
            BlaiseConnectionStringBuilder connectionStringBuilder = new BlaiseConnectionStringBuilder(_blaiseConnection.DataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD()));
            return new TextFileSettings(connectionStringBuilder);
        }

        /// <summary>
        /// Returns the rooted data file path from the interface's connection info.
        /// </summary>
        private string GetTextFileName()
        {
            return _blaiseConnection.DataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
        }

        /// <summary>
        /// Builds the whole export in memory, then writes it at once. Open-field text goes to a
        /// side file with the same name and a .opn extension, and field properties go to one with a
        /// .fps extension. Both side files are overwritten, while the main file is appended only
        /// when append is true.
        /// </summary>
        private void WriteFlatDataTableToTextFile(IDataRecord dataRecord, IDataSet dataSet, Table flatDataTable, TextFileSettings settings, string textFileName, bool forceAppend = false)
        {
            // Any null argument makes the call write nothing and report no progress.
            if (dataSet != null && dataRecord != null && flatDataTable != null)
            {
                // AppendFile returns true when the data model has no "PRIMARY" key, so keyless
                // models always append and get no header.
                bool datamodelHasPrimaryKey = AppendFile();

                bool append = forceAppend || datamodelHasPrimaryKey;
                StringBuilder sb = new StringBuilder();
                StringBuilder openFields_Blaise4 = null;

                if (settings.Blaise4Compatible)
                {
                    openFields_Blaise4 = new StringBuilder();
                }

                if (settings.Header && !append)
                {
                    TextFileUtils.TextFileUtils.WriteHeader(dataRecord, sb, settings, dataSet.RecordCount > 0);
                }

                StringBuilder sbFieldProperties = null;

                // Field properties are skipped in compatible mode. The .fps file is written only
                // when the data model has field properties.
                if (!settings.Blaise4Compatible && TextFileUtils.TextFileUtils.HasFieldProperties(dataRecord.DataModel))
                {
                    sbFieldProperties = new StringBuilder();

                    if (settings.Header)
                    {
                        TextFileUtils.TextFileUtils.WriteFieldPropertiesHeader(sbFieldProperties, settings);
                    }
                }

                // Fields are cached by name across rows, so GetField runs once per field.
                Dictionary<string, IFieldData> recordFieldList = new Dictionary<string, IFieldData>();

                IFieldData field = null;
                int updateProgressCounter = 0;

                // Rows are taken with Select(), so rows marked as deleted are not exported.
                DataRow[] rows = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name].Select();
                foreach (DataRow row in rows)
                {
                    dataRecord.ClearData();

                    foreach (Column column in flatDataTable.Columns.Values)
                    {
                        // Each metadata column must exist in the DataTable under column.Name, or
                        // the row indexer throws.
                        if (!string.IsNullOrWhiteSpace(column.FieldName) && row[column.Name] != DBNull.Value)
                        {
                            if (recordFieldList.ContainsKey(column.FieldName))
                            {
                                field = recordFieldList[column.FieldName];
                            }
                            else
                            {
                                field = dataRecord.GetField(column.FieldName) as IFieldData;
                                recordFieldList.Add(column.FieldName, field);
                            }
                            DataRecordHelper.SetValue(field, row[column.Name]);
                        }
                    }

                    if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                    {
                        OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rows.Length, string.Format("Writing record {0} of {1}", updateProgressCounter, rows.Length)));
                    }

                    // The cached fields are reassigned to the record after setting values. This
                    // completes the record before rules run and the row is written.
                    dataRecord.Assign(recordFieldList.Values);
                    ExecuteRulesIfNeeded(dataRecord, settings);
                    TextFileUtils.TextFileUtils.WriteRecordData(dataRecord, sb, settings, false);

                    if (settings.Blaise4Compatible)
                    {
                        // The line number passed is 1-based, matching the data line order in the
                        // main file.
                        TextFileUtils.TextFileUtils.WriteOpenFields_Blaise4Compatible(dataRecord, openFields_Blaise4, updateProgressCounter + 1);
                    }

                    if (sbFieldProperties != null)
                    {
                        TextFileUtils.TextFileUtils.WriteFieldProperties(dataRecord, sbFieldProperties, settings, updateProgressCounter + 1);
                    }

                    sb.AppendLine();
                    updateProgressCounter++;
                }

                // All files are written after the loop, so a failing row leaves them untouched.
                WriteStringBuilderToFile(sb, textFileName, append, settings.Encoding);

                if (settings.Blaise4Compatible && openFields_Blaise4.Length > 0)
                {
                    // The .opn file is written only when compatible mode produced open-field text,
                    // and it always replaces an earlier one.
                    WriteStringBuilderToFile(openFields_Blaise4, Path.ChangeExtension(textFileName, ".opn"), false, settings.Encoding);
                }

                if (sbFieldProperties != null && sbFieldProperties.Length > 0)
                {
                    WriteStringBuilderToFile(sbFieldProperties, Path.ChangeExtension(textFileName, ".fps"), false, settings.Encoding);
                }

                if (OnUpdateProgress != null)
                {
                    OnUpdateProgress(new ProgressEventArgs(rows.Length, rows.Length, "Data has been exported."));
                }
            }
        }

        /// <summary>
        /// Writes a data set to storage that has no record streams of its own. Delimited formats go
        /// to the text writer, RDBMS goes to the flat tables in one transaction, and any other
        /// format throws. The data set's own stream support decides whether rows are decoded from
        /// DataStream or rebuilt from columns. insertOnly reaches only the text path, where it
        /// serves as the append flag.
        /// </summary>
        private void UpdateSingleTableDataFile(IDataSet dataSet, bool updateAll, PooledTableAdapters tableAdapters, PooledConnection connection, bool insertOnly = false)
        {
            DataRow[] dataRows = null;
            // The pooled record is taken outside the try and disposed in its finally.
            IDataRecord dataRecord = _blaiseConnection.GetDataRecord();

            try
            {
                switch (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType)
                {
                    case DataFormatTypeEnum.Delimited:
                        UpdateTextFile(dataSet, updateAll, dataRecord, tableAdapters, insertOnly);
                        break;

                    case DataFormatTypeEnum.RDBMS:
                        if (dataSet.DataInterface.SupportsRecordStreams)
                        {
                            Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);

                            if (flatDataTable != null)
                            {
                                dataRows = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name].Select();
                                int dataModelKey = -1;
                                long formInfoKey = -1;

                                try
                                {
                                    connection.ConnectionBase.BeginTransaction();

                                    UpdateKindEnum updateKind;

                                    int rowCount = dataRows.Length;
                                    int updateProgressCounter = 0;

                                    foreach (DataRow row in dataRows)
                                    {
                                        if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                                        {
                                            OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rowCount, string.Format("Updating record {0} of {1}", updateProgressCounter, rowCount)));
                                        }

                                        DataRecordHelper.SetRecordStream(dataRecord, row["DataStream"] as byte[]);


                                        IEnumerable<IFieldData> primaryKeyFields = null;

                                        // The key list is read after each stream is loaded, so it
                                        // reflects that row's key values.
                                        int primaryKeyIndex = dataRecord.Keys.IndexOf("PRIMARY");
                                        if (primaryKeyIndex >= 0)
                                        {
                                            primaryKeyFields = dataRecord.Keys[primaryKeyIndex].Fields;
                                        }

                                        formInfoKey = -1;

                                        updateKind = UpdateKindEnum.Insert;
                                        Guid updateGUID = Guid.Empty;

                                        int cnt = 0;

                                        foreach (BaseTableAdapter tableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                                        {
                                            // The first flat table decides the kind. A null key
                                            // list from a keyless model is passed on as is.
                                            if (cnt == 0)
                                            {
                                                updateKind = ((FlatDataTableAdapter)tableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                                            }
                                            tableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                                            cnt++;
                                        }
                                        updateProgressCounter++;
                                    }

                                    connection.ConnectionBase.CommitTransaction();

                                    if (OnUpdateProgress != null)
                                    {
                                        OnUpdateProgress(new ProgressEventArgs(rowCount, rowCount, "Update completed"));
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    if (OnUpdateProgress != null)
                                    {
                                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                                    }

                                    connection.ConnectionBase.RollbackTransaction();
                                    throw e;
                                }
                            }
                            else
                            {
                                throw new BlaiseDataProviderException("Error while updating. BlaiseDataSet does not contain a FormInfo table.");
                            }
                        }
                        else
                        {
                            // Without streams, the data set's XDIData table supplies the column
                            // values.
                            Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);

                            if (flatDataTable != null)
                            {
                                dataRows = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name].Select();
                                int dataModelKey = -1;
                                long formInfoKey = -1;

                                try
                                {
                                    connection.ConnectionBase.BeginTransaction();

                                    UpdateKindEnum updateKind;

                                    int rowCount = dataRows.Length;
                                    int updateProgressCounter = 0;

                                    foreach (DataRow row in dataRows)
                                    {
                                        if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                                        {
                                            OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rowCount, string.Format("Updating record {0} of {1}", updateProgressCounter, rowCount)));
                                        }
                                        // Clearing for each row keeps earlier values out of fields
                                        // that this row leaves null.
                                        dataRecord.ClearData();

                                        foreach (Column column in flatDataTable.Columns.Values)
                                        {
                                            if (!string.IsNullOrWhiteSpace(column.FieldName))
                                            {
                                                IDataField field = dataRecord.GetField(column.FieldName) as IDataField;
                                                // The value is read under column.Name only, unlike
                                                // the stream writer, which also tries FieldName.
                                                if (row[column.Name] != System.DBNull.Value)
                                                {
                                                    DataRecordHelper.SetValue(field, row[column.Name]);
                                                }
                                            }
                                        }

                                        IEnumerable<IFieldData> primaryKeyFields = null;

                                        int primaryKeyIndex = dataRecord.Keys.IndexOf("PRIMARY");
                                        if (primaryKeyIndex >= 0)
                                        {
                                            primaryKeyFields = dataRecord.Keys[primaryKeyIndex].Fields;
                                        }

                                        formInfoKey = -1;
                                        updateKind = UpdateKindEnum.Insert;
                                        Guid updateGUID = Guid.Empty;

                                        int cnt = 0;

                                        foreach (BaseTableAdapter tableAdapter in tableAdapters.FlatDataTableAdapters.Values)
                                        {
                                            // A null key list skips the check, so keyless rows are
                                            // inserted.
                                            if (cnt == 0 && primaryKeyFields != null)
                                            {
                                                updateKind = ((FlatDataTableAdapter)tableAdapter).DetermineUpdateKind(primaryKeyFields, connection.ConnectionBase);
                                            }

                                            tableAdapter.Update(dataModelKey, formInfoKey, primaryKeyFields, updateGUID, DateTime.MinValue, DateTime.MinValue, dataRecord, false, updateKind, connection.ConnectionBase);
                                            cnt++;
                                        }
                                        updateProgressCounter++;
                                    }

                                    connection.ConnectionBase.CommitTransaction();

                                    if (OnUpdateProgress != null)
                                    {
                                        OnUpdateProgress(new ProgressEventArgs(rowCount, rowCount, "Update completed"));
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    if (OnUpdateProgress != null)
                                    {
                                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                                    }

                                    connection.ConnectionBase.RollbackTransaction();
                                    throw e;
                                }
                            }
                            else
                            {
                                throw new BlaiseDataProviderException("Error while updating. BlaiseDataSet does not contain a flat data table.");
                            }
                        }
                        break;

                    default:
                        // Internal and any other formats are rejected by this writer.
                        throw new NotImplementedException("Update has not been implemented for this kind of DataInterface");
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (dataRecord != null)
                {
                    ((PooledDataRecord)dataRecord).Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true when the data model has no "PRIMARY" key, and also when there is no
        /// connection. Callers use it as the append flag, so keyless data is appended and keyed
        /// data overwrites the file.
        /// </summary>
        private bool AppendFile()
        {
            bool datamodelHasPrimaryKey = true;

            if (_blaiseConnection != null)
            {
                datamodelHasPrimaryKey = _blaiseConnection.DataInterface.DataModel.Keys.IndexOf("PRIMARY") == -1;
            }

            return datamodelHasPrimaryKey;
        }

        /// <summary>
        /// The whole buffer is written in one call with the given encoding. Disposing the writer
        /// flushes and closes the file.
        /// </summary>
        private void WriteStringBuilderToFile(StringBuilder sb, string textFileName, bool append, Encoding encoding)
        {
            // With append false, an existing file is truncated. With append true, a missing file
            // is created.
            using (StreamWriter sw = new StreamWriter(textFileName, append, encoding))
            {
                sw.Write(sb.ToString());
            }
        }

        /// <summary>
        /// Writes stream records to the delimited file in one pass, with side files for open fields
        /// or field properties. enforceAppendTextFile forces appending; otherwise AppendFile
        /// decides. One record is reused for every row: the caller's, or one taken from the
        /// connection.
        /// </summary>
        private void UpdateTextFile(List<IRecordData> records, bool enforceAppendTextFile = false, IDataRecord dataRecord = null)
        {
            if (records != null)
            {
                try
                {
                    TextFileSettings textFileSettings = GetTextFileSetttings();
                    string textFileName = GetTextFileName();
                    bool append = enforceAppendTextFile || AppendFile();

                    if (dataRecord == null)
                    {
                        dataRecord = _blaiseConnection.GetDataRecord();
                    }

                    StringBuilder sb = new StringBuilder();
                    StringBuilder openFields_Blaise4 = null;

                    if (textFileSettings.Blaise4Compatible)
                    {
                        openFields_Blaise4 = new StringBuilder();
                    }

                    StringBuilder sbFieldProperties = null;

                    if (!textFileSettings.Blaise4Compatible && TextFileUtils.TextFileUtils.HasFieldProperties(dataRecord.DataModel))
                    {
                        sbFieldProperties = new StringBuilder();

                        // The field property header is written whenever headers are on, even when
                        // appending, because the .fps file is always overwritten.
                        if (textFileSettings.Header)
                        {
                            TextFileUtils.TextFileUtils.WriteFieldPropertiesHeader(sbFieldProperties, textFileSettings);
                        }
                    }

                    // The main header is written only when the file is being overwritten.
                    if (textFileSettings.Header && !append)
                    {
                        TextFileUtils.TextFileUtils.WriteHeader(dataRecord, sb, textFileSettings, records.Count > 0);
                    }

                    int updateProgressCounter = 0;

                    foreach (IRecordData record in records)
                    {
                        if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                        {
                            OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, records.Count, string.Format("Writing record {0} of {1}", updateProgressCounter, records.Count)));
                        }

                        // An empty stream means the record carries only its fields, so the record
                        // is cleared and assigned from them instead.
                        if (record.CompressedData.Length != 0)
                        {
                            DataRecordHelper.SetRecordStream(dataRecord, record.CompressedData);
                        }
                        else
                        {
                            dataRecord.ClearData();
                            dataRecord.Assign(record.Fields);
                        }

                        ExecuteRulesIfNeeded(dataRecord, textFileSettings);
                        TextFileUtils.TextFileUtils.WriteRecordData(dataRecord, sb, textFileSettings, false);

                        if (textFileSettings.Blaise4Compatible)
                        {
                            TextFileUtils.TextFileUtils.WriteOpenFields_Blaise4Compatible(dataRecord, openFields_Blaise4, updateProgressCounter + 1);
                        }

                        if (sbFieldProperties != null)
                        {
                            TextFileUtils.TextFileUtils.WriteFieldProperties(dataRecord, sbFieldProperties, textFileSettings, updateProgressCounter + 1);
                        }

                        sb.AppendLine();
                        updateProgressCounter++;
                    }

                    WriteStringBuilderToFile(sb, textFileName, append, textFileSettings.Encoding);

                    if (openFields_Blaise4 != null && openFields_Blaise4.Length > 0)
                    {
                        WriteStringBuilderToFile(openFields_Blaise4, Path.ChangeExtension(textFileName, ".opn"), false, textFileSettings.Encoding);
                    }

                    if (sbFieldProperties != null && sbFieldProperties.Length > 0)
                    {
                        WriteStringBuilderToFile(sbFieldProperties, Path.ChangeExtension(textFileName, ".fps"), false, textFileSettings.Encoding);
                    }

                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(records.Count, records.Count, "Data has been exported."));
                    }
                }
                catch (Exception e)
                {
                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during export: \n\r{0}", e.ToString())));
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes already built data records directly. The header is taken from the first record,
        /// or from a fresh connection record when the list is empty.
        /// </summary>
        private void UpdateTextFile(List<IDataRecord> records)
        {
            if (records != null)
            {
                try
                {
                    TextFileSettings textFileSettings = GetTextFileSetttings();
                    string textFileName = GetTextFileName();

                    // This overload has no forced append and writes no field property file.
                    bool append = AppendFile();

                    StringBuilder sb = new StringBuilder();
                    StringBuilder openFields_Blaise4 = null;

                    if (textFileSettings.Blaise4Compatible)
                    {
                        openFields_Blaise4 = new StringBuilder();
                    }

                    if (textFileSettings.Header && !append)
                    {
                        if (records.Count > 0)
                        {
                            TextFileUtils.TextFileUtils.WriteHeader(records[0], sb, textFileSettings, records.Count > 0);
                        }
                        else
                        {
                            TextFileUtils.TextFileUtils.WriteHeader(_blaiseConnection.GetDataRecord(), sb, textFileSettings, records.Count > 0);
                        }
                    }

                    int updateProgressCounter = 0;

                    foreach (IDataRecord record in records)
                    {
                        if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                        {
                            OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, records.Count, string.Format("Writing record {0} of {1}", updateProgressCounter, records.Count)));
                        }

                        // Each record is written as given, after rules where enabled. Nothing is
                        // reset between records.
                        ExecuteRulesIfNeeded(record, textFileSettings);
                        TextFileUtils.TextFileUtils.WriteRecordData(record, sb, textFileSettings, false);

                        if (textFileSettings.Blaise4Compatible)
                        {
                            TextFileUtils.TextFileUtils.WriteOpenFields_Blaise4Compatible(record, openFields_Blaise4, updateProgressCounter + 1);
                        }

                        sb.AppendLine();
                        updateProgressCounter++;
                    }

                    WriteStringBuilderToFile(sb, textFileName, append, textFileSettings.Encoding);

                    if (textFileSettings.Blaise4Compatible && openFields_Blaise4.Length > 0)
                    {
                        WriteStringBuilderToFile(openFields_Blaise4, Path.ChangeExtension(textFileName, ".opn"), false, textFileSettings.Encoding);
                    }

                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(records.Count, records.Count, "Data has been exported."));
                    }
                }
                catch (Exception e)
                {
                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during export: \n\r{0}", e.ToString())));
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Chooses the text writer from the data set. Stream rows from FormInfo go to
        /// WriteRowsToTextFile, and column rows from XDIData go to WriteFlatDataTableToTextFile. A
        /// data set without the needed table throws.
        /// </summary>
        private void UpdateTextFile(IDataSet dataSet, bool updateAll, IDataRecord dataRecord, PooledTableAdapters tableAdapters, bool forceAppend = false)
        {
            TextFileSettings textFileSettings = GetTextFileSetttings();
            string textFileName = GetTextFileName();

            // The data set's own stream support picks the table and the writer, not the target
            // interface's.
            if (dataSet.DataInterface.SupportsRecordStreams)
            {
                Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                if (flatDataTable != null)
                {
                    DataRow[] dataRows = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name].Select();

                    WriteRowsToTextFile(dataRecord, dataRows, textFileSettings, textFileName, forceAppend);
                }
                else
                {
                    throw new BlaiseDataProviderException("Error while updating. BlaiseDataSet does not contain a FormInfo table.");
                }
            }
            else
            {
                Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);

                if (flatDataTable != null)
                {
                    WriteFlatDataTableToTextFile(dataRecord, dataSet, flatDataTable, textFileSettings, textFileName, forceAppend);
                }
                else
                {
                    throw new BlaiseDataProviderException("Error while updating. BlaiseDataSet does not contain a flat data table.");
                }
            }
        }

        /// <summary>
        /// Decodes each DataStream into the one record and adds a text line for it. The lines and
        /// the open-field text are written only after the loop, and this path writes no field
        /// property file.
        /// </summary>
        private void WriteRowsToTextFile(IDataRecord dataRecord, DataRow[] dataRows, TextFileSettings settings, string textFileName, bool forceAppend = false)
        {
            try
            {
                int updateProgressCounter = 0;
                int rowCount = dataRows.Length;

                StringBuilder sb = new StringBuilder();
                StringBuilder openFields_Blaise4 = null;

                if (settings.Blaise4Compatible)
                {
                    openFields_Blaise4 = new StringBuilder();
                }

                // On the data set path, forceAppend arrives from the insertOnly parameter of
                // UpdateSingleTableDataFile.
                bool append = forceAppend || AppendFile();

                if (settings.Header && !append)
                {
                    TextFileUtils.TextFileUtils.WriteHeader(dataRecord, sb, settings, rowCount > 0);
                }

                foreach (DataRow row in dataRows)
                {
                    if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                    {
                        OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rowCount, string.Format("Updating record {0} of {1}", updateProgressCounter, rowCount)));
                    }

                    DataRecordHelper.SetRecordStream(dataRecord, row["DataStream"] as byte[]);
                    ExecuteRulesIfNeeded(dataRecord, settings);
                    TextFileUtils.TextFileUtils.WriteRecordData(dataRecord, sb, settings, false);

                    if (settings.Blaise4Compatible)
                    {
                        TextFileUtils.TextFileUtils.WriteOpenFields_Blaise4Compatible(dataRecord, openFields_Blaise4, updateProgressCounter + 1);
                    }

                    sb.AppendLine();

                    updateProgressCounter++;
                }

                WriteStringBuilderToFile(sb, textFileName, append, settings.Encoding);

                if (settings.Blaise4Compatible && openFields_Blaise4.Length > 0)
                {
                    WriteStringBuilderToFile(openFields_Blaise4, Path.ChangeExtension(textFileName, ".opn"), false, settings.Encoding);
                }

                if (OnUpdateProgress != null)
                {
                    OnUpdateProgress(new ProgressEventArgs(rowCount, rowCount, "Data has been exported."));
                }
            }
            catch (System.Exception e)
            {
                if (OnUpdateProgress != null)
                {
                    OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                }
                throw e;
            }
        }

        /// <summary>
        /// Rules run only for Blaise 4 compatible output that defines an off-route or unprocessed
        /// marker, because only then do route states affect the written values. A PooledDataRecord
        /// is unwrapped to reach its hierarchical record.
        /// </summary>
        private void ExecuteRulesIfNeeded(IDataRecord dataRecord, TextFileSettings settings)
        {
            if (dataRecord != null && settings.Blaise4Compatible)
            {
                if (!string.IsNullOrWhiteSpace(settings.OffRouteChar) || !string.IsNullOrWhiteSpace(settings.UnprocessedChar))
                {
                    IHierarchicalRecord hierarchicalRecord = dataRecord as IHierarchicalRecord;
                    // A record that is itself hierarchical is used directly. Otherwise a pooled
                    // wrapper is unwrapped, and any other record type runs no rules.
                    if (hierarchicalRecord == null && dataRecord is PooledDataRecord)
                    {
                        hierarchicalRecord = ((PooledDataRecord)dataRecord).InternalDataRecord as IHierarchicalRecord;
                    }

                    if (hierarchicalRecord != null)
                    {
                        hierarchicalRecord.ExecuteRules();
                    }
                }
            }
        }

        /// <summary>
        /// The provider is built around the first record, so that record is written without being
        /// assigned again. Each later record is assigned before writing. EndWrite runs even when a
        /// write fails.
        /// </summary>
        private void UpdateXMLFile(List<IDataRecord> records, bool enforceAppend = false)
        {
            if (records != null)
            {
                XmlData.XmlDataProvider xmlDataProvider = null;

                try
                {
                    string fileName = _blaiseConnection.DataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
                    bool append = enforceAppend || AppendFile();

                    // An empty list still runs BeginWrite and EndWrite, with a record taken from
                    // the connection.
                    if (records.Count > 0)
                    {
                        // This overload never asks for compatible XML: false is passed where the
                        // stream overload passes blaise4CompatibleXml.
                        xmlDataProvider = new XmlData.XmlDataProvider(records[0] as IHierarchicalRecord, fileName, append, false);
                        ((IDataRecord)xmlDataProvider.DataRecord).ActiveMode = records[0].ActiveMode;
                    }
                    else
                    {
                        xmlDataProvider = new XmlData.XmlDataProvider((_blaiseConnection.GetDataRecord() as PooledDataRecord).InternalDataRecord as IHierarchicalRecord, fileName, append, false);
                    }

                    try
                    {
                        xmlDataProvider.BeginWrite();
                        // The counter starts at 1, so progress reports fall on records 50, 100,
                        // and so on, and "counter > 1" identifies records after the first.
                        int updateProgressCounter = 1;

                        foreach (IDataRecord record in records)
                        {
                            if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                            {
                                OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, records.Count, string.Format("Writing record {0} of {1}", updateProgressCounter, records.Count)));
                            }

                            if (updateProgressCounter > 1)
                            {
                                xmlDataProvider.DataRecord = record as IHierarchicalRecord;
                                ((IDataRecord)xmlDataProvider.DataRecord).ActiveMode = record.ActiveMode;
                            }
                            xmlDataProvider.WriteRecord();
                            updateProgressCounter++;
                        }
                    }
                    finally
                    {
                        xmlDataProvider.EndWrite();
                    }

                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(records.Count, records.Count, "Data has been exported."));
                    }
                }
                catch (Exception e)
                {
                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during export: \n\r{0}", e.ToString())));
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// One data record is reused for every stream. Each stream is loaded into it together with
        /// its ActiveMode before each write.
        /// </summary>
        private void UpdateXMLFile(List<IRecordData> records, bool enforceAppend = false, bool blaise4CompatibleXml = false, IHierarchicalRecord dataRecord = null)
        {
            if (records != null)
            {
                XmlData.XmlDataProvider xmlDataProvider = null;

                try
                {
                    // A caller's record is used as given. Otherwise the pooled record is unwrapped
                    // to its HierarchicalDataRecord.
                    IHierarchicalRecord recordData = dataRecord != null ? dataRecord : (_blaiseConnection.GetDataRecord() as PooledDataRecord).InternalDataRecord as HierarchicalDataRecord;
                    string fileName = _blaiseConnection.DataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
                    bool append = enforceAppend || AppendFile();

                    xmlDataProvider = new XmlData.XmlDataProvider(recordData, fileName, append, blaise4CompatibleXml);

                    try
                    {
                        xmlDataProvider.BeginWrite();
                        int updateProgressCounter = 1;

                        foreach (IRecordData record in records)
                        {
                            if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                            {
                                OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, records.Count, string.Format("Writing record {0} of {1}", updateProgressCounter, records.Count)));
                            }

                            // The cast back to IDataRecord requires the hierarchical record to
                            // implement both interfaces.
                            DataRecordHelper.SetRecordStream((IDataRecord)recordData, record.CompressedData);
                            ((IDataRecord)recordData).ActiveMode = record.ActiveMode;
                            xmlDataProvider.WriteRecord();
                            updateProgressCounter++;
                        }
                    }
                    finally
                    {
                        // EndWrite runs even when a record fails, and the exception then reaches
                        // the outer catch.
                        xmlDataProvider.EndWrite();
                    }

                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(records.Count, records.Count, "Data has been exported."));
                    }
                }
                catch (Exception e)
                {
                    if (OnUpdateProgress != null)
                    {
                        OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during export: \n\r{0}", e.ToString())));
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes a data set to the XML data file. FormInfo stream rows are decoded one at a time
        /// into the pooled record and written through one provider. XDIData column rows are first
        /// turned into streams and passed to the stream overload. A data set with streams but no
        /// FormInfo table throws, and one without streams and without an XDIData table writes
        /// nothing.
        /// </summary>
        private void UpdateXMLFile(IDataSet dataSet, bool updateAll, IDataRecord dataRecord, PooledTableAdapters tableAdapters)
        {
            DataRow[] dataRows = null;
            string fileName = _blaiseConnection.DataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());

            // The data set's own stream support picks the route, not the target interface's.
            if (dataSet.DataInterface.SupportsRecordStreams)
            {
                Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.FormInfo);
                if (flatDataTable != null)
                {
                    dataRows = ((ExclusiveDataSet)dataSet).DataSet.Tables[flatDataTable.Name].Select();

                    XmlData.XmlDataProvider xmlDataProvider = null;

                    try
                    {
                        int updateProgressCounter = 0;
                        int rowCount = dataRows.Length;

                        // This provider is opened with the default append setting. Close is
                        // reached only on success, so a failing row leaves it open.
                        xmlDataProvider = new XmlData.XmlDataProvider((IHierarchicalRecord)(((PooledDataRecord)dataRecord).InternalDataRecord as HierarchicalDataRecord), fileName);
                        xmlDataProvider.BeginWrite();

                        foreach (DataRow row in dataRows)
                        {
                            if (OnUpdateProgress != null && updateProgressCounter % 50 == 0)
                            {
                                OnUpdateProgress(new ProgressEventArgs(updateProgressCounter, rowCount, string.Format("Updating record {0} of {1}", updateProgressCounter, rowCount)));
                            }

                            DataRecordHelper.SetRecordStream(dataRecord, row["DataStream"] as byte[]);
                            xmlDataProvider.WriteRecord();
                            updateProgressCounter++;
                        }
                        xmlDataProvider.Close();

                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(rowCount, rowCount, "Data has been exported."));
                        }
                    }
                    catch (System.Exception e)
                    {
                        if (OnUpdateProgress != null)
                        {
                            OnUpdateProgress(new ProgressEventArgs(-1, -1, string.Format("Error during update: \n\r{0}", e.Message)));
                        }
                        throw e;
                    }
                }
                else
                {
                    throw new BlaiseDataProviderException("Error while updating. BlaiseDataSet does not contain a FormInfo table.");
                }
            }
            else
            {
                Table flatDataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData);
                if (flatDataTable != null)
                {
                    List<IRecordData> records = GetRecordsFromFlatDataTable(dataSet, flatDataTable, dataRecord);
                    // No append flag is passed, so AppendFile decides inside the stream overload.
                    UpdateXMLFile(records);
                }
            }
        }

        #endregion

        /// <summary>
        /// The source data set decides whether rows hold streams. The target interface decides the
        /// writer: stream-capable storage or a single-table file. A data set with neither streams
        /// nor an XDIData table is rejected.
        /// </summary>
        private void SubmitUpdates(IDataSet dataSet, bool updateAll, PooledTableAdapters tableAdapters, PooledConnection connection, bool insertOnly = false)
        {
            if (dataSet.DataInterface.SupportsRecordStreams)
            {
                if (_blaiseConnection.DataInterface.SupportsRecordStreams)
                {
                    UpdateStreamBasedStorage(dataSet, updateAll, tableAdapters, connection, insertOnly);
                }
                else
                {
                    UpdateSingleTableDataFile(dataSet, updateAll, tableAdapters, connection);
                }
            }
            else
            {
                // A streamless data set needs an XDIData table to supply the column values to the
                // writers.
                if (dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.XDIData) != null)
                {
                    if (_blaiseConnection.DataInterface.SupportsRecordStreams)
                    {
                        UpdateStreamBasedStorage(dataSet, updateAll, tableAdapters, connection, insertOnly);
                    }
                    else
                    {
                        UpdateSingleTableDataFile(dataSet, updateAll, tableAdapters, connection);
                    }
                }
                else
                {
                    throw new NotImplementedException("Update via BlaiseDataAdapter has not been implemented (yet) for this kind of data interface");
                }
            }
        }

        /// <summary>
        /// Updates the data interface's kernel tables. This should be done once every so many updates.
        /// </summary>
        public void UpdateMetaTables()
        {
            // A missing connection or interface makes the call do nothing.
            if (_blaiseConnection != null && _blaiseConnection.DataInterface != null)
            {
                PooledTableAdapters tableAdapters = _blaiseConnection.GetTableAdapters();

                // Null adapters throw before any pooled connection is taken.
                if (tableAdapters == null)
                {
                    throw new BlaiseDataProviderException("Cannot update meta tables, because the data interface's table adapters could not be initialized");
                }

                PooledConnection pooledConnection = _blaiseConnection.GetPooledConnection();

                try
                {
                    // The data model key lookup and the ID info update share one transaction.
                    pooledConnection.ConnectionBase.BeginTransaction();

                    int dataModelKey = -1;

                    if (tableAdapters.DataModelInfoTableAdapter != null)
                    {
                        dataModelKey = tableAdapters.DataModelInfoTableAdapter.GetDataModelKey(pooledConnection.ConnectionBase);
                    }

                    if (tableAdapters.IdInfoTableAdapter != null)
                    {
                        tableAdapters.IdInfoTableAdapter.Update(dataModelKey, pooledConnection.ConnectionBase);
                    }

                    pooledConnection.ConnectionBase.CommitTransaction();
                }
                catch (System.Exception e)
                {
                    // The transaction is rolled back and the exception rethrown, and both pooled
                    // objects are still disposed in finally.
                    pooledConnection.ConnectionBase.RollbackTransaction();
                    throw e;
                }
                finally
                {
                    if (tableAdapters != null)
                    {
                        tableAdapters.Dispose();
                    }

                    if (pooledConnection != null)
                    {
                        pooledConnection.Dispose();
                    }
                }
            }
        }
    }
}
