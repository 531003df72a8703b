/*
 * Keeps one key value for each instrument and session pair in a session table, reached through the
 * ConnectionBase command builder. The static CheckTables sets up the table: it updates an older
 * SessionData table or creates the table named by AuditTrailDatabaseObjectsCreator. Instance
 * methods share the connection from the constructor and the creator's SessionTableName. Writes run
 * inside a transaction that is rolled back on failure. Every id is stored and compared as
 * EventInfoManager.GuidToString text and parsed back with new Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    /// <summary>
    /// Stores one key value per instrument and session pair in the session table.
    /// </summary>
    class SessionInfoManager : ISessionInfoManager
    {
        /// <summary>
        /// Column names used by every query here. ExtractFromRow and the list methods read rows
        /// back by these same names.
        /// </summary>
        internal const string columnSessionId = "SessionId";
        internal const string columnInstrumentId = "InstrumentId";
        internal const string columnKeyValue = "KeyValue";
        /// <summary>
        /// CheckTables looks for this older table name to choose an update of that table over
        /// creating a new one.
        /// </summary>
        internal const string oldTableName = "SessionData";
        internal const string indexName = "ix_sessioninfo";
        
        /// <summary>
        /// Supplies SessionTableName for every instance query, so all reads and writes target the
        /// table name it reports.
        /// </summary>
        AuditTrailDatabaseObjectsCreator _databaseObjectsCreator;
        
        /// <summary>
        /// The constructor neither checks nor creates tables; CheckTables does that separately.
        /// </summary>
        internal SessionInfoManager(ConnectionBase connection, bool isnew, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            this.Connection = connection;
            _databaseObjectsCreator = databaseObjectsCreator;
        }

        /// <summary>
        /// With isnew true the table is always created. With isnew false, an old SessionData table
        /// is updated. Without one, the table is created only when SessionTableName is missing, so
        /// an existing session table is left as it is.
        /// </summary>
        public static void CheckTables(ConnectionBase connection, bool isnew, bool isGeneralDataInterface, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            // An existing SQLite file that still has the old SessionData table gets it updated
            // instead of getting a new table. The general data interface path never takes this
            // branch.
            if (!isGeneralDataInterface && !isnew && TableExists(connection, oldTableName))
                databaseObjectsCreator.UpdateDefaultSessionDataTable(connection);
            else
            if (isnew || !TableExists(connection, databaseObjectsCreator.SessionTableName))
                CreateTable(connection, databaseObjectsCreator);
        }

        /// <summary>
        /// Reads the Tables schema as a DataTable and filters it with a Select expression on its
        /// Table column. Returns true when at least one row matches.
        /// </summary>
        static bool TableExists(ConnectionBase connection, string name)
        { 
            var schema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Tables, null);
            var filter = String.Format("Table = '{0}'", name);
            return schema.Select(filter).Length > 0;
        }

        /// <summary>
        /// Set once by the constructor and used by every instance method.
        /// </summary>
        ConnectionBase Connection { get; set; }

        static void CreateTable(ConnectionBase connection, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            databaseObjectsCreator.CreateSessionDataTable(connection);
        }

        /// <summary>
        /// Inserts a row with no duplicate check; callers look up the existing row first.
        /// </summary>
        private void Add(ConnectionBase connection, SessionInfo info)
        {
            var insert = connection.CommandBuilder.CreateInsert();
            insert.TableName = _databaseObjectsCreator.SessionTableName;
            // Ids are stored as GuidToString text so that lookups using the same conversion find
            // the row.
            insert.Values.Add(columnSessionId, new Constant(EventInfoManager.GuidToString(info.SessionId)));
            insert.Values.Add(columnInstrumentId, new Constant(EventInfoManager.GuidToString(info.InstrumentId)));
            insert.Values.Add(columnKeyValue, new Constant(info.KeyValue));
            
            connection.ExecuteNonQuery(insert, false);
        }

        /// <summary>
        /// Matches on instrument and session and rewrites all three columns; only KeyValue actually
        /// changes.
        /// </summary>
        private void Update(ConnectionBase connection, SessionInfo info )
        {
            var update = connection.CommandBuilder.CreateUpdate();
            update.TableName = _databaseObjectsCreator.SessionTableName;
            // Converted once, so the Set values and the Where conditions use identical strings.
            var sessionId = EventInfoManager.GuidToString(info.SessionId);
            var instrumentId = EventInfoManager.GuidToString(info.InstrumentId);
            update.Set.Add(columnSessionId, new Constant(sessionId));
            update.Set.Add(columnInstrumentId, new Constant(instrumentId));
            update.Set.Add(columnKeyValue, new Constant(info.KeyValue));
            // Both conditions are combined with AND, so other sessions of the same instrument are
            // not touched.
            update.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(instrumentId)));
            update.Where.And(new ConditionEqual(new Identifier(columnSessionId), new Constant(sessionId)));
            connection.ExecuteNonQuery(update, false);
        }

        public void Delete(Guid instrumentID )
        {
            Delete(instrumentID, Guid.Empty);
        }


        /// <summary>
        /// The lookup runs outside the transaction, so a concurrent insert of the same pair between
        /// lookup and write could create a duplicate.
        /// </summary>
        public void Add(SessionInfo info)
        {
            // Check if the session is already present
            var existing = GetSessionInfo(info.InstrumentId, info.SessionId);
            // The transaction starts only after the lookup, so the lookup result is read outside
            // it.
            Connection.BeginTransaction();
            try
            {
                // A found row means the pair exists, so only its key value is rewritten instead of
                // a second row being inserted.
                if (existing != null)
                    Update(Connection, info);
                else
                    Add(Connection, info); 
                Connection.CommitTransaction();
            }
            catch
            {
                Connection.RollbackTransaction();
                // Rethrows after the rollback so the caller sees the original failure.
                throw;
            }
        }

        /// <summary>
        /// All items share one transaction; one failure rolls back the whole batch and
        /// rethrows. A null sequence throws inside the try and is handled the same way.
        /// </summary>
        public void Add(IEnumerable<SessionInfo> items)
        {
            Connection.BeginTransaction();
            try
            {
                // Each item is looked up and then updated or inserted on the same connection
                // inside the one transaction.
                foreach (var item in items)
                {
                    if (GetSessionInfo(item.InstrumentId, item.SessionId) != null)
                        Update(Connection, item);
                    else
                        Add(Connection, item);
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
        /// Returns the first matching row, or null when there is none.
        /// </summary>
        public SessionInfo GetSessionInfo(Guid instrumentID, Guid sessionId)
        {
            var select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(columnInstrumentId);
            select.Select.Add(columnSessionId);
            select.Select.Add(columnKeyValue);

            select.From.Add(_databaseObjectsCreator.SessionTableName);
            select.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(EventInfoManager.GuidToString(instrumentID))));
            select.Where.And(new ConditionEqual(new Identifier(columnSessionId), new Constant(EventInfoManager.GuidToString(sessionId))));

            var table = Connection.ExecuteDataTable(select, false);
            // The loop below returns on its first pass, so only the first matching row is used.
            if ((table != null) && (table.Rows.Count > 0))
            {
                foreach (DataRow dr in table.Rows)
                {
                    // Any further rows for the same pair are ignored.
                    return ExtractFromRow(dr);
                }
            }
            return null;
        }
        
        private SessionInfo ExtractFromRow(DataRow dr)
        {
            // Stored text is parsed with new Guid(string), which throws FormatException when the
            // text is not in a Guid format.
            return new SessionInfo
                       {
                           InstrumentId = new Guid(Convert.ToString(dr[columnInstrumentId])),
                           SessionId = new Guid(Convert.ToString(dr[columnSessionId])),
                           KeyValue = Convert.ToString(dr[columnKeyValue])
                       };
        }

        
      
        /// <summary>
        /// Guid.Empty for either id drops that condition; both empty deletes every session row.
        /// </summary>
        public void Delete(Guid instrumentID, Guid sessionID)
        {
            Connection.BeginTransaction();
            try
            {
                var delete = Connection.CommandBuilder.CreateDelete();
                delete.TableName = _databaseObjectsCreator.SessionTableName;
                // Guid.Empty skips this condition. For example, Delete(id) passes Guid.Empty as
                // the session, so every session row of that instrument is removed.
                if (!instrumentID.Equals(Guid.Empty))
                    delete.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(EventInfoManager.GuidToString(instrumentID))));
                if (!sessionID.Equals(Guid.Empty))
                    delete.Where.And(new ConditionEqual(new Identifier(columnSessionId), new Constant(EventInfoManager.GuidToString(sessionID))));

                Connection.ExecuteNonQuery(delete, false);
                Connection.CommitTransaction();
            }
            catch
            {
                // Unlike both Add methods, a failure here is rolled back and swallowed, so callers
                // get no exception and cannot tell that nothing was deleted.
                Connection.RollbackTransaction();
            }

        }

        /// <summary>
        /// Session ids of the instrument with exactly this key value.
        /// </summary>
        public List<Guid> GetSessionIds(Guid instrumentID, string keyValue)
        {
            var ids = new List<Guid>();
            var select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(columnSessionId);
            // Distinct returns each session id once, even when several rows hold it.
            select.Select.Distinct=true;

            select.From.Add(_databaseObjectsCreator.SessionTableName);
            // Both conditions must hold: the key value must match exactly and the row must belong
            // to this instrument.
            select.Where.And(new ConditionEqual(new Identifier(columnKeyValue), new Constant(keyValue)));
            select.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(EventInfoManager.GuidToString(instrumentID))));

            var table = Connection.ExecuteDataTable(select, false);
            if ((table != null) && (table.Rows.Count > 0))
            {
                foreach (DataRow dr in table.Rows)
                {
                    var id = new Guid(Convert.ToString(dr[columnSessionId]));
                    ids.Add(id);
                }
            }
            return ids; 
        }

        public void DeleteAll()
        {
            // Both ids are empty, so no Where condition is added and the delete covers the whole
            // table.
            Delete(Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Distinct key values stored for the instrument.
        /// </summary>
        public List<string> GetKeyValues(Guid instrumentID) 
        {
            var values = new List<string>();
            var select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(columnKeyValue);
            // Distinct returns each key value once, even when several sessions share it.
            select.Select.Distinct = true;

            select.From.Add(_databaseObjectsCreator.SessionTableName);
            select.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(EventInfoManager.GuidToString(instrumentID))));

            var table = Connection.ExecuteDataTable(select, false);
            if ((table != null) && (table.Rows.Count > 0))
            {
                foreach (DataRow dr in table.Rows)
                {
                    // Convert.ToString turns a database null into an empty string, so null and
                    // empty key values look the same in the result.
                    var value = Convert.ToString(dr[columnKeyValue]);
                    values.Add(value);
                }
            }
            return values; 
        }

    }
}
