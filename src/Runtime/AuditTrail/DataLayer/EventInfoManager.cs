/*
 * Stores audit-trail events in one database table, and reads or deletes them by instrument, by
 * session and by an optional timestamp filter tree. The static CheckTables is run by
 * ManagerFactory before any instance exists; after that, Add inserts a batch inside one
 * transaction, and the query and delete methods build their commands through the connection's
 * CommandBuilder. Filters arrive as Condition trees of timestamp comparisons joined by And, Or and
 * Not. AddFilter flattens such a tree into the command's WHERE clause: Invert pushes negations
 * down, and ToConditionBase turns each leaf into a comparison on the TimeStamp column. Instrument
 * and session ids are stored and matched as braced Guid strings produced by GuidToString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    class EventInfoManager : IEventInfoManager
    {
        /// <summary>
        /// Column names of the event table; every insert, select and delete here refers to them by
        /// these constants.
        /// </summary>
        internal const string columnSessionId = "SessionId";
        internal const string columnInstrumentId = "InstrumentId";
        internal const string columnTimeStamp = "TimeStamp";
        internal const string columnContent = "Content";
        internal const string indexName = "ix_eventinfo";

        /// <summary>
        /// Supplies the event table name that every insert, select and delete in this class
        /// targets.
        /// </summary>
        private AuditTrailDatabaseObjectsCreator _databaseObjectsCreator;

        internal EventInfoManager(ConnectionBase connection, bool isnew, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            this.Connection = connection;
            _databaseObjectsCreator = databaseObjectsCreator;
        }

        /// <summary>
        /// A new file, or a database without the event table, gets the table created from scratch.
        /// An existing table only has its index checked, and on SQLite connections
        /// RepairNVarchar2Columns is also applied. When isnew is true, the schema lookup is skipped
        /// entirely.
        /// </summary>
        public static void CheckTables(ConnectionBase connection, bool isnew, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            if (isnew || !TableExists(connection, databaseObjectsCreator.EventTableName))
                CreateTable(connection, databaseObjectsCreator);
            else
            {
                CheckIndex(connection, databaseObjectsCreator);
                var conn = connection as SQLiteConnection;
                if (conn != null)
                {
                    ((SQLiteConnection) connection).RepairNVarchar2Columns();
                    
                }
            }
        }

        /// <summary>
        /// Reads the connection's table schema and filters it with a DataTable.Select expression on
        /// its Table column; any matching row counts as the table existing.
        /// </summary>
        private static bool TableExists(ConnectionBase connection, string name)
        { 
            var schema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Tables, null);
            var filter = String.Format("Table = '{0}'", name);
            return schema.Select(filter).Length > 0;
        }
        
        /// <summary>
        /// Private and shared by all instance methods; every transaction here is begun and ended on
        /// this same connection.
        /// </summary>
        ConnectionBase Connection { get; set; }

        static void CreateTable(ConnectionBase connection, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            databaseObjectsCreator.CreateEventDataTable(connection);
        }

        /// <summary>
        /// Failures are swallowed so that startup still goes on with the table even when its index
        /// cannot be checked or created.
        /// </summary>
        private static void CheckIndex(ConnectionBase connection, AuditTrailDatabaseObjectsCreator databaseObjectsCreator)
        {
            
            try
            {
                databaseObjectsCreator.CheckEventDataIndex(connection);
            }
            catch
            {} // do nothing. index is not so important
        }

        /// <summary>
        /// The "B" format wraps the hyphenated 32-digit form in braces. Inserts and every id
        /// comparison use it, so stored ids and query constants match text for text, and
        /// GetSessionIds can parse them back with new Guid.
        /// </summary>
        internal static string GuidToString(Guid value)
        {
            return value.ToString("B");
        }

        /// <summary>
        /// A null sequence is ignored. Otherwise every event is inserted inside one transaction and
        /// committed together, and null items are skipped by the per-event overload.
        /// </summary>
        public void Add(IEnumerable<EventInfo> events)
        {
            if (events == null)
                return;

            Connection.BeginTransaction();
            foreach (var ev in events)
            {
                Add(Connection, ev);
            }
            Connection.CommitTransaction();
        }

        /// <summary>
        /// Inserts one row: both ids as braced Guid strings, plus the timestamp and the content as
        /// constants.
        /// </summary>
        private void Add(ConnectionBase connection, EventInfo eventinfo)
        {
            if (eventinfo == null)
                return;

            var insert = connection.CommandBuilder.CreateInsert();
            insert.TableName = _databaseObjectsCreator.EventTableName;

            insert.Values.Add(columnSessionId, new Constant(GuidToString(eventinfo.SessionId)));
            insert.Values.Add(columnInstrumentId, new Constant(GuidToString(eventinfo.InstrumentId)));
            insert.Values.Add(columnTimeStamp, new Constant(eventinfo.TimeStamp));
            insert.Values.Add(columnContent, new Constant(eventinfo.Content));
            
            connection.ExecuteNonQuery(insert, false);
        }


        /// <summary>
        /// Returns the timestamp and content of each matching event, or an empty list when none
        /// match. Filter conditions go into WHERE first, then the instrument match, then the
        /// session match. The session match is added only when sessionId is not Guid.Empty, so
        /// Guid.Empty returns the events of every session of that instrument.
        /// </summary>
        public List<SessionEventInfo> GetSessionEvents(Guid instrumentId, Guid sessionId, Condition filter=null)
        {
            var list = new List<SessionEventInfo>();

            var select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(columnTimeStamp);
            select.Select.Add(columnContent);

            select.From.Add(_databaseObjectsCreator.EventTableName);
            
            if (filter != null)
                AddFilter(select.Where, filter, true, false, false);
            
            select.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(GuidToString(instrumentId))));

            if (sessionId != Guid.Empty)
                select.Where.And(new ConditionEqual(new Identifier(columnSessionId), new Constant(GuidToString(sessionId))));

            var table = Connection.ExecuteDataTable(select, false);
            // A null table, or one with no rows, leaves the list empty rather than null.
            if ((table != null) && (table.Rows.Count > 0))
            {
                foreach (DataRow dr in table.Rows)
                {
                    var info = ExtractFromRow(dr);
                    list.Add(info);
                }
            }
            return list; 
            
        }

        /// <summary>
        /// Convert accepts whatever type the provider returns for these columns; a DBNull content
        /// becomes an empty string.
        /// </summary>
        SessionEventInfo ExtractFromRow(DataRow dr)
        {
            return new SessionEventInfo
                       {
                           TimeStamp = Convert.ToDateTime(dr[columnTimeStamp]),
                           Content = Convert.ToString(dr[columnContent])
                       };
        }


        /// <summary>
        /// Appends one converted condition, joined with AND when add is true and with OR otherwise,
        /// and passes the parenthesis flags through; a null condition adds nothing.
        /// </summary>
        static void AddBase(ConditionClause where, ConditionBase simple, bool add, bool lPar, bool rPar)
        {
            if (simple != null)
            {
                if (add)
                    where.And(simple, lPar, rPar);
                else
                    where.Or(simple, lPar, rPar);
            }
        }
        /// <summary>
        /// Walks the tree depth first and appends only its leaves, in order, so the tree's
        /// structure survives only in each leaf's join and parenthesis flags. Example with add
        /// true: (A Or B) And C. A is joined with AND and opens a parenthesis. B is joined with OR
        /// and closes it. C is then joined with AND, giving AND (A OR B) AND C.
        /// </summary>
        static void AddFilter(ConditionClause where, Condition filter, bool add = true, bool lPar = false, bool rPar = false )
        {
            if (filter == null)
                return;

            switch (filter.Kind)
            {
                case ConditionKind.Simple:
                    {
                        var condition = ToConditionBase(filter as SimpleCondition);
                        AddBase(where, condition, add, lPar, rPar);
                        return;
                    }
                case ConditionKind.And:
                case ConditionKind.Or:
                    
                    var binOperator = filter as BinaryLogicalCondition;
                    // The first argument keeps the incoming join and left parenthesis, the second
                    // keeps the incoming right parenthesis; inside, the pair is joined by its own operator.
                    AddFilter(where, binOperator.FirstArgument, add, lPar || filter.Kind == ConditionKind.Or);
                    AddFilter(where, binOperator.SecondArgument, filter.Kind == ConditionKind.And, false, rPar || filter.Kind == ConditionKind.Or);
                    return;
                // A negated leaf becomes NOT around its comparison. Any other negated subtree is
                // rewritten by Invert, and the result is added in place of the Not with the same
                // join and parenthesis flags.
                case ConditionKind.Not:
                    var notCondition = filter as NotCondition;
                    if (notCondition.Argument is SimpleCondition)
                    {
                        var convert = ToConditionBase(notCondition.Argument as SimpleCondition);
                        if (convert != null)
                        {
                            AddBase(where, new ConditionNot(convert), add, lPar, rPar);
                            return;
                        }
                    }
                    else
                    {
                        var invert = Invert(notCondition.Argument);
                        AddFilter(where, invert, add, lPar, rPar );
                        return;
                    }
                
                    break;

            }
            
        }

        /// <summary>
        /// Builds the logical negation using De Morgan's laws. A leaf is wrapped in a NotCondition,
        /// a double negation returns the inner argument itself, and And and Or swap while both
        /// sides are inverted. Example: Not((A Or B) And C) becomes (Not A And Not B) Or Not C. A
        /// null condition gives null.
        /// </summary>
        static Condition Invert(Condition condition)
        {
            if (condition != null)
            {
                switch (condition.Kind)
                {
                    case ConditionKind.Simple:
                        return new NotCondition {Argument = condition};
                    case ConditionKind.Not:
                        return (condition as NotCondition).Argument;
                    case ConditionKind.And:
                    case ConditionKind.Or:
                        var bin = condition as BinaryLogicalCondition;
                        var first = Invert(bin.FirstArgument);
                        var second = Invert(bin.SecondArgument);
                        if ((first != null) && (second != null))
                        {
                            if (condition.Kind == ConditionKind.And)
                                return new OrCondition {FirstArgument = first, SecondArgument = second};
                            
                            return new AndCondition { FirstArgument = first, SecondArgument = second };
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Every leaf compares the TimeStamp column with the condition's TimeStamp, so filters can
        /// restrict events only by time. An operator outside the five known values gives null,
        /// which AddBase then skips.
        /// </summary>
        static ConditionBase ToConditionBase(SimpleCondition condition)
        {
            var constant = new Constant(condition.TimeStamp);
            var identifier = new Identifier(columnTimeStamp); 
            switch (condition.CompareOperator)
            {
                case CompareOperator.Equal:
                   return new ConditionEqual(identifier, constant);
                   
                case CompareOperator.Greater:
                   return new ConditionGreater(identifier, constant);
                    
                case CompareOperator.GreaterEqual:

                    return new ConditionGreateOrEqual(identifier, constant);
                    
                case CompareOperator.Less:
                    return new ConditionSmaller(identifier, constant);
                    
                case CompareOperator.LessEqual:
                    return new ConditionSmallerOrEqual(identifier, constant);
                   
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lists each session id of the instrument that has at least one event passing the filter.
        /// DISTINCT returns each id once even when a session has many events, and the ids are
        /// parsed back from their braced text.
        /// </summary>
        public List<Guid> GetSessionIds(Guid instrumentId, Condition filter = null)
        {
            var list = new List<Guid>();

            var select = Connection.CommandBuilder.CreateSelect();
            select.Select.Add(columnSessionId);
            select.Select.Distinct = true;
            select.From.Add(_databaseObjectsCreator.EventTableName);

            if (filter != null)
                AddFilter(select.Where, filter, true, false, false);

            select.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(GuidToString(instrumentId))));
            
            var table = Connection.ExecuteDataTable(select, false);
            if ((table != null) && (table.Rows.Count > 0))
            {
                foreach (DataRow dr in table.Rows)
                {
                    var sessionId = new Guid(Convert.ToString(dr[columnSessionId]));
                    list.Add(sessionId);
                }
            }
            return list; 
            
        }

        /// <summary>
        /// Guid.Empty for either id removes that restriction, so all-empty plus a null filter
        /// deletes every event. Errors are rolled back and rethrown to the caller.
        /// </summary>
        private void Delete(Guid instrumentID, Guid sessionID, Condition filter)
        {
            Connection.BeginTransaction();
            try
            {
                var delete = Connection.CommandBuilder.CreateDelete();
                delete.TableName = _databaseObjectsCreator.EventTableName;
                if (!instrumentID.Equals(Guid.Empty))
                    delete.Where.And(new ConditionEqual(new Identifier(columnInstrumentId), new Constant(GuidToString(instrumentID))));
                if (!sessionID.Equals(Guid.Empty))
                    delete.Where.And(new ConditionEqual(new Identifier(columnSessionId), new Constant(GuidToString(sessionID))));
                // Here the filter conditions are appended after the id matches, with the same AND
                // join used by the queries.
                if (filter != null)
                    AddFilter(delete.Where, filter, true, false, false);
               
                Connection.ExecuteNonQuery(delete, false);
                Connection.CommitTransaction();
            }
            catch
            {
                Connection.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// A Guid.Empty sessionID deletes every session of the instrument; with both ids empty,
        /// every event is deleted.
        /// </summary>
        public void DeleteSessionEvents(Guid instrumentID, Guid sessionID )
        {
            Delete(instrumentID, sessionID, null);
        }

        /// <summary>
        /// Deletes one instrument's events, narrowed by the timestamp filter when one is given; a
        /// Guid.Empty instrumentID drops the instrument restriction.
        /// </summary>
        public void DeleteEvents(Guid instrumentID, Condition filter=null)
        {
            Delete(instrumentID, Guid.Empty, filter);
        }

        /// <summary>
        /// Both ids are empty and there is no filter, so no WHERE condition is added and every row
        /// of the event table is removed.
        /// </summary>
        public void DeleteAll()
        {
            Delete(Guid.Empty, Guid.Empty, null);
        }
    }
}
