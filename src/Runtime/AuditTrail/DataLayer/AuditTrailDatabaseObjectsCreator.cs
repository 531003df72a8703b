/*
 * Creates, drops, validates and checks for the two audit tables (session and event) and their
 * indexes through the DAL command builder. Physical table and index names come from TableMappings:
 * the property setter recomputes all four cached names, and the default constructor uses fixed
 * defaults. Each method that takes a ConnectionInfo opens and disposes its own connection, and
 * reads the column schema to decide which tables exist. Creation builds the session table, then
 * the event table. Each table is followed by its index, and any existing index of the same name is
 * dropped first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;

using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;


namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class AuditTrailDatabaseObjectsCreator : IDatabaseObjectsCreator
    {
        /// <summary>
        /// Logical table names; a TableMapping whose Table equals one of these supplies the
        /// physical name to use instead.
        /// </summary>
        public static readonly string DefaultSessionTableName = "AuditSessionData";
        public static readonly string DefaultEventTableName = "EventData";

        /// <summary>
        /// The four names below are only recalculated when TableMappings is assigned, so later
        /// edits to the assigned collection do not reach them until it is set again.
        /// </summary>
        private TableMappings _tableMappings;
        private string _sessionTableName;
        private string _eventTableName;
        private string _sessionIndexName;
        private string _eventIndexName;

        public TableMappings TableMappings
        {
            get { return _tableMappings; }
            // Null mappings, or mappings without a matching entry, fall back to defaults. Example:
            // an entry with Table "EventData" and Name "Ev2" gives event table "Ev2" and event
            // index "ix_Ev2".
            set
            {
                _tableMappings = value;
                _sessionTableName = GetSessionTableName(_tableMappings);
                _eventTableName = GetEventTableName(_tableMappings);
                _sessionIndexName = GetSessionIndexName(_tableMappings);
                _eventIndexName = GetEventIndexName(_tableMappings);
            }
        }

        internal string SessionTableName
        {
            get { return _sessionTableName; }
        }

        internal string EventTableName
        {
            get { return _eventTableName; }
        }

        public bool SupportsTableMappings
        {
            get { return true; }
        }

        /// <summary>
        /// Field initializers run before constructor bodies, so this is already set when the
        /// mapping constructor calls the TableMappings setter.
        /// </summary>
        internal readonly string IndexPrefix = "ix_";


        /// <summary>
        /// Sets the names directly, leaving _tableMappings null; the index names here differ from
        /// what the prefix rule would derive.
        /// </summary>
        public AuditTrailDatabaseObjectsCreator()
        {
            _eventTableName = DefaultEventTableName;
            _sessionTableName = DefaultSessionTableName;
            _eventIndexName = "ix_eventinfo";
            _sessionIndexName = "ix_sessioninfo";
        }

        /// <summary>
        /// Goes through the property setter so that the table and index names are derived from the
        /// mappings.
        /// </summary>
        public AuditTrailDatabaseObjectsCreator(TableMappings tableMappings)
        {
            TableMappings = tableMappings;
        }


        /// <summary>
        /// Builds the session table first and then the event table, each with its key and index.
        /// Any failure is rethrown as an ApplicationException that carries only the original
        /// message text.
        /// </summary>
        public bool CreateDatabaseObjects(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("ConnectionInfo has not been assigned.");
            }

            bool success = true;

            using (ConnectionBase connection = DataInterfaceBase.CreateConnection(connectionInfo))
            {
                try
                {
                    CreateSessionDataTable(connection);
                    CreateEventDataTable(connection);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Unable to create database objects. " + ex.Message);
                }
            }
            return success;
        }

        /// <summary>
        /// Only tables present in a single schema snapshot are dropped, so a missing table is not
        /// treated as an error.
        /// </summary>
        public bool DropDatabaseObjects(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("ConnectionInfo has not been assigned.");
            }

            bool success = true;

            using (ConnectionBase connection = DataInterfaceBase.CreateConnection(connectionInfo))
            {
                try
                {
                    // A table counts as existing when the column schema has at least one row for
                    // it.
                    DataTable columnSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns);

                    if (CheckTableExists(_sessionTableName, columnSchema))
                    {
                        DropTable(connection, _sessionTableName);
                    }

                    if (CheckTableExists(_eventTableName, columnSchema))
                    {
                        DropTable(connection, _eventTableName);
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Unable to delete database objects. " + ex.Message);
                }
            }
            return success;
        }

        /// <summary>
        /// Both tables are validated even if the first fails, so messages collects problems from
        /// both. Any exception, including a failed connection, becomes one Error message with
        /// InvolvedItemType.Unknown and a false result.
        /// </summary>
        public bool Validate(ConnectionInfo connectionInfo, List<ValidationMessage> messages)
        {
            bool success = true;
            try
            {
                using (ConnectionBase connection = DataInterfaceBase.CreateConnection(connectionInfo))
                {
                    // Each validation reads the column schema again from the same open connection.
                    if (!ValidateSessionDataTable(connection, messages))
                    {
                        success = false;
                    }
                    if (!ValidateEventDataTable(connection, messages))
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                messages.Add(new ValidationMessage(InvolvedItemType.Unknown, MessageType.Error, ex.Message));
            }
            return success;
        }

        /// <summary>
        /// The &amp;&amp; operator short-circuits, so when the event table is missing the session
        /// table is not checked and no warning is traced for it. Exceptions are not caught here.
        /// </summary>
        public bool CheckDatabaseObjectsExist(ConnectionInfo connectionInfo)
        {
            bool found = false;
            using (ConnectionBase connection = DataInterfaceBase.CreateConnection(connectionInfo))
            {
                DataTable columnSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns);
                found = CheckTableExists(_eventTableName, columnSchema) &&
                       CheckTableExists(_sessionTableName, columnSchema);
            }
            return found;
        }

        /// <summary>
        /// Maps each default name to itself, so applying these mappings keeps the default table
        /// names. The index names then become "ix_EventData" and "ix_AuditSessionData" rather than
        /// the constructor defaults.
        /// </summary>
        public TableMappings GetDefaultTableMappings()
        {
            var mappings = new TableMappings();
            mappings.Add(new TableMapping(DefaultEventTableName, DefaultEventTableName));
            mappings.Add(new TableMapping(DefaultSessionTableName, DefaultSessionTableName));
            return mappings;
        }


        /// <summary>
        /// The primary key on SessionId plus InstrumentId is added either inside CREATE TABLE or by
        /// a separate statement afterwards, depending on CanAddPrimaryKeyViaAlterTableStatement. It
        /// is never added both ways.
        /// </summary>
        internal void CreateSessionDataTable(ConnectionBase connection)
        {
            CreateTableStatementBase ctStatement = connection.CommandBuilder.CreateCreateTable();
            ctStatement.Columns.Add("SessionId", new ColumnDefinition(DataTypeEnum.GuidString, 40) { NoCase = true }, false);
            ctStatement.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.GuidString, 40) { NoCase = true }, false);
            ctStatement.Columns.Add("KeyValue", new ColumnDefinition(DataTypeEnum.GuidString, 255) { NoCase = true }, true);
            if (!connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                ctStatement.PrimaryKeyColumns.Add("SessionId");
                ctStatement.PrimaryKeyColumns.Add("InstrumentId");
            }
            ctStatement.ObjectName = _sessionTableName;
            connection.ExecuteNonQuery(ctStatement, false);

            // This must run after the CREATE TABLE statement, because the key is added to an
            // already existing table.
            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                AddPrimaryKeyStatementBase appkStatement = connection.CommandBuilder.CreateAddPrimaryKey();
                appkStatement.Columns.Add("SessionId");
                appkStatement.Columns.Add("InstrumentId");
                appkStatement.ObjectName = _sessionTableName;
                connection.ExecuteNonQuery(appkStatement, false);
            }

            CreateSessionDataIndex(connection);
        }

        /// <summary>
        /// Unique index on InstrumentId plus KeyValue. Any error while reading the index schema or
        /// dropping the old index is swallowed, so creation is still attempted. Errors from the
        /// CREATE itself reach the caller.
        /// </summary>
        private void CreateSessionDataIndex(ConnectionBase connection)
        {
            CreateUniqueIndexStatementBase cuiStatement = connection.CommandBuilder.CreateCreateUniqueIndex();
            cuiStatement.Columns.Add("InstrumentId");
            cuiStatement.Columns.Add("KeyValue");
            cuiStatement.IndexName = _sessionIndexName;
            cuiStatement.ObjectName = _sessionTableName;
            // Only the created command is disposed; every statement runs through the connection
            // itself.
            using (connection.CreateCommand())
            {
                try
                {
                    DataTable indexSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes);

                    if (CheckIndexExists(_sessionIndexName, indexSchema))
                    {
                        DropIndexStatementBase diStatement = connection.CommandBuilder.CreateDropIndex();
                        // The drop statement identifies the index by putting the index name into
                        // ObjectName.
                        diStatement.ObjectName = cuiStatement.IndexName;
                        connection.ExecuteNonQuery(diStatement, false);

                    }
                }
                catch (Exception)
                {
                }
            }
            connection.ExecuteNonQuery(cuiStatement, false);
        }



        /// <summary>
        /// The event table has no primary key; lookups rely on the non-unique index created next.
        /// </summary>
        internal void CreateEventDataTable(ConnectionBase connection)
        {
            CreateTableStatementBase ctStatement = connection.CommandBuilder.CreateCreateTable();
            ctStatement.Columns.Add("SessionId", new ColumnDefinition(DataTypeEnum.GuidString, 40) { NoCase = true }, false);
            ctStatement.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.GuidString, 40) { NoCase = true }, false);
            ctStatement.Columns.Add("TimeStamp", new ColumnDefinition(DataTypeEnum.DateTime), false);
            ctStatement.Columns.Add("Content", new ColumnDefinition(DataTypeEnum.String), true);
            ctStatement.ObjectName = _eventTableName;
            connection.ExecuteNonQuery(ctStatement, false);

            CreateEventDataIndex(connection);
        }

        /// <summary>
        /// Rebuilds the event index by dropping it if present and creating it again.
        /// </summary>
        internal void CheckEventDataIndex(ConnectionBase connection)
        {
                CreateEventDataIndex(connection);
        }

        /// <summary>
        /// Non-unique index on InstrumentId, SessionId and TimeStamp. Unlike the session index,
        /// there is no try/catch here, so a failed schema read or drop stops the method before the
        /// CREATE runs.
        /// </summary>
        private void CreateEventDataIndex(ConnectionBase connection)
        {
            CreateNonUniqueIndexStatementBase cnuiStatement = connection.CommandBuilder.CreateCreateNonUniqueIndex();
            cnuiStatement.Columns.Add("InstrumentId");
            cnuiStatement.Columns.Add("SessionId");
            cnuiStatement.Columns.Add("TimeStamp");
            cnuiStatement.IndexName = _eventIndexName;
            cnuiStatement.ObjectName = _eventTableName;
            using (connection.CreateCommand())
            {
                DataTable indexSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes);

                if (CheckIndexExists(_eventIndexName, indexSchema))
                {
                    DropIndexStatementBase diStatement = connection.CommandBuilder.CreateDropIndex();
                    diStatement.ObjectName = cnuiStatement.IndexName;
                    connection.ExecuteNonQuery(diStatement, false);
                }
            }
            connection.ExecuteNonQuery(cnuiStatement, false);
        }

        /// <summary>
        /// Filters the index schema on its "index" column with a DataTable.Select expression. A
        /// missing index is traced as a warning even when the check comes before the first
        /// creation.
        /// </summary>
        private bool CheckIndexExists(string index, DataTable indexSchema)
        {
            bool result = false;

            string rowFilter = String.Format("index = '{0}'", index);
            if (indexSchema.Select(rowFilter).Length > 0)
            {
                result = true;
            }
            else
            {
                Trace.TraceWarning("Missing Index {0}", index);
            }
            
            return result;
        }

        /// <summary>
        /// Renames a table called "SessionData" to DefaultSessionTableName using bracket-quoted
        /// SQL, ignoring any table mappings. Failure, for example when no such table exists, is
        /// only traced and never thrown.
        /// </summary>
        internal void UpdateDefaultSessionDataTable(ConnectionBase connection)
        {
            try
            {
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = String.Format("ALTER TABLE [{0}] RENAME TO [{1}]", "SessionData", DefaultSessionTableName);
                    connection.ExecuteNonQuery(command, false);
                    Trace.TraceWarning("Table {0} renamed to {1}", "SessionData", DefaultSessionTableName);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(String.Format("Unable to rename table '{0}' to '{1}':", "SessionData", DefaultSessionTableName), ex.Message);
            }
        }

        #region Helper methods

        /// <summary>
        /// The DAL command builder produces the DROP statement, leaving the dialect details to the
        /// connection.
        /// </summary>
        private void DropTable(ConnectionBase connection, string tableName)
        {
            DropTableStatementBase dtStatement = connection.CommandBuilder.CreateDropTable();
            dtStatement.ObjectName = tableName;
            connection.ExecuteNonQuery(dtStatement, false);
        }

        /// <summary>
        /// A missing table yields a single Table-level error and its columns are not checked.
        /// Otherwise the result comes from the column checks.
        /// </summary>
        private bool ValidateTable(ConnectionBase connection, string tableName, List<ValidationMessage> messages)
        {
            bool result = false;

            System.Data.DataTable columnSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns);
            result = CheckTableExists(tableName, columnSchema);
            if (!result)
            {
                messages.Add(new ValidationMessage(InvolvedItemType.Table, MessageType.Error, string.Format("Table {0} does not exist in database.", tableName)));
            }
            else
            {
                result = CheckTableColumns(tableName, columnSchema, messages);
            }
            return result;
        }

        private bool ValidateEventDataTable(ConnectionBase connection, List<ValidationMessage> messages)
        {
            return ValidateTable(connection, _eventTableName, messages);
        }

        private bool ValidateSessionDataTable(ConnectionBase connection, List<ValidationMessage> messages)
        {
            return ValidateTable(connection, _sessionTableName, messages);
        }

        /// <summary>
        /// Shared by drop, validation and the existence check; each absent table is traced as a
        /// warning.
        /// </summary>
        private bool CheckTableExists(string tableName, DataTable columnSchema)
        {
            string query = String.Format("Table = '{0}'", tableName);
            bool result = columnSchema.Select(query).Length > 0;

            if (!result)
            {
                Trace.TraceWarning("Missing Table {0}", tableName);
            }

            return result;
        }

        /// <summary>
        /// The single &amp; operator evaluates every check, so each missing column adds its own
        /// message. Which column set applies is chosen by comparing the name to the cached event
        /// and session names. An unexpected name returns false with only a trace and no validation
        /// message.
        /// </summary>
        private bool CheckTableColumns(string tableName, DataTable columnSchema, List<ValidationMessage> messages)
        {
            bool checkColumns = false;

            if (tableName == _eventTableName)
            {
                checkColumns =
                      CheckColumnExists(tableName, "SessionId", columnSchema, messages)
                    & CheckColumnExists(tableName, "InstrumentId", columnSchema, messages)
                    & CheckColumnExists(tableName, "TimeStamp", columnSchema, messages)
                    & CheckColumnExists(tableName, "Content", columnSchema, messages);
            }
            else if (tableName == _sessionTableName)
            {
                checkColumns =
                      CheckColumnExists(tableName, "SessionId", columnSchema, messages)
                    & CheckColumnExists(tableName, "InstrumentId", columnSchema, messages)
                    & CheckColumnExists(tableName, "KeyValue", columnSchema, messages);
            }
            else
            {
                Trace.TraceWarning(String.Format("Checking table columns failed, table name '{0}' was unexpected", tableName));
            }
            return checkColumns;
        }

        /// <summary>
        /// The format puts the column ({1}) before the table ({0}), e.g. "Missing Column KeyValue
        /// in Table AuditSessionData". The message is both traced and added to messages.
        /// </summary>
        private bool CheckColumnExists(string tableName, string column, DataTable columnSchema, List<ValidationMessage> messages)
        {
            bool result = false;

            string rowFilter = String.Format("Table = '{0}' AND Column = '{1}'", tableName, column);
            if (columnSchema.Select(rowFilter).Length > 0)
            {
                result = true;
            }
            else
            {
                string message = String.Format("Missing Column {1} in Table {0}", tableName, column);
                Trace.TraceWarning(message);
                messages.Add(new ValidationMessage(InvolvedItemType.Column, MessageType.Error, message));
            }

            return result;
        }

        /// <summary>
        /// Uses the first mapping whose Table equals the default session name; its Name becomes the
        /// physical table name.
        /// </summary>
        private string GetSessionTableName(TableMappings mappings)
        {
            string result = DefaultSessionTableName;
            if (mappings != null)
            {
                TableMapping m = mappings.FirstOrDefault(i => { return i.Table == DefaultSessionTableName; });
                if (m != null)
                {
                    result = m.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// The prefix form applies only when a mapping is found, e.g. a mapped session name "Sess"
        /// gives "ix_Sess".
        /// </summary>
        private string GetSessionIndexName(TableMappings mappings)
        {
            string result = "ix_sessioninfo";
            if (mappings != null)
            {
                TableMapping m = mappings.FirstOrDefault(i => { return i.Table == DefaultSessionTableName; });
                if (m != null)
                {
                    result = IndexPrefix + m.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup as for the session table, keyed on the default event name.
        /// </summary>
        private string GetEventTableName(TableMappings mappings)
        {
            string result = DefaultEventTableName;
            if (mappings != null)
            {
                TableMapping m = mappings.FirstOrDefault(i => { return i.Table == DefaultEventTableName; });
                if (m != null)
                {
                    result = m.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Falls back to the fixed default unless an event mapping exists, in which case
        /// IndexPrefix is put in front of the mapped name.
        /// </summary>
        private string GetEventIndexName(TableMappings mappings)
        {
            string result = "ix_eventinfo";
            if (mappings != null)
            {
                TableMapping m = mappings.FirstOrDefault(i => { return i.Table == DefaultEventTableName; });
                if (m != null)
                {
                    result = IndexPrefix + m.Name;
                }
            }
            return result;
        }
        #endregion
    }
}
