/*
 * Stores session records in one database table through a ConnectionBase, building inserts,
 * updates, deletes and selects with the DAL's statement builders. The constructor first makes sure
 * the table exists. Once per connection string in the process, it then checks and migrates the
 * table's layout; on SQLite this can add the Status column and remove duplicate rows before the
 * index is built. The _isOldVersion flag set at construction decides throughout whether only the
 * four base columns are used, or also the creation, modification, state and status columns. Public
 * single-item methods wrap a private overload that takes a connection in their own transaction,
 * while the collection methods run many of those overloads in one transaction that is rolled back
 * on any exception.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects
{
    internal class SessionInfoManager : ISessionInfoManager
    {
        //Table columns
        internal const string columnId = "Id";
        internal const string columnInstrument = "InstrumentName";
        internal const string columnPrimaryKeyValue = "PrimaryKeyValue";
        internal const string columnContent = "Content";
        internal const string columnCreation = "Creation";
        internal const string columnLastModification = "LastModification";
        /// <summary>
        /// Holds the DataEntryState of a SessionInfo2; the column name differs from the property
        /// name.
        /// </summary>
        internal const string columnState = "State";
        internal const string columnStatus = "Status";
        internal const string indexName = "ixu_session";
        /// <summary>
        /// When true, only Id, InstrumentName, Content and PrimaryKeyValue are read and written,
        /// and rows load as plain SessionInfo objects.
        /// </summary>
        private bool _isOldVersion;
        /// <summary>
        /// Supplies the session table and index names and creates both; every statement here takes
        /// its table name from it.
        /// </summary>
        private SessionDatabaseObjectsCreator _databaseObjectsCreator;

        /// <summary>
        /// With isnew the table is created without any checks; otherwise it is created only when
        /// missing, and an existing table is checked and migrated at most once per connection
        /// string.
        /// </summary>
        internal SessionInfoManager(ConnectionBase connection, bool isnew, bool isOldVersion, SessionDatabaseObjectsCreator databaseObjectsCreator)
        {
            _isOldVersion = isOldVersion;
            Connection = connection;
            _databaseObjectsCreator = databaseObjectsCreator;
            if (isnew)
            {
                CreateTable();
            }
            else
            {
                // This column schema is used only to see whether the session table is present;
                // CheckAndUpdateTable reads the schema again itself.
                var tableSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, null);

                if (!CheckTableExists(_databaseObjectsCreator.SessionTableName, tableSchema))
                {
                    CreateTable();
                    // A table just created needs no migration, so this path returns without
                    // recording the connection string.
                    return;
                }

                var connectionString = connection.ConnectionString;
                // The test is made before and again inside the lock so that constructors racing on
                // the same connection string run the migration once; the string is added only
                // after the migration returns, so a migration that throws runs again for the next
                // instance.
                if (!Initialized.Contains(connectionString))
                    lock (Initialized)
                        if (!Initialized.Contains(connectionString))
                        {
                            CheckAndUpdateAllTables(connection);
                            Initialized.Add(connectionString);
                        }
            }
        }

        /// <summary>
        /// Static variable is used to limit checkTableExists calling when it is not necessary.
        /// </summary>
        static List<String> Initialized = new List<string>();

        #region Properties
        /// <summary>
        /// Set once in the constructor and shared by every statement and transaction this instance
        /// issues.
        /// </summary>
        private ConnectionBase Connection { get; set; }
        #endregion
        #region Private Methods

        /// <summary>
        /// Do further databaseTablesChecks (might be overridden)
        /// </summary>
        /// <param name="connection">database connection</param>
        protected virtual void CheckAndUpdateAllTables(ConnectionBase connection)
        {
            // The repair runs before CheckAndUpdateTable rereads the schema, so the checks there
            // see the repaired columns.
            if (connection is SQLiteConnection)
                ((SQLiteConnection)connection).RepairNVarchar2Columns();

            CheckAndUpdateTable(connection);
        }
        private void CreateTable()
        {
            // The creator builds the table in the old or new layout according to _isOldVersion.
            _databaseObjectsCreator.CreateSessionDataTable(Connection, _isOldVersion);
        }
        /// <summary>
        /// Do firther databaseTablesChecks (might be overridden)
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateTable(ConnectionBase connection)
        {
            // Read fresh rather than reused from the constructor, so it reflects anything
            // CheckAndUpdateAllTables changed before this call.
            var tableSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, null);

            if (!CheckTableExists(_databaseObjectsCreator.SessionTableName, tableSchema))
            {
                CreateTable();
                return;
            }

            // Only SQLite connections get the in-place migration below; other providers go through
            // the column check alone.
            if (!(connection is SQLiteConnection))
                CheckAllColumnsExists(_databaseObjectsCreator.SessionTableName, tableSchema);
            else
            {
                CheckAllColumnsExceptStatusColumnExists(_databaseObjectsCreator.SessionTableName, tableSchema);
                // The Status column is added whenever it is missing, also when _isOldVersion is
                // true; existing rows get null in it.
                if (!CheckColumnExists(_databaseObjectsCreator.SessionTableName, columnStatus, tableSchema))
                {
                    using (IDbCommand createPrintersTable = connection.CreateCommand())
                    {
                        createPrintersTable.CommandText = String.Format("ALTER TABLE [{0}] ADD COLUMN {1} nvarchar(40) null",
                            _databaseObjectsCreator.SessionTableName, columnStatus);
                        connection.ExecuteNonQuery(createPrintersTable, false);
                    }
                }

                // Once the session index exists, this whole cleanup-and-index block is skipped on
                // later checks.
                var indexSchema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes, null);

                if (!CheckIndexExists(_databaseObjectsCreator.SessionIndexName, indexSchema))
                {
                    using (IDbCommand createPrintersTable = connection.CreateCommand())
                    {
                        // Old-layout tables have no Creation or State columns, so there the
                        // duplicates are ranked by Id text instead and the row with the greatest
                        // Id string is kept.
                        if (!_isOldVersion)
                        {
                            // Rows with no State get Creation set to DateTime.MinValue, so in the
                            // descending Creation order below they sort after every row that has a
                            // later time and are the ones deleted.
                            var updates = connection.CommandBuilder.CreateUpdate();
                            updates.TableName = _databaseObjectsCreator.SessionTableName;
                            updates.Set.Add(new Identifier(columnCreation), new Constant(DateTime.MinValue));
                            updates.Where.And(new ConditionIsNull(columnState));
                            connection.ExecuteNonQuery(updates, false); 

                            // For each row, the correlated subquery lists the Ids of all rows with
                            // the same InstrumentName and PrimaryKeyValue ordered by Creation
                            // descending, skipping the first (LIMIT -1 means no limit in SQLite);
                            // a row whose Id is in that list is deleted. Example: rows A (Creation
                            // 10:00) and B (11:00) for the same instrument and key give the list
                            // [A], so A is deleted and B kept.
                            createPrintersTable.CommandText =
                                String.Format("DELETE FROM {0} WHERE {1} IN " +
                                "(SELECT {1} FROM {0} AS d WHERE d.{2} = {0}.{2} AND d.{3} = {0}.{3} ORDER BY {4} DESC LIMIT -1 OFFSET 1)",
                                _databaseObjectsCreator.SessionTableName, columnId, columnInstrument, columnPrimaryKeyValue, columnCreation);
                        }
                        else
                            createPrintersTable.CommandText =
                                String.Format("DELETE FROM {0} WHERE {1} IN " +
                                "(SELECT {1} FROM {0} AS d WHERE d.{2} = {0}.{2} AND d.{3} = {0}.{3} ORDER BY {1} DESC LIMIT -1 OFFSET 1)",
                                _databaseObjectsCreator.SessionTableName, columnId, columnInstrument, columnPrimaryKeyValue);
                        // The delete runs before the index is built, so CreateSessionIndex works
                        // on a table whose duplicate instrument and key rows are already gone.
                        connection.ExecuteNonQuery(createPrintersTable, false);
                    }
                    _databaseObjectsCreator.CreateSessionIndex(connection);
                }
            }
        }
        /// <summary>
        /// Any Columns schema row whose Table field equals the name counts as the table existing.
        /// </summary>
        private bool CheckTableExists(string table, DataTable columnSchema)
        {
            var tableFound = false;

            string filter = string.Format("Table = '{0}'",
                            table);

            if (columnSchema.Select(filter).Length > 0)
                tableFound = true;

            return tableFound;
        }

        /// <summary>
        /// Matches the index field of the Indexes schema against the exact index name.
        /// </summary>
        private bool CheckIndexExists(string index, DataTable indexSchema)
        {
            var exists = false;

            string filter = string.Format("index = '{0}'",
                            index);

            if (indexSchema.Select(filter).Length > 0)
                exists = true;

            return exists;
        }

        /// <summary>
        /// True only when one schema row has both the given Table and the given Column value.
        /// </summary>
        private bool CheckColumnExists(string table, string column, DataTable columnSchema)
        {
            var existance = false;

            string filter = string.Format("Table = '{0}' AND Column = '{1}'",
                            table, column);

            if (columnSchema.Select(filter).Length > 0)
                existance = true;

            return existance;
        }
        /// <summary>
        /// The Status column joins the required set only for the new layout.
        /// </summary>
        private bool CheckAllColumnsExists(string table, DataTable columnSchema)
        {
            bool result = CheckAllColumnsExceptStatusColumnExists(table, columnSchema);

            if (!_isOldVersion)
                result = result && CheckColumnExists(table, columnStatus, columnSchema);
            return result;
        }
        /// <summary>
        /// The base columns are required in both layouts; Creation, LastModification and State are
        /// required only when _isOldVersion is false. The &amp;&amp; chain stops at the first
        /// missing column.
        /// </summary>
        private bool CheckAllColumnsExceptStatusColumnExists(string table, DataTable columnSchema)
        {
            bool result = CheckColumnExists(table, columnId, columnSchema) &&
                CheckColumnExists(table, columnInstrument, columnSchema) &&
                CheckColumnExists(table, columnContent, columnSchema) &&
                CheckColumnExists(table, columnPrimaryKeyValue, columnSchema) &&
                CheckColumnExists(table, columnId, columnSchema);

            if (!_isOldVersion)
                result = result && CheckColumnExists(table, columnCreation, columnSchema) &&
                        CheckColumnExists(table, columnLastModification, columnSchema) &&
                        CheckColumnExists(table, columnState, columnSchema);
            return result;
        }

        /// <summary>
        /// Every write and every lookup by Id goes through this, so stored ids and query constants
        /// share the braced text form; ExtractFromRow parses it back with new Guid.
        /// </summary>
        private static string GuidToString(Guid value)
        {
            // the format "B" can be used to convert a Guid into a string such as the following: {3F2504E0-4F89-11D3-9A0C-0305E82C3301}
            // Converts the value of this instance to the equivalent string representation. 
            // The format parameter can be "N", "D", "B", "P", or "X". If format is null or an empty string (""), "D" is used.

            return value.ToString(("B"));
        }

        #endregion
        #region ISession Members

        /// <summary>
        /// Add session into database
        /// </summary>
        /// <param name="session">new session</param>
        /// <returns>generated unique session identifer</returns>
        public Guid Add(SessionInfo session)
        {
            // The private overload does the insert without transaction handling, so the batch Add
            // can run many inserts inside one transaction of its own.
            Connection.BeginTransaction();
            Guid generatedSessionId = Add(session, Connection);
            Connection.CommitTransaction();
            return generatedSessionId;
        }
        private Guid Add(SessionInfo session, ConnectionBase connection)
        {
            // Guid.Empty means no id was chosen, so a new one is generated; the id actually stored
            // is what the caller gets back.
            var sessionId = session.Id;
            if (sessionId.Equals(Guid.Empty))
                sessionId = Guid.NewGuid();

            InsertStatementBase insertStatement = connection.CommandBuilder.CreateInsert();
            insertStatement.TableName = _databaseObjectsCreator.SessionTableName;

            var sessionIdString = GuidToString(sessionId);
            insertStatement.Values.Add(columnId, new Constant(sessionIdString));
            insertStatement.Values.Add(columnInstrument, new Constant(session.InstrumentName));
            insertStatement.Values.Add(columnContent, new Constant(session.Content));
            insertStatement.Values.Add(columnPrimaryKeyValue, new Constant(session.PrimaryKeyValue));
            if (!_isOldVersion)
            {
                // A plain SessionInfo carries no times, so Creation and LastModification both
                // default to the current local time.
                DateTime creation = DateTime.Now;
                DateTime lastModification = creation;
                var sessionInfo2 = session as SessionInfo2;
                // A SessionInfo2 supplies its own times as they are, so unset ones are stored as
                // DateTime.MinValue; State is written only when non-empty and is otherwise left
                // out of the insert.
                if (sessionInfo2 != null)
                {
                    creation = sessionInfo2.Creation;
                    lastModification = sessionInfo2.LastModification;
                    if (!string.IsNullOrEmpty(sessionInfo2.DataEntryState))
                        insertStatement.Values.Add(columnState, new Constant(sessionInfo2.DataEntryState));
                }

                // Status is written for every SessionInfo3, also when it is null.
                var sessionInfo = session as SessionInfo3;
                if (sessionInfo != null)
                {
                    insertStatement.Values.Add(columnStatus, new Constant(sessionInfo.Status));
                }

                insertStatement.Values.Add(columnCreation, new Constant(creation));
                insertStatement.Values.Add(columnLastModification, new Constant(lastModification));
            }
            connection.ExecuteNonQuery(insertStatement, false);
            // Returns the generated or passed id, not a value read back from the database.
            return sessionId;
        }

        /// <summary>
        /// Update session content in database
        /// </summary>
        /// <param name="session"></param>
        public bool Update(SessionInfo session)
        {
            Connection.BeginTransaction();
            // False comes back when no row has the session's id.
            bool updated = Update(session, Connection);
            Connection.CommitTransaction();
            return updated;
        }
        private bool Update(SessionInfo session, ConnectionBase connection)
        {
            // Every listed column is overwritten from the object, Id included with its own value,
            // so a null InstrumentName, Content or PrimaryKeyValue on the object becomes null in
            // the row.
            UpdateStatementBase updateStatement = connection.CommandBuilder.CreateUpdate();
            updateStatement.TableName = _databaseObjectsCreator.SessionTableName;

            var sessionId = GuidToString(session.Id);
            updateStatement.Set.Add(columnId, new Constant(sessionId));
            updateStatement.Set.Add(columnInstrument, new Constant(session.InstrumentName));
            updateStatement.Set.Add(columnContent, new Constant(session.Content));
            updateStatement.Set.Add(columnPrimaryKeyValue, new Constant(session.PrimaryKeyValue));
            if (!_isOldVersion)
            {
                SessionInfo2 sessionInfo2 = null;
                // A plain SessionInfo gets the current time as LastModification, while a
                // SessionInfo2 keeps whatever LastModification it carries, so callers must set it
                // themselves.
                DateTime lastModification = DateTime.Now;
                string dataEntryState = null;
                if (session is SessionInfo2)
                {
                    sessionInfo2 = session as SessionInfo2;
                    lastModification = sessionInfo2.LastModification;
                    dataEntryState = sessionInfo2.DataEntryState;
                }

                updateStatement.Set.Add(columnLastModification, new Constant(lastModification));
                // State changes only for a non-null value, so an empty string clears it while null
                // keeps the stored one; Creation is never touched by an update.
                if (dataEntryState != null)
                    updateStatement.Set.Add(columnState, new Constant(dataEntryState));

                if (session is SessionInfo3)
                {
                    var sessionInfo = session as SessionInfo3;
                    updateStatement.Set.Add(columnStatus, new Constant(sessionInfo.Status));
                }
                

            }

            // The row is matched by the braced id string; an affected row count above zero means
            // the session existed.
            updateStatement.Where.And(new ConditionEqual(new Identifier(columnId), new Constant(sessionId)));
            return connection.ExecuteNonQuery(updateStatement, false) > 0;
        }


        /// <summary>
        /// If session exists in database update it otherwise add session.
        /// </summary>
        /// <param name="session">updated or new session information</param>
        public void Save(SessionInfo session)
        {
            // The existence check runs outside any transaction, and the Update or Add that follows
            // opens its own.
            var existingSession = GetById(session.Id);
            if (existingSession != null)
                Update(session);
            else
                Add(session);
        }
        /// <summary>
        /// Makes the same add-or-update choice as the public Save, but on the caller's connection
        /// and without a transaction of its own, for use inside the batch Save.
        /// </summary>
        private void Save(SessionInfo session, ConnectionBase connection)
        {
            var existingSession = GetById(session.Id, connection);
            if (existingSession != null)
                Update(session, connection);
            else
                Add(session, connection);
        }

        /// <summary>
        /// Remove session from database
        /// </summary>
        /// <param name="sessionId">unique session identifer</param>
        /// <param name="instrumentName">instrument name the session belongs</param>
        public void Remove(Guid sessionId, string instrumentName = null)
        {
            Connection.BeginTransaction();
            // A null or empty instrument name deletes by id alone; otherwise the row must match
            // both instrument and id, and nothing is removed when they disagree.
            if (string.IsNullOrEmpty(instrumentName))
                Remove(sessionId, Connection);
            else
                Remove(instrumentName, sessionId, Connection);

            Connection.CommitTransaction();
        }
        /// <summary>
        /// The affected row count is not checked, so an id with no row is not reported.
        /// </summary>
        private void Remove(Guid sessionId, ConnectionBase connection)
        {
            DeleteStatementBase deleteStatement = connection.CommandBuilder.CreateDelete();
            deleteStatement.TableName = _databaseObjectsCreator.SessionTableName;
            deleteStatement.Where.And(new ConditionEqual(new Identifier(columnId), new Constant(GuidToString(sessionId))));
            connection.ExecuteNonQuery(deleteStatement, false);
        }
        private void Remove(string instrumentName, Guid sessionId, ConnectionBase connection)
        {
            DeleteStatementBase deleteStatement = connection.CommandBuilder.CreateDelete();
            deleteStatement.TableName = _databaseObjectsCreator.SessionTableName;
            deleteStatement.Where.And(new ConditionEqual(new Identifier(columnInstrument), new Constant(instrumentName)));
            deleteStatement.Where.And(new ConditionEqual(new Identifier(columnId), new Constant(GuidToString(sessionId))));
            connection.ExecuteNonQuery(deleteStatement, false);
        }

        /// <summary>
        /// Remove all sessions from database of specific instrument
        /// </summary>
        /// <param name="instrumentName">construction name to clean database</param>
        public void RemoveInstrument(string instrumentName)
        {
            // Deletes every session row of the instrument in one statement inside its own
            // transaction.
            Connection.BeginTransaction();
            DeleteStatementBase deleteStatement = Connection.CommandBuilder.CreateDelete();
            deleteStatement.TableName = _databaseObjectsCreator.SessionTableName;

            deleteStatement.Where.And(new ConditionEqual(new Identifier(columnInstrument), new Constant(instrumentName)));
            Connection.ExecuteNonQuery(deleteStatement,false);
            Connection.CommitTransaction();
        }

        /// <summary>
        /// Return the session with the given id, or null when it does not exist.
        /// </summary>
        /// <returns></returns>
        public SessionInfo GetById(Guid sessionId)
        {
            return GetById(sessionId, Connection);
        }
        /// <summary>
        /// Returns null when no row comes back, and the first row when several match.
        /// </summary>
        private SessionInfo GetById(Guid sessionId, ConnectionBase connection)
        {
            SessionInfo session = null;

            SelectStatementBase statement = CreateSelect(connection);
            statement.From.Add(_databaseObjectsCreator.SessionTableName);
            statement.Where.And(new ConditionEqual(new Identifier(columnId), new Constant(GuidToString(sessionId))));

            DataTable data = connection.ExecuteDataTable(statement, false);

            if ((data != null) && (data.Rows.Count > 0))
            {
                session = ExtractFromRow(data.Rows[0]);
            }
            return session;
        }
        /// <summary>
        /// The selected columns must include every column ExtractFromRow reads by name, so both
        /// follow _isOldVersion in the same way.
        /// </summary>
        private SelectStatementBase CreateSelect(ConnectionBase connection)
        {
            SelectStatementBase statement = connection.CommandBuilder.CreateSelect();
            statement.Select.Add(columnId);
            statement.Select.Add(columnInstrument);
            statement.Select.Add(columnContent);
            statement.Select.Add(columnPrimaryKeyValue);

            if (!_isOldVersion)
            {
                statement.Select.Add(columnCreation);
                statement.Select.Add(columnLastModification);
                statement.Select.Add(columnState);
                statement.Select.Add(columnStatus);
            }
            return statement;
        }

        /// <summary>
        /// Return the session of the instrument with the given primary key value, or null when it does not exist.
        /// </summary>
        /// <returns></returns>
        public SessionInfo GetByKeyValue(string instrumentName, string primaryKeyValue)
        {
            SessionInfo session = null;

            SelectStatementBase statement = CreateSelect(Connection);
            statement.From.Add(_databaseObjectsCreator.SessionTableName);

            // Both instrument and key must match; with several matching rows only the first
            // returned is used.
            statement.Where.And(new ConditionEqual(new Identifier(columnInstrument), new Constant(instrumentName)));
            statement.Where.And(new ConditionEqual(new Identifier(columnPrimaryKeyValue), new Constant(primaryKeyValue)));

            DataTable data = Connection.ExecuteDataTable(statement, false);

            if ((data != null) && (data.Rows.Count > 0))
            {
                session = ExtractFromRow(data.Rows[0]);
            }
            return session;
        }

        /// <summary>
        /// Returns an empty list, not null, when the instrument has no sessions.
        /// </summary>
        public List<SessionInfo> GetAll(string instrumentId)
        {
            List<SessionInfo> result = new List<SessionInfo>();

            SelectStatementBase statement = CreateSelect(Connection);
            statement.From.Add(_databaseObjectsCreator.SessionTableName);
            statement.Where.And(new ConditionEqual(new Identifier(columnInstrument), new Constant(instrumentId)));

            DataTable data = Connection.ExecuteDataTable(statement, false);

            if ((data != null) && (data.Rows.Count > 0))
            {
                foreach (DataRow dr in data.Rows)
                {
                    SessionInfo extractFromRow = ExtractFromRow(dr);
                    result.Add(extractFromRow);
                }
            }
            return result;
        }
        /// <summary>
        /// Rebuilds a session from a row selected through CreateSelect; new-layout rows always
        /// become SessionInfo3, which UpdateStatus relies on when it casts the result.
        /// </summary>
        private SessionInfo ExtractFromRow(DataRow dr)
        {
            object v = dr[columnId];
            SessionInfo result;
            if (_isOldVersion)
                result = new SessionInfo();
            else
            {
                // Null State and Status come back as empty strings through Convert.ToString.
                result = new SessionInfo3()
                             {
                                 DataEntryState = Convert.ToString(dr[columnState]),
                                 Creation = Convert.ToDateTime(dr[columnCreation]),
                                 LastModification = Convert.ToDateTime(dr[columnLastModification]),
                                 Status = Convert.ToString(dr[columnStatus])
                             };
            }
            // The stored braced text is parsed back into a Guid; null InstrumentName or
            // PrimaryKeyValue become empty strings.
            result.Id = new Guid(Convert.ToString(dr[columnId]));
            result.InstrumentName = Convert.ToString(dr[columnInstrument]);
            result.PrimaryKeyValue = Convert.ToString(dr[columnPrimaryKeyValue]);

            // A null Content column arrives as DBNull, which the as cast turns into a null array.
            v = dr[columnContent];
            if (v != null)
                result.Content = v as byte[];
            return result;
        }

        /// <summary>
        /// Switch session to other state. Might be used to restore session
        /// </summary>
        /// <param name="instrumentName">session InstrumentName</param>
        /// <param name="sessionId">session id</param>
        /// <param name="primaryKeyValue">primaryKeyValue to switch logical context</param>
        public Guid? UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue)
        {
            //try the find the session with the logical identifier
            var sessionAtNewContext = GetByKeyValue(instrumentName, primaryKeyValue);

            // Another session already holds the target key, so the one named by sessionId is
            // deleted and the holder's id is returned for the caller to switch to. Example:
            // session X asks for key 5 while Y has key 5, so X is removed and Y's id is returned.
            if (sessionAtNewContext != null && sessionAtNewContext.Id != sessionId)
            {
                //the context is already occupied, so we just remove the other session (which is not used any more) and return the other session
                Remove(sessionId);
                return sessionAtNewContext.Id;
            }

            // With no other holder, the session's key is rewritten and null is returned; null also
            // comes back when sessionId has no row and nothing changes.
            var sessionAtCurrentPosition = GetById(sessionId);

            if (sessionAtCurrentPosition != null)
            {
                //The requested session is found so we need to update the logical identifier
                sessionAtCurrentPosition.PrimaryKeyValue = primaryKeyValue;
                // The update keeps the loaded LastModification, because in the new layout the
                // loaded object is a SessionInfo3 and so a SessionInfo2.
                Update(sessionAtCurrentPosition);
            }
            return null;
        }
        /// <summary>
        /// Save a collection of sessions (create or update existing ones)
        /// </summary>
        /// <param name="sessions"></param>
        public void Save(IEnumerable<SessionInfo> sessions)
        {
            // All sessions share one transaction; any exception rolls back every write done so far
            // and is rethrown.
            Connection.BeginTransaction();
            try
            {
                foreach (SessionInfo session in sessions)
                {
                    // The private Save is used so that no transaction is opened per item inside
                    // the batch.
                    Save(session, Connection);
                }
                Connection.CommitTransaction();
            }
            catch (Exception)
            {
                Connection.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Remove a collection of sessions from the database
        /// </summary>
        /// <param name="sessionIds"></param>
        public void Remove(IEnumerable<Guid> sessionIds, string instrumentName = null)
        {
            // Every delete in the batch commits together, or all are rolled back on the first
            // exception.
            Connection.BeginTransaction();
            try
            {
                foreach (Guid sessionId in sessionIds)
                {
                    // The same instrument filter applies to every id in the batch.
                    if (string.IsNullOrEmpty(instrumentName))
                        Remove(sessionId, Connection);
                    else
                        Remove(instrumentName, sessionId, Connection);
                }
                Connection.CommitTransaction();
            }
            catch (Exception)
            {
                Connection.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Add a collection of sessions to the database
        /// </summary>
        /// <param name="sessions"></param>
        public void Add(IEnumerable<SessionInfo> sessions)
        {
            // All inserts commit together, or none do if any insert throws.
            Connection.BeginTransaction();
            try
            {
                foreach (SessionInfo session in sessions)
                {
                    // The ids generated for sessions with an empty Id are not handed back by this
                    // batch form.
                    Add(session, Connection);
                }
                Connection.CommitTransaction();
            }
            catch (Exception)
            {
                Connection.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Update a collection of sessions in the database
        /// </summary>
        /// <param name="sessions"></param>
        public void Update(IEnumerable<SessionInfo> sessions)
        {
            // All updates share one transaction that is rolled back and rethrown on failure.
            Connection.BeginTransaction();
            try
            {
                foreach (SessionInfo session in sessions)
                {
                    // A session whose id has no row is skipped silently, because the private
                    // Update's result is not checked.
                    Update(session, Connection);
                }
                Connection.CommitTransaction();
            }
            catch (Exception)
            {
                Connection.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// A session that is missing, or that loads as a plain SessionInfo because _isOldVersion is
        /// true, is left unchanged; otherwise the whole row is rewritten with the loaded values
        /// plus the new status.
        /// </summary>
        private void UpdateStatus(StatusInfo statusInfo, ConnectionBase connection)
        {
            var session = GetById(statusInfo.Id, connection) as SessionInfo3;
            if (session != null)
            {
                session.Status = statusInfo.Status;
                Update(session, connection);
            }
        }

        public void UpdateStatus(IEnumerable<StatusInfo> statuses)
        {
            // Status changes for all entries commit together, or all are rolled back when any one
            // throws.
            Connection.BeginTransaction();
            try
            {
                foreach (StatusInfo statusInfo in statuses)
                {
                    UpdateStatus(statusInfo, Connection);
                }
                Connection.CommitTransaction();
            }
            catch
            {
                Connection.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Reads one page of an instrument's sessions ordered by primary key value, starting at
        /// primaryKeyValue inclusive; a null or empty start reads from the first key, and a
        /// maxResults of zero or less sets no limit.
        /// </summary>
        public List<SessionInfo> GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            List<SessionInfo> result = new List<SessionInfo>();

            SelectStatementBase statement = CreateSelect(Connection);
            statement.From.Add(_databaseObjectsCreator.SessionTableName);
            if (maxResults > 0)
                statement.Limit = maxResults;
            statement.Where.And(new ConditionEqual(new Identifier(columnInstrument), new Constant(instrumentId)));
            if (!string.IsNullOrEmpty(primaryKeyValue))
                statement.Where.And(new ConditionGreateOrEqual(new Identifier(columnPrimaryKeyValue), new Constant(primaryKeyValue)));
            statement.OrderBy.Add(columnPrimaryKeyValue);

            DataTable data = Connection.ExecuteDataTable(statement, false);

            if ((data != null) && (data.Rows.Count > 0))
            {
                foreach (DataRow dr in data.Rows)
                {
                    SessionInfo extractFromRow = ExtractFromRow(dr);
                    result.Add(extractFromRow);
                }
            }
            return result;
        }

        #endregion
    }
}
