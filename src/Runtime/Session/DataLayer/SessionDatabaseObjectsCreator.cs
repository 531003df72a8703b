namespace PritaNor.Blaise.Runtime.Session.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using PritaNor.Blaise.Data.DAL;
    using PritaNor.Blaise.Data.GeneralDataInterface;

    /// <summary>
    /// Class to cater for the management of the various objects required to store session information in SQLite 
    /// </summary>
    public class SessionDatabaseObjectsCreator : IDatabaseObjectsCreator
    {
        #region Fields

        /// <summary>
        /// Default table name
        /// </summary>
        public static readonly string DefaultSessionTableName = "SessionData";

        /// <summary>
        /// Prefix of the index name for mapped session tables
        /// </summary>
        internal readonly string IndexPrefix = "ixu_";

        #endregion

        #region Private Members

        /// <summary>
        /// Column and table mappings
        /// </summary>
        private TableMappings _tableMappings;

        /// <summary>
        /// Table name to be used
        /// </summary>
        private string _sessionTableName;

        /// <summary>
        /// Index name to be used
        /// </summary>
        private string _sessionIndexName;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the table mappings for the session table.
        /// </summary>
        public TableMappings TableMappings
        {
            get
            {
                return _tableMappings;
            }

            set
            {
                _tableMappings = value;

                // Setting the mappings recomputes both names, so a null value falls back to the
                // default table and index names.
                _sessionTableName = GetSessionTableName(_tableMappings);
                _sessionIndexName = GetSessionIndexName(_tableMappings);
            }
        }

        /// <summary>
        /// Gets the Session table name
        /// </summary>
        internal string SessionTableName { get { return _sessionTableName; } }

        /// <summary>
        /// Gets the session index (uses prefix ixu_)
        /// </summary>
        internal string SessionIndexName { get { return _sessionIndexName; } }

        /// <summary>
        /// Gets a value indicating whether SupportsTableMappings. If not, <see cref="GetDefaultTableMappings"/> should be used to ensure
        /// database compatibility
        /// </summary>
        public bool SupportsTableMappings
        {
            get { return true; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SessionDatabaseObjectsCreator()
        {
            // These defaults must agree with GetSessionTableName and GetSessionIndexName for a
            // null mapping, so both constructors produce the same names.
            _sessionTableName = DefaultSessionTableName;
            _sessionIndexName = "ixu_session";
        }

        /// <summary>
        /// Non-default constructor, from existing <see cref="TableMappings"/>
        /// </summary>
        /// <param name="tableMappings">The table mappings</param>
        public SessionDatabaseObjectsCreator(TableMappings tableMappings)
        {
            // Goes through the property setter so the table and index names are derived from the
            // mappings.
            TableMappings = tableMappings;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the database objects dependent on the supplied <see cref="ConnectionInfo"/>. This method is inherited from the
        /// <see cref="IDatabaseObjectsCreator"/> interface and this class should provide an implementation.
        /// </summary>
        /// <param name="connectionInfo">The connection information</param>
        /// <returns>A value indicating whether successful</returns>
        public bool CreateDatabaseObjects(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("ConnectionInfo has not been assigned.");
            }

            // Stays true; every failure surfaces as an exception instead of a false return.
            bool returnValue = true;

            try
            {
                using (ConnectionBase connection = DataInterfaceBase.CreateConnection(connectionInfo))
                {
                    CreateSessionDataTable(connection);
                }
            }
            catch (Exception exception)
            {
                // Only the message of the inner exception is kept; its type and stack trace are
                // lost.
                throw new ApplicationException("Unable to create database objects. " + exception.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Drops the database objects dependent on the supplied <see cref="ConnectionInfo"/>. This method is inherited from the
        /// <see cref="IDatabaseObjectsCreator"/> interface and this class should provide an implementation.
        /// </summary>
        /// <param name="connectionInfo">The connection information</param>
        /// <returns>A value indicating whether successful</returns>
        public bool DropDatabaseObjects(ConnectionInfo connectionInfo)
        {
            bool returnValue = true;

            if (connectionInfo == null)
            {
                throw new ArgumentNullException("ConnectionInfo has not been assigned.");
            }

            try
            {
                using (ConnectionBase database = DataInterfaceBase.CreateConnection(connectionInfo))
                {                    
                    System.Data.DataTable tableSchema = database.GetSchema(ConnectionBase.SchemaTypeEnum.Tables);
                    // Dropping is skipped when the table is absent, so calling this on an empty
                    // database succeeds.
                    if (CheckTableExists(_sessionTableName, tableSchema))
                    {
                        // Only the table is dropped explicitly; no separate drop of the session
                        // index is issued here.
                        DropTable(database, _sessionTableName);
                    }
                }
            }
            catch (Exception exception)
            {
                throw new ApplicationException("Unable to delete database objects. " + exception.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the database schema to ensure it has the required tables and column structure. This method is inherited from the
        /// <see cref="IDatabaseObjectsCreator"/> interface and this class should provide an implementation.
        /// </summary>
        /// <param name="connectionInfo">The connection information</param>
        /// <param name="messages">A collection of <see cref="ValidationMessage"/>s</param>
        /// <returns>A value indicating whether the schema is valid</returns>
        public bool Validate(ConnectionInfo connectionInfo, List<ValidationMessage> messages)
        {
            bool returnValue = true;

            try
            {
                using (ConnectionBase connection = DataInterfaceBase.CreateConnection(connectionInfo))
                {
                    System.Data.DataTable tableSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Tables);
                    System.Data.DataTable indexSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes);
                    
                    string tableName = _sessionTableName;

                    // Columns are checked only when the table exists, so a missing table yields a
                    // single message rather than one per column.
                    if (!CheckTableExists(tableName, tableSchema))
                    {
                        returnValue = false;
                        messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, string.Format("Table {0} does not exist in database.", tableName), null));
                    }
                    else
                    {
                        if (!CheckAllColumnsExist(tableName, connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns), messages))
                        {
                            returnValue = false;
                        }
                    }

                    // The index is checked even when the table is missing, so both errors can be
                    // reported together.
                    string sessionIndexName = SessionIndexName;
                    if (!CheckIndexExists(sessionIndexName, indexSchema))
                    {
                        returnValue = false;
                        messages.Add(new ValidationMessage(InvolvedItemType.Index, MessageType.Error, string.Format("Index {0} does not exist in database.", sessionIndexName), null));
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors while reading the schema become a database-level message instead of
                // propagating, so Validate never throws for them; a null messages list would still
                // throw here.
                returnValue = false;
                messages.Add(new ValidationMessage(InvolvedItemType.Connection, MessageType.Error, exception.Message, null));
            }

            return returnValue;
        }

        /// <summary>
        /// Checks whether the session table exists
        /// </summary>
        /// <param name="connectionInfo">The <see cref="ConnectionInfo"/></param>
        /// <returns>A value indicating whether the session table exists</returns>
        public bool CheckDatabaseObjectsExist(ConnectionInfo connectionInfo)
        {
            // Only the table is checked; the index is not, unlike in Validate.
            bool systemTableExists = false;

            using (ConnectionBase dataBase = DataInterfaceBase.CreateConnection(connectionInfo))
            {
                DataTable tableSchema = dataBase.GetSchema(ConnectionBase.SchemaTypeEnum.Tables);
                systemTableExists = CheckTableExists(this._sessionTableName, tableSchema);
            }

            return systemTableExists;
        }
        
        /// <summary>
        /// Gets the default mapping
        /// </summary>
        /// <returns>The <see cref="TableMappings"/></returns>
        public TableMappings GetDefaultTableMappings()
        {
            TableMappings result = new TableMappings();
            // Maps the default name to itself, so the derived names become "SessionData" and
            // "ixu_SessionData", not the "ixu_session" used when no mappings are set.
            result.Add(new TableMapping(DefaultSessionTableName, DefaultSessionTableName));

            return result;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Create the session data table with <see cref="TableMappings"/> applied
        /// </summary>
        /// <param name="connection">The connection to create the table in</param>
        /// <param name="isOldVersion">Whether the table is created in the old layout</param>
        internal void CreateSessionDataTable(ConnectionBase connection, bool isOldVersion = false)
        {
            CreateTableStatementBase createTable = connection.CommandBuilder.CreateCreateTable();
            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            createTable.Columns.Add("InstrumentName", new ColumnDefinition(DataTypeEnum.String, 40) { NoCase = true }, false);
            createTable.Columns.Add("Content", new ColumnDefinition(DataTypeEnum.Blob), true);

            var primaryKeyValueColumn = new ColumnDefinition(DataTypeEnum.String, 255);        
            // The old layout stores PrimaryKeyValue with case-sensitive comparison, which changes
            // how the unique index treats values differing only in case.
            if (!isOldVersion)
            {
                primaryKeyValueColumn.NoCase = true;
            }
            createTable.Columns.Add("PrimaryKeyValue", primaryKeyValueColumn, true);

            // Id alone is the primary key; uniqueness of a session per instrument comes from the
            // separate index.
            createTable.PrimaryKeyColumns.Add("Id");

            // The old layout lacks the four tracking columns, so Validate reports it as having
            // missing columns.
            if (!isOldVersion)
            {                           
                createTable.Columns.Add("Creation", new ColumnDefinition(DataTypeEnum.DateTime), false);
                createTable.Columns.Add("LastModification", new ColumnDefinition(DataTypeEnum.DateTime), false);
                createTable.Columns.Add("State", new ColumnDefinition(DataTypeEnum.Boolean), true);
                createTable.Columns.Add("Status", new ColumnDefinition(DataTypeEnum.String, 40), true);
            }

            createTable.ObjectName = _sessionTableName;

            connection.ExecuteNonQuery(createTable, false);

            // The index is created after the table because it references the table's columns.
            CreateSessionIndex(connection);
        }

        /// <summary>
        /// Create a unique session index for the connection.
        /// </summary>
        /// <param name="connection">The connection to create the table in</param>
        internal virtual void CreateSessionIndex(ConnectionBase connection)
        {
            // The pair PrimaryKeyValue and InstrumentName must be unique; rows where
            // PrimaryKeyValue is null may still be allowed to repeat, depending on the database.
            CreateUniqueIndexStatementBase createTable = connection.CommandBuilder.CreateCreateUniqueIndex();
            createTable.Columns.Add("PrimaryKeyValue");
            createTable.Columns.Add("InstrumentName");
            createTable.IndexName = _sessionIndexName;
            createTable.ObjectName = _sessionTableName;

            using (connection.CreateCommand())
            {
                // check if index exists
                System.Data.DataTable indexSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes);
                // An existing index with this name is dropped first so recreation does not fail on
                // a duplicate name and the column list is always the current one.
                if (CheckIndexExists(_sessionIndexName, indexSchema))
                {
                    var dropIndex = connection.CommandBuilder.CreateDropIndex();
                    dropIndex.ObjectName = createTable.IndexName;
                    connection.ExecuteNonQuery(dropIndex, false);
                }
            }

            connection.ExecuteNonQuery(createTable, false);
        }

        /// <summary>
        /// Drops the table from the database
        /// </summary>
        /// <param name="connection">The connection to drop the table from</param>
        /// <param name="tableName">The name of the table to drop</param>
        private void DropTable(ConnectionBase connection, string tableName)
        {
            DropTableStatementBase dropTable = connection.CommandBuilder.CreateDropTable();
            dropTable.ObjectName = tableName;

            connection.ExecuteNonQuery(dropTable, false);
        }

        /// <summary>
        /// Checks if the table exists in the DataTable holding the table schema
        /// </summary>
        /// <param name="table">The table name</param>
        /// <param name="columnSchema">The data table holding the database schema information</param>
        /// <returns>A value indiciating whether the table is present in the schema</returns>
        private bool CheckTableExists(string table, DataTable columnSchema)
        {
            bool returnValue = false;
            // Quotes are doubled so a table name containing an apostrophe does not break the
            // filter expression.
            string tableFilter = string.Format("Table = '{0}'", EscapeFilterValue(table));
            // The Select match follows the DataTable's CaseSensitive setting, so name case may or
            // may not matter.
            if (columnSchema.Select(tableFilter).Length > 0)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Checks if the index exists in the DataTable holding the table schema
        /// </summary>
        /// <param name="index">The index name</param>
        /// <param name="indexSchema">The data table holding the database schema information</param>
        /// <returns>A value indiciating whether the index is present in the schema</returns>
        private bool CheckIndexExists(string index, DataTable indexSchema)
        {
            bool returnValue = false;
            string indexFilter = string.Format("index = '{0}'", EscapeFilterValue(index));
            if (indexSchema.Select(indexFilter).Length > 0)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Checks all required session columns exist in the DataTable holding the table schema
        /// </summary>
        /// <param name="tableName">The table name</param>
        /// <param name="columnSchema">The data table holding the database schema information</param>
        /// <param name="messages">Collection of validation messages</param>
        /// <returns>A value indicating whether all required columns are present in the schema.</returns>
        private bool CheckAllColumnsExist(string tableName, DataTable columnSchema, List<ValidationMessage> messages)
        {
            // Uses non-short-circuit & so every column is evaluated; CheckColumnExists adds no
            // messages itself, so missing columns only affect the result.
            return CheckColumnExists(tableName, "Id", columnSchema, messages)
                                  & CheckColumnExists(tableName, "InstrumentName", columnSchema, messages)
                                  & CheckColumnExists(tableName, "Content", columnSchema, messages) 
                                  & CheckColumnExists(tableName, "PrimaryKeyValue",columnSchema, messages)
                                  & CheckColumnExists(tableName, "Id", columnSchema, messages) 
                                  & CheckColumnExists(tableName, "Creation", columnSchema, messages)
                                  & CheckColumnExists(tableName, "LastModification", columnSchema, messages)
                                  & CheckColumnExists(tableName, "State", columnSchema, messages)
                                  & CheckColumnExists(tableName, "Status",columnSchema, messages);
        }

        /// <summary>
        /// Checks if the column exists in the DataTable holding the table schema
        /// </summary>
        /// <param name="table">The table name</param>
        /// <param name="column">The column name</param>
        /// <param name="columnSchema">The data table holding the database schema information</param>
        /// <param name="messages">Collection of validation messages</param>
        /// <returns>A value indiciating whether the column is present in the schema</returns>
        private bool CheckColumnExists(string table, string column, DataTable columnSchema, List<ValidationMessage> messages)
        {
            bool returnValue = false;
            string columnFilter = string.Format("Table = '{0}' AND Column = '{1}'", EscapeFilterValue(table), EscapeFilterValue(column));
            if (columnSchema.Select(columnFilter).Length > 0)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Escapes a value for use inside a quoted DataTable filter expression
        /// </summary>
        /// <param name="value">The value to escape</param>
        /// <returns>The escaped value</returns>
        private static string EscapeFilterValue(string value)
        {
            // A null value returns null, which string.Format turns into an empty name inside the
            // quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Gets the SessionTable name from the mappings
        /// </summary>
        /// <param name="mappings">The mappings</param>
        /// <returns>The <see cref="string"/> containing the table name</returns>
        private string GetSessionTableName(TableMappings mappings)
        {
            string result = DefaultSessionTableName;

            if (mappings != null)
            {
                // Only the first mapping whose Table equals the default name counts; later
                // duplicates are ignored.
                var tableMapping = mappings.FirstOrDefault(i => i.Table == DefaultSessionTableName);

                if (tableMapping != null)
                {
                    result = tableMapping.Name;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the session index name from the mappings
        /// </summary>
        /// <param name="mappings">The mappings</param>
        /// <returns>The <see cref="string"/> containing the index name</returns>
        private string GetSessionIndexName(TableMappings mappings)
        {
            string result = "ixu_session";

            if (mappings != null)
            {
                var tableMapping = mappings.FirstOrDefault(i => i.Table == DefaultSessionTableName);

                if (tableMapping != null)
                {
                    // Prefix plus mapped name, e.g. mapping to "Sessions2" gives index
                    // "ixu_Sessions2".
                    result = IndexPrefix + tableMapping.Name;
                }
            }

            return result;
        }
        #endregion
    }
}
