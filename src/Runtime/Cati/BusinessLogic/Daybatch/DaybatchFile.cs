/*
 * Stores the CATI daybatch, per-case information, dial history, events and key/value metadata for
 * one instrument in a relational database. That database is either the connection configured
 * through a data interface file or a local SQLite file in the given folder. Every record method
 * builds DAL statements and runs them on a connection from CreateConnection, which hands back the
 * shared connection while a transaction from StartTransaction is open; methods dispose the
 * connection only when no transaction is open. Times are written as UTC with Kind Unspecified
 * through GetPersistentDate and turned back into CATI time by MapReaderToObject, while dial
 * history rows are keyed to the daybatch creation time kept as a fixed-width string in the
 * metadata table. A static per-instrument cache, guarded by one lock, holds daybatch entries that
 * GetActiveEntries refreshes from the Modified column, and the reset, clear and remove methods
 * clear or trim it.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Data.DAL;
    using PritaNor.Blaise.Data.GeneralDataInterface;
    using PritaNor.Blaise.Meta;
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
    using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
    using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;

    /// <summary>
    /// Implements the daybatch database access. It opens and closes the daybatch database on each method call.
    /// </summary>
    public class DaybatchFile : IDaybatchFile, IDatabaseObjectsCreator
    {
        /// <summary>
        /// Joined with DaybatchFileName in the constructor as "Cati.db", the SQLite file used
        /// inside the given folder whenever no configured data interface connection is available.
        /// </summary>
        public const string DaybatchFileExtension = "db";
        public const string DaybatchFileName = "Cati";

        /// <summary>
        /// Backing field for the TableMappings property of the IDatabaseObjectsCreator contract;
        /// nothing else in this class reads it.
        /// </summary>
        private TableMappings _tableMappings = null;

#region Fields
/// <summary>
/// Static lock shared by every instance; it serializes each read and write of the static
/// _daybatchCaches dictionary, which is a plain Dictionary without synchronization of its own.
/// </summary>
private static readonly object _cacheLock = new object();
#endregion Fields

#region Properties
        /// <summary>
        /// Gets or sets local data file path.
        /// </summary>
        private string DaybatchFilePath { get; set; }

        /// <summary>
        /// Path returned by CatiDataFileHelper.GetCatiDataFileName; it is loaded as a data
        /// interface only when that helper also reports that a connection string is available.
        /// </summary>
        private string GeneralDataInterfaceBsdiPath { get; set; }

        /// <summary>
        /// When set with a non-null ConnectionInfo, CreateConnection and DaybatchPresent use this
        /// configured database instead of the SQLite file; it stays null when no connection string
        /// is available, and BackupInstrumentData sets it to null on its helper instance so that
        /// instance is bound to the backup file only.
        /// </summary>
        private GeneralDataInterface GeneralDataInterface { get; set; }

        /// <summary>
        /// Gets or sets ID of the questionnaire.
        /// </summary>
        private Guid InstrumentId { get; set; }

        /// <summary>
        /// Gets or sets daychoice, can be 0 (diary day) 1 (diary day +1) or 2(both).
        /// </summary>
        private int DayChoice { get; set; }

        /// <summary>
        /// Gets or sets clock being used.
        /// </summary>
        private IClock Clock { get; set; }

        /// <summary>
        /// Gets or sets time zone helper used to convert persistent date to cati date and back.
        /// </summary>
        private TimeZoneHelper TimeZoneHelper { get; set; }

        /// <summary>
        /// Gets or sets the connection of the open transaction.
        /// </summary>
        private ConnectionBase CurrentConnection { get; set; }
#endregion Properties

#region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DaybatchFile" /> class.
        /// Instantiate a new Daybatch file.
        /// </summary>
        /// <param name="folder">
        /// The folder of the DayBatch.
        /// </param>
        /// <param name="instrumentId">
        /// The instrument used.
        /// </param>
        /// <param name="dayChoice">
        /// The day choice.
        /// </param>
        /// <param name="clock">
        /// Clock to use to extract current time from.
        /// </param>
        /// <param name="tzHelper">
        /// Time zone helper to use to convert persistent dates to actual cati dates.
        /// </param>
        public DaybatchFile(string folder, Guid instrumentId, int dayChoice, IClock clock, TimeZoneHelper tzHelper)
        {
            // Starts false so that a throwing helper call leaves the instance working on the local
            // SQLite file.
            var isConnectionStringAvailable = false;

            // Any exception from resolving the data file name is swallowed; the object then falls
            // back to the SQLite path built below instead of failing construction.
            try
            {
                GeneralDataInterfaceBsdiPath = CatiDataFileHelper.GetCatiDataFileName(out isConnectionStringAvailable);
            }
            catch (Exception)
            {
                isConnectionStringAvailable = false;
            }

            // The SQLite path is always computed, even when a configured connection is used,
            // because BackupInstrumentData takes its directory as the place for the backup file.
            DaybatchFilePath = Path.Combine(folder, string.Format("{0}.{1}", DaybatchFileName, DaybatchFileExtension));

            if (isConnectionStringAvailable == true)
            {
                // Loading the interface file here means every later CreateConnection call made
                // outside a transaction goes through DataInterfaceBase with this ConnectionInfo.
                GeneralDataInterface = GeneralDataInterfaceFactory.LoadFromFile(GeneralDataInterfaceBsdiPath, null, false);
            }

            InstrumentId = instrumentId;
            DayChoice = dayChoice;
            // The injected clock supplies every Created, Modified, LogDate and dial time written
            // by this class, and the reset cutoff in ResetDaybatch.
            Clock = clock;
            TimeZoneHelper = tzHelper;

            // The cache dictionary is static and shared by every DaybatchFile. The lock guards
            // this add and every lookup of _daybatchCaches.
            lock (_cacheLock)
            {
                // Instances for the same instrument reuse one DaybatchTableCache; only the first
                // constructor call for an instrument id creates it, and several later methods
                // index the dictionary directly, expecting this entry to be there.
                if (!_daybatchCaches.ContainsKey(instrumentId))
                {
                    _daybatchCaches[instrumentId] = new DaybatchTableCache(instrumentId);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaybatchFile" /> class.
        /// </summary>
        public DaybatchFile()
        {
        }

#endregion Constructors and Destructors

        /// <summary>
        /// Backup instrument data to a backup database file.
        /// </summary>
        /// <param name="backupFilename">Backup file name.</param>
        /// <param name="backupDaybatch">If true, also backup daybatch data.</param>
        /// <param name="backupCaseInfo">If true, also backup case information.</param>
        /// <param name="backupDialHistory">If true, also backup dialhistory.</param>
        /// <param name="backupEvents">If true, also backup events.</param>
        /// <returns>True if successful.</returns>
        public bool BackupInstrumentData(string backupFilename, bool backupDaybatch, bool backupCaseInfo, bool backupDialHistory, bool backupEvents)
        {
            // Any failure while creating or filling the backup is traced and reported as false;
            // tables already copied before the failure stay in the backup file.
            try
            {
                // The backup file is placed next to the daybatch SQLite file, even when the live
                // data sits in a configured database.
                var path = Path.GetDirectoryName(DaybatchFilePath);
                var fullbackupFilePath = Path.Combine(path, backupFilename);

                // Creates the instance to store the backup data
                var backup = new DaybatchFile(path, InstrumentId, DayChoice, Clock, TimeZoneHelper);
                // Pointing the helper instance at the backup file and dropping its data interface
                // makes it an SQLite-only object, used here just to run table creation on the
                // backup connection with the same instrument id and day choice.
                backup.DaybatchFilePath = fullbackupFilePath;
                backup.GeneralDataInterface = null;

                // The backup is always written through SQLiteConnection with this connection
                // string, whatever provider holds the live data.
                string connectionString = string.Format("data source={0};", fullbackupFilePath);

                // new sqlite database
                if (!File.Exists(fullbackupFilePath))
                {
                    // Tables are created only for a file that does not exist yet; an existing
                    // backup file is expected to hold the schema already, and copied rows are
                    // appended, so a row whose key is already there makes its insert fail and the
                    // whole method return false.
                    var cnBackup = new SQLiteConnection(connectionString, false);
                    // Creating the tables also seeds DaybatchMeta in the backup with fresh values,
                    // the schedule time, day choice, empty checksum and code version, rather than
                    // the live metadata, which is never copied by the flags below.
                    backup.CreateDaybatchTables(cnBackup);
                    cnBackup.CloseConnection();
                }

                // Copies all the tables depending on the parameter flags
                if (backupDaybatch)
                {
                    // Each flag copies the rows of one table for this instrument only; the four
                    // copies are independent of one another and run in this order.
                    this.CopyTableData(InstrumentId.ToString(), "Daybatch", connectionString);
                }

                if (backupCaseInfo)
                {
                    this.CopyTableData(InstrumentId.ToString(), "DaybatchCaseInfo", connectionString);
                }

                if (backupDialHistory)
                {
                    this.CopyTableData(InstrumentId.ToString(), "DialHistory", connectionString);
                }

                if (backupEvents)
                {
                    this.CopyTableData(InstrumentId.ToString(), "Events", connectionString);
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Error while creating backup of CATI instrument data." + exc.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the table data for the give instrument, to the other database.
        /// NOTE: It is assumed both databases run on the same connection type and that the structures are the same.
        /// </summary>
        /// <param name="instrumentid">The configuration id.</param>
        /// <param name="tableName">The database table to copy.</param>
        /// <param name="targetConnectionString">The target connection string.</param>
        private void CopyTableData(string instrumentid, string tableName, string targetConnectionString)
        {
            // The source rows are read into memory in full before the target connection is opened,
            // so the two connections are never used at the same time.
            DataTable table = null;

            // CreateConnection reads from the live store: the configured data interface when
            // present, otherwise the SQLite daybatch file.
            using (var caticn = CreateConnection())
            {
                var select = caticn.CommandBuilder.CreateSelect();
                select.From.Add(tableName);
                select.Select.AddAsterisk();
                // Only rows of the given instrument are copied; the id is compared in its string
                // form, which matches how every writer in this class stores InstrumentId.
                select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(instrumentid)));
                table = caticn.ExecuteDataTable(select, false);
            }

            // All inserts for this table run in one transaction on the target, committed once
            // after the last row.
            using (var cnBackup = new SQLiteConnection(targetConnectionString, false))
            {
                cnBackup.BeginTransaction();

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    var insert = cnBackup.CommandBuilder.CreateInsert();
                    var row = table.Rows[i];
                    insert.TableName = tableName;

                    // Every column of the source row is written under its own name, including Id
                    // columns, so auto-increment ids from the source are carried over rather than
                    // generated again in the backup.
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        var column = table.Columns[j];
                        var value = row[column.ColumnName];
                        insert.Values.Add(column.ColumnName, new Constant(value));
                    }

                    cnBackup.ExecuteNonQuery(insert, false);
                }

                cnBackup.CommitTransaction();
            }
        }

        /// <summary>
        /// Clear ALL instrument data in the daybatch database.
        /// </summary>
        /// <param name="clearDaybatch">If true, clear daybatch data.</param>
        /// <param name="clearCaseInfo">If true, clear case information.</param>
        /// <param name="clearDialHistory">If true, clear dialhistory.</param>
        /// <param name="clearEvents">If true, clear events.</param>
        /// <returns>True if successful.</returns>
        public bool ClearInstrumentData(bool clearDaybatch, bool clearCaseInfo, bool clearDialHistory, bool clearEvents)
        {
            // Any exception is traced and turned into false; deletes that already ran on this
            // connection before the failure remain in effect.
            try
            {
                using (var cn = this.CreateConnection())
                {
                    // Each flag empties one table for this instrument only; rows belonging to
                    // other instruments in the same database are untouched.
                    if (clearDaybatch)
                    {
                        var daybatchRemove = cn.CommandBuilder.CreateDelete();
                        daybatchRemove.TableName = "Daybatch";
                        daybatchRemove.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(this.InstrumentId.ToString())));
                        cn.ExecuteNonQuery(daybatchRemove, false);

                        // Only the daybatch delete touches the cache: without clearing it,
                        // GetActiveEntries would keep returning the deleted entries, because its
                        // refresh query only sees rows that still exist. TryGetValue tolerates an
                        // instrument that never had a cache registered.
                        lock (_cacheLock)
                        {
                            DaybatchTableCache daybatchCache;
                            if (_daybatchCaches.TryGetValue(InstrumentId, out daybatchCache))
                            {
                                daybatchCache.Clear();
                            }
                        }
                    }

                    if (clearCaseInfo)
                    {
                        var caseInfoRemove = cn.CommandBuilder.CreateDelete();
                        caseInfoRemove.TableName = "DaybatchCaseInfo";
                        caseInfoRemove.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(this.InstrumentId.ToString())));
                        cn.ExecuteNonQuery(caseInfoRemove, false);
                    }

                    if (clearDialHistory)
                    {
                        var dialHistoryRemove = cn.CommandBuilder.CreateDelete();
                        dialHistoryRemove.TableName = "DialHistory";
                        dialHistoryRemove.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(this.InstrumentId.ToString())));
                        cn.ExecuteNonQuery(dialHistoryRemove, false);
                    }

                    if (clearEvents)
                    {
                        var eventsRemove = cn.CommandBuilder.CreateDelete();
                        eventsRemove.TableName = "Events";
                        eventsRemove.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(this.InstrumentId.ToString())));
                        cn.ExecuteNonQuery(eventsRemove, false);
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Error while clearing CATI instrument data." + exc.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// If date kind is UTC, it is used as is. If not, assumes it is LOCAL Cati time and converts it to UTC.
        /// The result is then marked as unspecified (so the database can manipulate it with UNIX functions,
        /// which work better for ordering and selections).
        /// </summary>
        /// <param name="date">DateTime to convert.</param>
        /// <returns>Converted Datetime.</returns>
        private DateTime GetPersistentDate(DateTime date)
        {
            DateTime newDate;

            // A UTC value is already in storage form; Local and Unspecified values are both
            // treated as CATI local time, so a value based on DateTime.UtcNow must carry Kind Utc
            // to avoid being converted a second time.
            if (date.Kind == DateTimeKind.Utc)
            {
                newDate = date;
            }
            else
            {
                newDate = TimeZoneHelper.ConvertCatiTimeToUtc(date);
            }

            // Dropping the Kind leaves the UTC wall-clock reading with no zone marker; readers
            // such as MapReaderToObject convert it back with ConvertUtcToCatiTime.
            newDate = DateTime.SpecifyKind(newDate, DateTimeKind.Unspecified);

            return newDate;
        }

        /// <summary>
        /// We write UTC times to the database as strings, to make sure that they don't get transformed by the connection,
        /// and we don't want to use SQLite functions to manipulate them, because it does not accept fractions of seconds.
        /// </summary>
        /// <param name="date">DateTime in UTC.</param>
        /// <returns>Date as string, with format yyyy-MM-dd HH:mm:ss (fixed-size for comparing to work properly, UTC to compare properly.</returns>
        private string GetDateTimeAsFixedString(DateTime date)
        {
            // The result always has 19 characters, matching the Character(19) DaybatchCreationTime
            // column it is stored in and compared against.
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Converts a fixed-sized date string (written using GetDateTimeAsFixedString) to UTC time.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>Equivalent utc datetime.</returns>
        private DateTime ConvertFixedStringToUtcTime(string s)
        {
            DateTime result;

            // Parsing uses the exact pattern, the invariant culture and DateTimeStyles.None, so
            // the returned value has Kind Unspecified even though it holds a UTC reading.
            if (DateTime.TryParseExact(s, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }

            // Throwing instead of returning a default lets the DaybatchCreationTime getter choose
            // its fallback in its own catch block.
            throw new ArgumentException(string.Format("{0} is not in format yyyy-MM-dd HH:mm:ss", s));
        }

#region Transaction methods
        /// <summary>
        /// Opens the connection that CreateConnection will hand to every method until commit; the
        /// record methods see TransactionOpen and leave it undisposed, so all their statements
        /// share this one transaction.
        /// </summary>
        public virtual void StartTransaction()
        {
            CurrentConnection = CreateConnection();
            CurrentConnection.BeginTransaction();
        }

        /// <summary>
        /// Commits and then disposes the shared connection through the using block, so the next
        /// transactional batch needs a new StartTransaction.
        /// </summary>
        public virtual void CommitTransaction()
        {
            using (CurrentConnection)
            {
                CurrentConnection.CommitTransaction();
            }
        }

        /// <summary>
        /// Rolls back without disposing the connection, and does nothing when StartTransaction was
        /// never called.
        /// </summary>
        public virtual void RollbackTransaction()
        {
            if (CurrentConnection != null)
            {
                CurrentConnection.RollbackTransaction();
            }
        }
#endregion Transaction methods

        /// <summary>
        /// True only while the connection from StartTransaction reports an open transaction; the
        /// record methods check it to decide whether they own, and therefore must dispose, the
        /// connection they were given.
        /// </summary>
        public bool TransactionOpen
        {
            get
            {
                return CurrentConnection != null && CurrentConnection.IsTransactionOpen;
            }
        }

        /// <summary>
        /// Returns, in order of precedence, the open transaction's connection, a new connection
        /// from the configured data interface, or a new SQLite connection on Cati.db in the
        /// daybatch folder; only the last two are owned by the caller.
        /// </summary>
        public virtual ConnectionBase CreateConnection()
        {
            if (this.TransactionOpen)
            {
                return CurrentConnection;
            }

            if (this.GeneralDataInterface != null && this.GeneralDataInterface.ConnectionInfo != null)
            {
                return DataInterfaceBase.CreateConnection(this.GeneralDataInterface.ConnectionInfo);
            }
            else
            {
                return new SQLiteConnection(string.Format("data source={0};", DaybatchFilePath), false);
            }
        }

        /// <summary>
        /// Builds the full schema on the given connection in a fixed order; the metadata step also
        /// writes this instance's seed rows, so InstrumentId and DayChoice must be set before it is
        /// called.
        /// </summary>
        private void CreateDaybatchTables(ConnectionBase connection)
        {
            // Only sequence-based id generation needs this step; with other generation types the
            // auto-increment Id columns number rows themselves.
            if (connection.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.UseSequence)
            {
                // drop sequence to reset it, it will be created later
                try
                {
                    var dropSequenceStmt = connection.CommandBuilder.CreateDropSequence();
                    dropSequenceStmt.ObjectName = "DialHistorySequence";
                    connection.ExecuteNonQuery(dropSequenceStmt, false);
                    var dropSequenceStmt2 = connection.CommandBuilder.CreateDropSequence();
                    dropSequenceStmt2.ObjectName = "EventSequence";
                    connection.ExecuteNonQuery(dropSequenceStmt2, false);
                }
                catch (Exception exc)
                {
                    // A failing drop, as on a fresh database where the sequences do not exist yet,
                    // is traced and ignored so table creation still proceeds; because both drops
                    // share one try block, a failure of the first also skips the second.
                    System.Diagnostics.Trace.TraceError("Error while dropping existing sequences: " + exc.ToString());
                }
            }

            // Daybatch table

            this.CreateDaybatchTable(connection);

            // CaseInfo table
            this.CreateCaseInfoTable(connection);

            // Metadata table
            this.CreateMetadataTable(connection);

            // Events
            this.CreateEventsTable(connection);

            // DialHistory
            this.CreateDialHistoryTable(connection);
        }

        private void DropDaybatchTable(ConnectionBase connection)
        {
            // Unable to simply alter the table, therefore we drop it and create it again.

            // Daybatch table
            var dropDaybatchDdl = connection.CommandBuilder.CreateDropTable();
            dropDaybatchDdl.ObjectName = "Daybatch";
            connection.ExecuteNonQuery(dropDaybatchDdl, false);
        }


        /// <summary>
        /// The tableName parameter lets the same layout be created under another name; both the
        /// CREATE statement and the separate primary key statement use it.
        /// </summary>
        private void CreateDaybatchTable(ConnectionBase connection, string tableName = "Daybatch")
        {
            // Daybatch table
            var daybatchDdl = connection.CommandBuilder.CreateCreateTable();
            // InstrumentId is sized at 36 characters, the length of the Guid.ToString() text that
            // every writer in this class stores.
            daybatchDdl.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.Character, 36) { NoCase = true }, false);
            daybatchDdl.Columns.Add("PrimaryKeyValue", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, false);
            daybatchDdl.Columns.Add("StatusCode", new ColumnDefinition(DataTypeEnum.Integer), false);
            // StartTime and EndTime stay unset on insert when the entry's value lies outside the
            // range that AddDaybatchRecord accepts.
            daybatchDdl.Columns.Add("StartTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            daybatchDdl.Columns.Add("EndTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            daybatchDdl.Columns.Add("FutureStatusCode", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("NrOfCalls", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("NrOfDials", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("NrOfBusyDials", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("DialTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            daybatchDdl.Columns.Add("GroupName", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, true);
            daybatchDdl.Columns.Add("GroupExpired", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("Interviewer", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, true);
            daybatchDdl.Columns.Add("InterviewerExpired", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("QuotaIndex", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("TimeZone", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, true);
            daybatchDdl.Columns.Add("SliceSetId", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("SliceInfo", new ColumnDefinition(DataTypeEnum.Character, 16) { NoCase = true }, true);
            daybatchDdl.Columns.Add("SubPriority", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("SortIndex", new ColumnDefinition(DataTypeEnum.Integer), false);
            daybatchDdl.Columns.Add("IssuedAt", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            daybatchDdl.Columns.Add("IssuedTo", new ColumnDefinition(DataTypeEnum.Character) { NoCase = true }, true);
            // Created is written once on insert; Modified is left empty then and set by every
            // later update, which is what GetActiveEntries relies on to find changed rows.
            daybatchDdl.Columns.Add("Created", new ColumnDefinition(DataTypeEnum.Timestamp), false);
            daybatchDdl.Columns.Add("Modified", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            // PreviousCallInfo holds the counts as "calls;dials;busy", written by
            // UpdateCallInfoInDaybatch and read back by RemovePreviousCallInfoInDaybatch.
            daybatchDdl.Columns.Add("PreviousCallInfo", new ColumnDefinition(DataTypeEnum.Character), true);
            daybatchDdl.ObjectName = tableName;

            // Providers that cannot add a key through ALTER TABLE get the composite key inline;
            // the others get it in a separate statement after creation, so exactly one of the two
            // paths defines the key.
            if (!connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                // The key is instrument plus case key, so one database can hold the daybatches of
                // several instruments with one row per case each.
                daybatchDdl.PrimaryKeyColumns.Add("InstrumentId");
                daybatchDdl.PrimaryKeyColumns.Add("PrimaryKeyValue");
            }

            connection.ExecuteNonQuery(daybatchDdl, false);

            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                var alterprimarykey = connection.CommandBuilder.CreateAddPrimaryKey();
                alterprimarykey.Columns.Add("InstrumentId");
                alterprimarykey.Columns.Add("PrimaryKeyValue");
                alterprimarykey.ObjectName = tableName;
                connection.ExecuteNonQuery(alterprimarykey, false);
            }
        }

        /// <summary>
        /// Same pattern as the Daybatch table: one row per instrument and case key, with the key
        /// defined inline or by ALTER TABLE depending on the provider.
        /// </summary>
        private void CreateCaseInfoTable(ConnectionBase connection)
        {
            var caseInfoDdl = connection.CommandBuilder.CreateCreateTable();
            caseInfoDdl.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.Character, 36) { NoCase = true }, false);
            caseInfoDdl.Columns.Add("PrimaryKeyValue", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, false);
            caseInfoDdl.Columns.Add("FilterResult", new ColumnDefinition(DataTypeEnum.Integer), false);
            caseInfoDdl.Columns.Add("CallResult", new ColumnDefinition(DataTypeEnum.Integer), true);
            caseInfoDdl.Columns.Add("NrOfCalls", new ColumnDefinition(DataTypeEnum.Integer), false);
            caseInfoDdl.Columns.Add("AppointmentType", new ColumnDefinition(DataTypeEnum.Integer), true);
            caseInfoDdl.Columns.Add("AppointmentStartDate", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            caseInfoDdl.Columns.Add("AppointmentStartTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            caseInfoDdl.Columns.Add("AppointmentEndDate", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            caseInfoDdl.Columns.Add("AppointmentEndTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            // Weekdays are stored as the text produced by the appointment's WeekDayString.
            caseInfoDdl.Columns.Add("AppointmentWeekDays", new ColumnDefinition(DataTypeEnum.Character, 255), true);
            caseInfoDdl.Columns.Add("TimeZone", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, false);
            caseInfoDdl.Columns.Add("GroupName", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, true);
            caseInfoDdl.Columns.Add("Interviewer", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, true);
            caseInfoDdl.Columns.Add("StartDate", new ColumnDefinition(DataTypeEnum.Timestamp), false);
            caseInfoDdl.Columns.Add("EndDate", new ColumnDefinition(DataTypeEnum.Timestamp), false);
            caseInfoDdl.Columns.Add("Created", new ColumnDefinition(DataTypeEnum.Timestamp), false);
            caseInfoDdl.Columns.Add("Modified", new ColumnDefinition(DataTypeEnum.Timestamp), true);

            if (!connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                caseInfoDdl.PrimaryKeyColumns.Add("InstrumentId");
                caseInfoDdl.PrimaryKeyColumns.Add("PrimaryKeyValue");
            }

            caseInfoDdl.ObjectName = "DaybatchCaseInfo";
            connection.ExecuteNonQuery(caseInfoDdl, false);

            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                var alterprimarykey = connection.CommandBuilder.CreateAddPrimaryKey();
                alterprimarykey.Columns.Add("InstrumentId");
                alterprimarykey.Columns.Add("PrimaryKeyValue");
                alterprimarykey.ObjectName = "DaybatchCaseInfo";
                connection.ExecuteNonQuery(alterprimarykey, false);
            }
        }

        /// <summary>
        /// Creates a lookup table with one row per DaybatchFilterResult member, Id holding the enum
        /// value and Name its name; unlike the main tables, its primary key is always declared
        /// inline.
        /// </summary>
        private void CreateFilterResultTable(ConnectionBase connection)
        {
            // Daybatch filter result reference table
            var filterDdl = connection.CommandBuilder.CreateCreateTable();
            filterDdl.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Integer), false);
            filterDdl.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.Character, 255), false);
            filterDdl.PrimaryKeyColumns.Add("Id");
            filterDdl.ObjectName = "FilterResult";
            connection.ExecuteNonQuery(filterDdl, false);

            // Fill reference values for daybatch filter result
            foreach (DaybatchFilterResult filter in Enum.GetValues(typeof(DaybatchFilterResult)))
            {
                var insert = connection.CommandBuilder.CreateInsert();
                insert.TableName = "FilterResult";
                insert.Values.Add("Id", new Constant(filter));
                insert.Values.Add("Name", new Constant(Enum.GetName(typeof(DaybatchFilterResult), filter)));
                connection.ExecuteNonQuery(insert, false);
            }
        }

#region CompatibilyState
        /// <summary>
        /// Same lookup-table pattern as CreateFilterResultTable, filled from the members of the
        /// EntryStatusCode enum.
        /// </summary>
        private void CreateEntryStatusCodesTable(ConnectionBase connection)
        {
            // Daybatch state reference table
            var statusDdl = connection.CommandBuilder.CreateCreateTable();
            statusDdl.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Integer), false);
            statusDdl.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.Character, 255), false);
            statusDdl.ObjectName = "EntryStatusCode";
            statusDdl.PrimaryKeyColumns.Add("Id");
            connection.ExecuteNonQuery(statusDdl, false);

            // Fill reference values for daybatch state
            foreach (EntryStatusCode state in Enum.GetValues(typeof(EntryStatusCode)))
            {
                var insert = connection.CommandBuilder.CreateInsert();
                insert.TableName = "EntryStatusCode";
                insert.Values.Add("Id", new Constant(state));
                insert.Values.Add("Name", new Constant(Enum.GetName(typeof(EntryStatusCode), state)));
                connection.ExecuteNonQuery(insert, false);
            }
        }
#endregion CompatibilyState

        /// <summary>
        /// Creates the key/value table and seeds this instrument's rows; keys are unique per
        /// instrument, which lets SetMetaValue choose between update and insert by a row count.
        /// </summary>
        private void CreateMetadataTable(ConnectionBase connection)
        {
            var metaDdl = connection.CommandBuilder.CreateCreateTable();
            metaDdl.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.Character, 36), false);
            metaDdl.Columns.Add("Key", new ColumnDefinition(DataTypeEnum.Character, 255), false);
            metaDdl.Columns.Add("MetaValue", new ColumnDefinition(DataTypeEnum.Character, 255), true);
            metaDdl.ObjectName = "DaybatchMeta";
            if (!connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                metaDdl.PrimaryKeyColumns.Add("InstrumentId");
                metaDdl.PrimaryKeyColumns.Add("Key");
            }

            connection.ExecuteNonQuery(metaDdl, false);

            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                var alterprimarykey = connection.CommandBuilder.CreateAddPrimaryKey();
                alterprimarykey.Columns.Add("InstrumentId");
                alterprimarykey.Columns.Add("Key");
                alterprimarykey.ObjectName = "DaybatchMeta";
                connection.ExecuteNonQuery(alterprimarykey, false);
            }

            // LastScheduleTime starts as Cati.MinDbDate passed as a DateTime constant, while its
            // property setter later writes an ISO round-trip string; the getter parses whatever
            // text the stored value yields.
            var insertLastScheduletime = connection.CommandBuilder.CreateInsert();
            insertLastScheduletime.TableName = "DaybatchMeta";
            insertLastScheduletime.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insertLastScheduletime.Values.Add("Key", new Constant("LastScheduleTime"));
            insertLastScheduletime.Values.Add("MetaValue", new Constant(Cati.MinDbDate));
            connection.ExecuteNonQuery(insertLastScheduletime, false);

            // The day choice given to the constructor seeds DayForDaybatch, the value
            // DaybatchPresent(int) compares with the requested day.
            var insertDayForDaybatch = connection.CommandBuilder.CreateInsert();
            insertDayForDaybatch.TableName = "DaybatchMeta";
            insertDayForDaybatch.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insertDayForDaybatch.Values.Add("Key", new Constant("DayForDaybatch"));
            insertDayForDaybatch.Values.Add("MetaValue", new Constant(DayChoice));
            connection.ExecuteNonQuery(insertDayForDaybatch, false);

            // TimeSliceChecksum starts as an empty string, so its getter finds a row from the
            // start.
            var insertTimeSliceChecksum = connection.CommandBuilder.CreateInsert();
            insertTimeSliceChecksum.TableName = "DaybatchMeta";
            insertTimeSliceChecksum.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insertTimeSliceChecksum.Values.Add("Key", new Constant("TimeSliceChecksum"));
            insertTimeSliceChecksum.Values.Add("MetaValue", new Constant(string.Empty));
            connection.ExecuteNonQuery(insertTimeSliceChecksum, false);

            // Writes FileVersion as the current code version, so CheckForFileUpdates finds nothing
            // to upgrade in a freshly created store.
            this.InsertMetaVersionNumber(connection);
        }

        /// <summary>
        /// Events use a surrogate Id as their key instead of case keys, since one case can produce
        /// many events.
        /// </summary>
        private void CreateEventsTable(ConnectionBase connection)
        {
            var settingsDdl = connection.CommandBuilder.CreateCreateTable();
            var idColumn = new ColumnDefinition(DataTypeEnum.AutoIncrement);
            idColumn.ColumnName = "Id";
            settingsDdl.Columns.Add("Id", idColumn, true);
            settingsDdl.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.Character, 36) { NoCase = true }, true);
            settingsDdl.Columns.Add("LogDate", new ColumnDefinition(DataTypeEnum.Timestamp), false);
            settingsDdl.Columns.Add("EventType", new ColumnDefinition(DataTypeEnum.Integer), false);
            settingsDdl.Columns.Add("Action", new ColumnDefinition(DataTypeEnum.Character), true);
            settingsDdl.Columns.Add("ActionSucceeded", new ColumnDefinition(DataTypeEnum.Integer), false);
            settingsDdl.Columns.Add("PrimaryKeyValue", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, true);
            settingsDdl.Columns.Add("PreviousStatus", new ColumnDefinition(DataTypeEnum.Integer), true);
            settingsDdl.Columns.Add("Status", new ColumnDefinition(DataTypeEnum.Integer), true);
            settingsDdl.Columns.Add("Interviewer", new ColumnDefinition(DataTypeEnum.Character) { NoCase = true }, true);
            settingsDdl.Columns.Add("Message", new ColumnDefinition(DataTypeEnum.Memo), true);
            if (!connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                settingsDdl.PrimaryKeyColumns.Add("Id");
            }

            settingsDdl.ObjectName = "Events";
            connection.ExecuteNonQuery(settingsDdl, false);

            // EventSequence is created only for sequence-based providers; AddEventsRecord draws
            // ids from it and writes them explicitly.
            if (connection.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.UseSequence)
            {
                var createEventSequence = connection.CommandBuilder.CreateCreateSequence();
                createEventSequence.ObjectName = "EventSequence";
                connection.ExecuteNonQuery(createEventSequence, false);
            }

            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                var alterprimarykey = connection.CommandBuilder.CreateAddPrimaryKey();
                alterprimarykey.Columns.Add("Id");
                alterprimarykey.ObjectName = "Events";
                connection.ExecuteNonQuery(alterprimarykey, false);
            }
        }

        /// <summary>
        /// Dial history has an auto-increment Id, but its primary key is the six-column combination
        /// that every lookup, update and existence check in this class matches on.
        /// </summary>
        private void CreateDialHistoryTable(ConnectionBase connection)
        {
            var dialHistoryDdl = connection.CommandBuilder.CreateCreateTable();
            var idColumn = new ColumnDefinition(DataTypeEnum.AutoIncrement);
            idColumn.ColumnName = "Id";
            dialHistoryDdl.Columns.Add("Id", idColumn, true);
            dialHistoryDdl.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.Character, 36) { NoCase = true }, false);
            // DaybatchCreationTime holds the 19-character string from GetDateTimeAsFixedString,
            // tying each dial row to one daybatch creation so rows from earlier daybatches of the
            // same instrument do not match current lookups.
            dialHistoryDdl.Columns.Add("DaybatchCreationTime", new ColumnDefinition(DataTypeEnum.Character, 19), false);
            dialHistoryDdl.Columns.Add("PrimaryKeyValue", new ColumnDefinition(DataTypeEnum.Character, 255) { NoCase = true }, false);
            dialHistoryDdl.Columns.Add("CallNumber", new ColumnDefinition(DataTypeEnum.Integer), false);
            dialHistoryDdl.Columns.Add("DialNumber", new ColumnDefinition(DataTypeEnum.Integer), false);
            dialHistoryDdl.Columns.Add("BusyDials", new ColumnDefinition(DataTypeEnum.Integer), false);
            dialHistoryDdl.Columns.Add("StartTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            dialHistoryDdl.Columns.Add("MainInstrumentStartTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            dialHistoryDdl.Columns.Add("EndTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            dialHistoryDdl.Columns.Add("Status", new ColumnDefinition(DataTypeEnum.Character), true);
            dialHistoryDdl.Columns.Add("Interviewer", new ColumnDefinition(DataTypeEnum.Character), true);
            dialHistoryDdl.Columns.Add("TimeZone", new ColumnDefinition(DataTypeEnum.Character), true);
            dialHistoryDdl.Columns.Add("LastDialTime", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            dialHistoryDdl.Columns.Add("DialedNumber", new ColumnDefinition(DataTypeEnum.Character), true);
            // DialedNumberAttempts accumulates time offsets and numbers, newest first, as built by
            // UpdateDialHistoryDialedNumber.
            dialHistoryDdl.Columns.Add("DialedNumberAttempts", new ColumnDefinition(DataTypeEnum.Character), true);
            dialHistoryDdl.Columns.Add("DialResult", new ColumnDefinition(DataTypeEnum.Character), true);
            dialHistoryDdl.Columns.Add("UpdateInfo", new ColumnDefinition(DataTypeEnum.Memo), true);
            dialHistoryDdl.Columns.Add("AppointmentInfo", new ColumnDefinition(DataTypeEnum.Memo), true);
            dialHistoryDdl.Columns.Add("AdditionalData", new ColumnDefinition(DataTypeEnum.Memo), true);
            dialHistoryDdl.Columns.Add("Created", new ColumnDefinition(DataTypeEnum.Timestamp), true);
            dialHistoryDdl.Columns.Add("Modified", new ColumnDefinition(DataTypeEnum.Timestamp), true);

            if (!connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                dialHistoryDdl.PrimaryKeyColumns.Add("InstrumentId");
                dialHistoryDdl.PrimaryKeyColumns.Add("DaybatchCreationTime");
                dialHistoryDdl.PrimaryKeyColumns.Add("PrimaryKeyValue");
                dialHistoryDdl.PrimaryKeyColumns.Add("CallNumber");
                dialHistoryDdl.PrimaryKeyColumns.Add("DialNumber");
                dialHistoryDdl.PrimaryKeyColumns.Add("BusyDials");
            }

            dialHistoryDdl.ObjectName = "DialHistory";
            connection.ExecuteNonQuery(dialHistoryDdl, false);

            // DialHistorySequence is created only for sequence-based providers and feeds the
            // explicit ids written by AddDialHistoryRecord.
            if (connection.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.UseSequence)
            {
                var createDialHistorySequence = connection.CommandBuilder.CreateCreateSequence();
                createDialHistorySequence.ObjectName = "DialHistorySequence";
                connection.ExecuteNonQuery(createDialHistorySequence, false);
            }

            if (connection.CommandBuilder.CanAddPrimaryKeyViaAlterTableStatement)
            {
                var alterprimarykey = connection.CommandBuilder.CreateAddPrimaryKey();
                alterprimarykey.Columns.Add("InstrumentId");
                alterprimarykey.Columns.Add("DaybatchCreationTime");
                alterprimarykey.Columns.Add("PrimaryKeyValue");
                alterprimarykey.Columns.Add("CallNumber");
                alterprimarykey.Columns.Add("DialNumber");
                alterprimarykey.Columns.Add("BusyDials");
                alterprimarykey.ObjectName = "DialHistory";
                connection.ExecuteNonQuery(alterprimarykey, false);
            }
        }

        /// <summary>
        /// Returns false only when a daybatch exists and overwriting is not allowed; otherwise it
        /// either resets and upgrades the existing store or creates all tables, and returns true.
        /// </summary>
        public bool CreateFile(int dayChoice, bool allowOverwrite)
        {
            bool result;
            // Presence means a non-empty SQLite file, or a Daybatch table that can be queried on
            // the configured database.
            if (this.DaybatchPresent())
            {
                if (allowOverwrite)
                {
                    // The reset runs on cn, while CheckForFileUpdates opens its own connection for
                    // each of its steps.
                    using (var cn = CreateConnection())
                    {
                        // Reset the existing daybatch.
                        this.ResetDaybatch(cn);

                        // Check for file updates
                        this.CheckForFileUpdates();

                        // A daybatch file was present, so reset has happened.
                        result = true;
                    }
                }
                else
                {
                    // No reset, we're done.
                    return false;
                }
            }
            else
            {
                using (var cn = CreateConnection())
                {
                    // Otherwise, create the daybatch tables.
                    this.CreateDaybatchTables(cn);
                }

                // A new daybatch file has been created.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Deletes this instrument's daybatch rows except those with StatusCode 0 issued within the
        /// last day, then empties the instrument's cache. Example: a StatusCode 0 row issued two
        /// days ago and any row with another status are deleted, while a StatusCode 0 row issued an
        /// hour ago stays.
        /// </summary>
        public void ResetDaybatch(ConnectionBase connection)
        {
            DeleteStatementBase deleteStmt = connection.CommandBuilder.CreateDelete();
            deleteStmt.TableName = "Daybatch";

            deleteStmt.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

            // The WHERE clause becomes InstrumentId = id AND (StatusCode <> 0 OR (StatusCode = 0
            // AND IssuedAt <= cutoff)); the parentheses are placed explicitly so the OR stays
            // inside the instrument filter.
            ConditionBase cndGroup = new ConditionBase();
            cndGroup.AddLPar();
            cndGroup.Add(new ConditionNotEqual(new Identifier("StatusCode"), new Constant(0)));

            ConditionBase deleteCondition = new ConditionBase();
            deleteCondition.AddLPar();
            deleteCondition.Add(new ConditionEqual(new Identifier("StatusCode"), new Constant(0)));
            // The cutoff is the clock's current time minus one day, converted with ToUniversalTime
            // to match IssuedAt stored as UTC; a StatusCode 0 row with a NULL IssuedAt does not
            // satisfy the SQL comparison and is therefore kept.
            deleteCondition.And(
                new ConditionSmallerOrEqual(new Identifier("IssuedAt"), new Constant(Clock.GetCurrent().AddDays(-1).ToUniversalTime())));
            deleteCondition.AddRPar();

            cndGroup.Or(deleteCondition);
            cndGroup.AddRPar();

            deleteStmt.Where.And(cndGroup);
            connection.ExecuteNonQuery(deleteStmt, true);

            // Clearing drops the cached copies of the rows deleted above; the dictionary indexer
            // expects the entry registered by the main constructor.
            lock (_cacheLock)
            {
                _daybatchCaches[InstrumentId].Clear();
            }
        }

        /// <summary>
        /// Combines presence with a day check: DayForDaybatch minus the requested julian day must
        /// be 0 or -1, so a daybatch made for the requested day or the day before counts. Example:
        /// a stored day of 100 accepts 100 and 101, and rejects 99 and 102.
        /// </summary>
        public bool DaybatchPresent(int julianDate)
        {
            var presentAndNotAncient = this.DaybatchPresent();

            var validForToday = false;
            // Reading DayForDaybatch queries the metadata and can throw; any such failure counts
            // as not valid for the day.
            try
            {
                if (presentAndNotAncient)
                {
                    var daysOld = this.DayForDaybatch - julianDate;
                    validForToday = (daysOld == 0 || daysOld == -1);
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.Write(exc);
                validForToday = false;
            }

            return presentAndNotAncient && validForToday;
        }

        /// <summary>
        /// With a configured database, a successful SELECT on Daybatch is the only test, and any
        /// exception, such as a missing table, means absent; the whole table is read into a
        /// DataTable for this check. With SQLite, an existing file of zero length also counts as
        /// absent.
        /// </summary>
        public bool DaybatchPresent()
        {
            if (this.GeneralDataInterface != null && this.GeneralDataInterface.ConnectionInfo != null)
            {
                try
                {
                    using (var cn = DataInterfaceBase.CreateConnection(this.GeneralDataInterface.ConnectionInfo))
                    {
                        var select = cn.CommandBuilder.CreateSelect();
                        select.Select.AddAsterisk();
                        select.From.Add("Daybatch");
                        cn.ExecuteDataTable(select, false);
                    }
                }
                catch
                {
                    return false;
                }

                return true;
            }
            else
            {
                if (File.Exists(DaybatchFilePath))
                {
                    return new FileInfo(DaybatchFilePath).Length > 0;
                }

                return false;
            }
        }

        /// <summary>
        /// Inserts one entry for this instrument with Created set and Modified left empty, which
        /// lets the next GetActiveEntries refresh pick it up through its IS NULL branch; the cache
        /// itself is not touched. Errors surface as exceptions, so the return value is always true.
        /// </summary>
        public bool AddDaybatchRecord(DaybatchFileEntry record)
        {
            var cn = this.CreateConnection();
            var insert = cn.CommandBuilder.CreateInsert();

            insert.TableName = "Daybatch";
            insert.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insert.Values.Add("PrimaryKeyValue", new Constant(record.PrimaryKey));
            insert.Values.Add("StatusCode", new Constant(record.StatusCode));
            insert.Values.Add("FutureStatusCode", new Constant(record.FutureStatusCode));
            insert.Values.Add("NrOfCalls", new Constant(record.NrOfCalls));
            insert.Values.Add("NrOfDials", new Constant(record.NrOfDials));
            insert.Values.Add("NrOfBusyDials", new Constant(record.NrOfBusyDials));
            // DialTime is converted unconditionally, unlike StartTime and EndTime below.
            insert.Values.Add("DialTime", new Constant(this.GetPersistentDate(record.DialTime)));
            insert.Values.Add("GroupName", new Constant(record.GroupName));
            insert.Values.Add("GroupExpired", new Constant(Convert.ToInt32(record.GroupExpired)));
            insert.Values.Add("Interviewer", new Constant(record.InterviewerName));
            insert.Values.Add("InterviewerExpired", new Constant(Convert.ToInt32(record.InterviewerExpired)));
            insert.Values.Add("QuotaIndex", new Constant(record.QuotaIndex));
            insert.Values.Add("TimeZone", new Constant(record.TimeZoneCode));
            insert.Values.Add("SliceSetId", new Constant(record.SliceSetId));
            insert.Values.Add("SliceInfo", new Constant(record.SliceInfo));
            insert.Values.Add("SubPriority", new Constant(record.SubPriority));
            insert.Values.Add("SortIndex", new Constant(record.SortIndex));
            // Created comes from the injected clock, converted into UTC storage form.
            insert.Values.Add("Created", new Constant(this.GetPersistentDate(Clock.GetCurrent())));
            insert.Values.Add("PreviousCallInfo", new Constant(string.Empty));

            // Cati.MinDbDate and DateTime.MaxValue act as unset markers: only values strictly
            // between them are written, otherwise the column stays NULL and MapReaderToObject
            // leaves the entry's default in place.
            if (record.StartTime > Cati.MinDbDate && record.StartTime < DateTime.MaxValue)
            {
                insert.Values.Add("StartTime", new Constant(this.GetPersistentDate(record.StartTime)));
            }

            if (record.EndTime > Cati.MinDbDate && record.EndTime < DateTime.MaxValue)
            {
                insert.Values.Add("EndTime", new Constant(this.GetPersistentDate(record.EndTime)));
            }

            // Inside a transaction the shared connection must stay open for later statements, so
            // it is disposed only when this call created it.
            if (this.TransactionOpen)
            {
                cn.ExecuteNonQuery(insert, false);
            }
            else
            {
                using (cn)
                {
                    cn.ExecuteNonQuery(insert, false);
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the entry from the table and then from the cache, so GetActiveEntries stops
        /// returning it; the cache lookup uses the indexer and therefore needs the entry registered
        /// by the main constructor.
        /// </summary>
        public bool RemoveDaybatchRecord(string primaryKey)
        {
            var cn = this.CreateConnection();
            var delete = cn.CommandBuilder.CreateDelete();

            delete.TableName = "Daybatch";
            delete.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
            delete.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKey)));
            if (this.TransactionOpen)
            {
                cn.ExecuteNonQuery(delete, false);
            }
            else
            {
                using (cn)
                {
                    cn.ExecuteNonQuery(delete, false);
                }
            }

            // Only the dictionary lookup is done under _cacheLock; the Remove call on the cache
            // runs after the lock is released.
            DaybatchTableCache daybatchCache;
            lock (_cacheLock)
            {
                daybatchCache = _daybatchCaches[InstrumentId];
            }

            if (daybatchCache != null)
            {
                daybatchCache.Remove(primaryKey);
            }

            return true;
        }

        /// <summary>
        /// Logs an event for this instance's instrument by delegating to the overload that takes an
        /// explicit instrument id.
        /// </summary>
        public bool AddEventsRecord(EventType eventType, string primaryKeyValue, EntryStatusCode? previousStatusCode, EntryStatusCode? statusCode, string interviewer, string actionType, bool actionSucceeded, string message)
        {
            return this.AddEventsRecord(eventType, primaryKeyValue, InstrumentId, previousStatusCode, statusCode, interviewer, actionType, actionSucceeded, message);
        }

        /// <summary>
        /// Writes one Events row and reports whether exactly one row was inserted; it returns false
        /// without writing when no daybatch is present, which costs a presence query on every call.
        /// </summary>
        public bool AddEventsRecord(EventType eventType, string primaryKeyValue, Guid instrumentId, EntryStatusCode? previousStatusCode, EntryStatusCode? statusCode, string interviewer, string actionType, bool actionSucceeded, string message)
        {
            if (!this.DaybatchPresent())
            {
                return false;
            }

            int inserted = 0;

            var cn = this.CreateConnection();
            var eventId = -1;
            var useSequence = cn.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.UseSequence;

            // Sequence-based providers need the id fetched first and written explicitly; if the
            // next-value query returns no row, -1 is written as the Id. Other providers omit Id
            // and let the auto-increment column assign it.
            if (useSequence)
            {
                var seqNextVal = cn.CommandBuilder.CreateSequenceNextVal();
                seqNextVal.ObjectName = "EventSequence";

                var dtr = cn.ExecuteDataTable(seqNextVal, false);
                if (dtr.Rows.Count > 0)
                {
                    eventId = Convert.ToInt32(dtr.Rows[0][0]);
                }
            }

            var insert = cn.CommandBuilder.CreateInsert();
            insert.TableName = "Events";
            if (useSequence)
            {
                insert.Values.Add("Id", new Constant(eventId));
            }

            insert.Values.Add("InstrumentId", new Constant(instrumentId.ToString()));
            insert.Values.Add("LogDate", new Constant(this.GetPersistentDate(Clock.GetCurrent())));
            insert.Values.Add("EventType", new Constant((int)eventType));
            insert.Values.Add("Action", new Constant(actionType));
            insert.Values.Add("ActionSucceeded", new Constant(Convert.ToInt32(actionSucceeded)));
            // Status columns stay NULL when no status applies, as for the error events that
            // GetEntries logs.
            if (previousStatusCode.HasValue)
            {
                insert.Values.Add("PreviousStatus", new Constant((int)previousStatusCode.Value));
            }

            if (statusCode.HasValue)
            {
                insert.Values.Add("Status", new Constant((int)statusCode.Value));
            }

            insert.Values.Add("PrimaryKeyValue", new Constant(primaryKeyValue));
            insert.Values.Add("Interviewer", new Constant(interviewer));
            insert.Values.Add("Message", new Constant(message));

            // A transaction's connection is left open for the statements that follow; a connection
            // created for this call is disposed after the insert.
            if (this.TransactionOpen)
            {
                inserted = cn.ExecuteNonQuery(insert, false);
            }
            else
            {
                using (cn)
                {
                    inserted = cn.ExecuteNonQuery(insert, false);
                }
            }

            return inserted == 1;
        }


        /// <summary>
        /// Add a dial history record. This is for testing purposes.
        /// </summary>
        /// <param name="instrumentId">The instrument.</param>
        /// <param name="primaryKeyValue">The primary key.</param>
        /// <param name="callNumber">The call number.</param>
        /// <param name="dialNumber">The dial number.</param>
        /// <param name="busyDials">The busy dials.</param>
        /// <param name="interviewerName">The interviewer name.</param>
        /// <param name="status">The status (enum as string).</param>
        /// <param name="timeZone">The time zone.</param>
        /// <returns>True if successful.</returns>
        public bool AddDialHistoryRecord(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, string interviewerName, string status, string timeZone)
        {
            // Like AddEventsRecord, it writes nothing and returns false when no daybatch is
            // present.
            if (!this.DaybatchPresent())
            {
                return false;
            }

            int inserted = 0;

            var cn = this.CreateConnection();
            var id = -1;
            var useSequence = cn.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.UseSequence;

            // Ids come from DialHistorySequence on sequence-based providers, with -1 written when
            // the next-value query returns no row.
            if (useSequence)
            {
                var seqNextVal = cn.CommandBuilder.CreateSequenceNextVal();
                seqNextVal.ObjectName = "DialHistorySequence";

                var dtr = cn.ExecuteDataTable(seqNextVal, false);
                if (dtr.Rows.Count > 0)
                {
                    id = Convert.ToInt32(dtr.Rows[0][0]);
                }
            }

            var insert = cn.CommandBuilder.CreateInsert();
            insert.TableName = "DialHistory";
            if (useSequence)
            {
                insert.Values.Add("Id", new Constant(id));
            }

            insert.Values.Add("InstrumentId", new Constant(instrumentId.ToString()));
            // DaybatchCreationTime is read from the metadata and formatted as its fixed string;
            // when it cannot be read, the getter yields Cati.MinDbDate and that is formatted
            // instead. The later update and lookup methods use the same value, so they find this
            // row only while it is unchanged.
            insert.Values.Add("DaybatchCreationTime", new Constant(this.GetDateTimeAsFixedString(this.DaybatchCreationTime)));
            insert.Values.Add("PrimaryKeyValue", new Constant(primaryKeyValue));
            insert.Values.Add("CallNumber", new Constant(callNumber));
            insert.Values.Add("DialNumber", new Constant(dialNumber));
            insert.Values.Add("BusyDials", new Constant(busyDials));
            // StartTime, Created and Modified come from separate clock reads, so with a live clock
            // they can differ slightly.
            insert.Values.Add("StartTime", new Constant(this.GetPersistentDate(Clock.GetCurrent())));
            insert.Values.Add("Interviewer", new Constant(interviewerName));
            insert.Values.Add("TimeZone", new Constant(timeZone));
            insert.Values.Add("Status", new Constant(status));
            insert.Values.Add("Created", new Constant(this.GetPersistentDate(Clock.GetCurrent())));
            insert.Values.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            if (this.TransactionOpen)
            {
                inserted = cn.ExecuteNonQuery(insert, false);
            }
            else
            {
                using (cn)
                {
                    inserted = cn.ExecuteNonQuery(insert, false);
                }
            }

            return inserted == 1;
        }

        /// <summary>
        /// Gets the dialed number attempts.
        /// </summary>
        /// <param name="instrumentId">The instrument.</param>
        /// <param name="primaryKeyValue">The primary key.</param>
        /// <param name="callNumber">The call number.</param>
        /// <param name="dialNumber">The dial number.</param>
        /// <param name="busyDials">The busy dials.</param>
        /// <param name="startTime">The start time.</param>
        /// <returns>The dialed number attempts.</returns>
        internal string GetDialedNumberAttempts(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, out DateTime? startTime)
        {
            // Defaults to null and stays null when no row matches or the stored StartTime is not a
            // DateTime, for example NULL.
            startTime = null;

            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                select.Select.Add("DialedNumberAttempts");
                select.Select.Add("StartTime");
                select.Select.Add("LastDialTime");
                select.From.Add("DialHistory");
                // The row is matched on the six dial-history key columns, using this instance's
                // InstrumentId and the current DaybatchCreationTime.
                select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                select.Where.And(new ConditionEqual(new Identifier("DaybatchCreationTime"), new Constant(this.GetDateTimeAsFixedString(this.DaybatchCreationTime))));
                select.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
                select.Where.And(new ConditionEqual(new Identifier("DialNumber"), new Constant(dialNumber)));
                select.Where.And(new ConditionEqual(new Identifier("CallNumber"), new Constant(callNumber)));
                select.Where.And(new ConditionEqual(new Identifier("BusyDials"), new Constant(busyDials)));

                var dt = cn.ExecuteDataTable(select, false);

                // Only the first matching row is read; a non-string attempts value such as DBNull
                // gives an empty string.
                if (dt.Rows.Count >= 1)
                {
                    var row = dt.Rows[0];
                    var result = string.Empty;
                    if (row.ItemArray[0] is string)
                    {
                        result = (string)row.ItemArray[0];
                    }

                    if (row.ItemArray[1] is DateTime)
                    {
                        startTime = (DateTime?)row.ItemArray[1];
                    }

                    return result;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Formats a span as whole seconds in the form [+N"] followed by a space, rounding with
        /// Math.Round's default round-half-to-even rule. Example: 12.6 s gives [+13"] and 2.5 s
        /// gives [+2"].
        /// </summary>
        internal string GetTimeOffset(TimeSpan timeOffset)
        {
            return string.Format("[+{0}\"] ", Math.Round(timeOffset.TotalSeconds));
        }

        /// <summary>
        /// Updates the dial history dialed number.
        /// </summary>
        /// <param name="instrumentId">The instrument.</param>
        /// <param name="primaryKeyValue">The primary key.</param>
        /// <param name="callNumber">The call number.</param>
        /// <param name="dialNumber">The dial number.</param>
        /// <param name="busyDials">The busy dials.</param>
        /// <param name="dialedNumber">The dialed number.</param>
        /// <returns>True if successfull.</returns>
        public bool UpdateDialHistoryDialedNumber(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, string dialedNumber)
        {
            int updated = 0;

            DateTime? startTime;
            // The existing attempts and the row's start time are read first, through the same key
            // lookup that the update below uses.
            var dialedNumberAttempts = this.GetDialedNumberAttempts(instrumentId, primaryKeyValue, callNumber, dialNumber, busyDials, out startTime);

            // now is in storage form, UTC with Kind Unspecified, the same form StartTime was
            // written in, so the difference is the time elapsed since the dial row was created.
            var now = this.GetPersistentDate(Clock.GetCurrent());

            var timeOffset = string.Empty;
            if (startTime.HasValue)
            {
                var diff = now - startTime.Value;
                timeOffset = this.GetTimeOffset(diff);
            }

            // New attempts are prepended, newest first. Example: existing [+5"] 123, a start 20 s
            // ago and dialed number 456 give [+20"] 456;[+5"] 123; with no earlier attempts the
            // result is just [+20"] 456.
            if (!string.IsNullOrEmpty(dialedNumberAttempts))
            {
                dialedNumberAttempts = timeOffset + dialedNumber + ";" + dialedNumberAttempts;
            }
            else
            {
                dialedNumberAttempts = timeOffset + dialedNumber;
            }

            var cn = this.CreateConnection();
            var update = cn.CommandBuilder.CreateUpdate();

            update.TableName = "DialHistory";
            update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
            update.Where.And(new ConditionEqual(new Identifier("DaybatchCreationTime"), new Constant(this.GetDateTimeAsFixedString(this.DaybatchCreationTime))));
            update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
            update.Where.And(new ConditionEqual(new Identifier("CallNumber"), new Constant(callNumber)));
            update.Where.And(new ConditionEqual(new Identifier("DialNumber"), new Constant(dialNumber)));
            update.Where.And(new ConditionEqual(new Identifier("BusyDials"), new Constant(busyDials)));

            // LastDialTime takes the same now value that produced the offset.
            update.Set.Add("LastDialTime", new Constant(now));
            update.Set.Add("DialedNumber", new Constant(dialedNumber));
            update.Set.Add("DialedNumberAttempts", new Constant(dialedNumberAttempts));
            update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            if (this.TransactionOpen)
            {
                updated = cn.ExecuteNonQuery(update, false);
            }
            else
            {
                using (cn)
                {
                    updated = cn.ExecuteNonQuery(update, false);
                }
            }

            // False when no row matched, for example when the row was added under a different
            // DaybatchCreationTime.
            return updated == 1;
        }

        /// <summary>
        /// Updates the dial history.
        /// </summary>
        /// <param name="instrumentId">The instrument.</param>
        /// <param name="primaryKeyValue">The primary key.</param>
        /// <param name="callNumber">The call number.</param>
        /// <param name="dialNumber">The dial number.</param>
        /// <param name="busyDials">The busy dials.</param>
        /// <param name="cati">The cati.</param>
        /// <param name="status">The status.</param>
        /// <param name="appointmentInfo">The appointment info.</param>
        /// <param name="updateInfo">The update info.</param>
        /// <param name="additionalData">The additional data.</param>
        /// <param name="explicitDialResult">The explicit dial result.</param>
        /// <returns>True if successfull.</returns>
        public bool UpdateDialHistory(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, ICatiMana cati, string status, string appointmentInfo, string updateInfo, string additionalData, string explicitDialResult = "")
        {
            int updated = 0;

            var cn = this.CreateConnection();
            var update = cn.CommandBuilder.CreateUpdate();

            update.TableName = "DialHistory";
            update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
            update.Where.And(new ConditionEqual(new Identifier("DaybatchCreationTime"), new Constant(this.GetDateTimeAsFixedString(this.DaybatchCreationTime))));
            update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
            update.Where.And(new ConditionEqual(new Identifier("CallNumber"), new Constant(callNumber)));
            update.Where.And(new ConditionEqual(new Identifier("DialNumber"), new Constant(dialNumber)));
            update.Where.And(new ConditionEqual(new Identifier("BusyDials"), new Constant(busyDials)));

            // An explicit result wins; otherwise the DialResult of RegsCalls[0] is used, so that
            // list must hold at least one call when no explicit result is passed.
            var dialResult = !string.IsNullOrEmpty(explicitDialResult) ? explicitDialResult : cati.CallMana.RegsCalls[0].DialResult.ToString();

            update.Set.Add("DialResult", new Constant(dialResult));
            update.Set.Add("Status", new Constant(status));
            // MainInstrumentStartTime is stamped only when status matches the name of
            // CallResult.Questionnaire, ignoring case; EndTime is stamped on every update, so a
            // repeated update moves it forward.
            if (status.Equals(CallResult.Questionnaire.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                update.Set.Add("MainInstrumentStartTime", new Constant(this.GetPersistentDate(Clock.GetCurrent())));
            }

            update.Set.Add("EndTime", new Constant(this.GetPersistentDate(Clock.GetCurrent())));
            // Optional texts are written only when non-empty, so an empty or null argument keeps
            // whatever the row already holds.
            if (!string.IsNullOrEmpty(appointmentInfo))
            {
                update.Set.Add("AppointmentInfo", new Constant(appointmentInfo));
            }

            if (!string.IsNullOrEmpty(updateInfo))
            {
                update.Set.Add("UpdateInfo", new Constant(updateInfo));
            }

            if (!string.IsNullOrEmpty(additionalData))
            {
                update.Set.Add("AdditionalData", new Constant(additionalData));
            }

            update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            if (this.TransactionOpen)
            {
                updated = cn.ExecuteNonQuery(update, false);
            }
            else
            {
                using (cn)
                {
                    updated = cn.ExecuteNonQuery(update, false);
                }
            }

            return updated == 1;
        }


        /// <summary>
        /// Inserts the case summary row for this instrument, taking appointment bounds from the
        /// CATI management object. StartDate, EndDate and the appointment values are stored as
        /// given, without the UTC conversion applied to Created.
        /// </summary>
        public bool AddCaseInfoRecord(string primaryKeyValue, DaybatchFilterResult filterResult, ICatiMana cati, string timeZone, string groupName, string interviewerName, DateTime caseStartDate, DateTime caseEndDate)
        {
            int inserted = 0;

            var cn = this.CreateConnection();
            var insert = cn.CommandBuilder.CreateInsert();

            insert.TableName = "DaybatchCaseInfo";
            insert.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insert.Values.Add("PrimaryKeyValue", new Constant(primaryKeyValue));
            insert.Values.Add("FilterResult", new Constant((int)filterResult));
            // CallResult comes from the first registered call, so RegsCalls must not be empty;
            // NrOfCalls comes from the call management's call counter.
            insert.Values.Add("CallResult", new Constant(cati.CallMana.RegsCalls[0].DialResult));
            insert.Values.Add("NrOfCalls", new Constant(cati.CallMana.NrOfCall));
            insert.Values.Add("AppointmentType", new Constant((int)cati.CatiAppoint.AppointType));
            insert.Values.Add("AppointmentWeekDays", new Constant(cati.CatiAppoint.WeekDayString()));
            insert.Values.Add("TimeZone", new Constant(timeZone));
            insert.Values.Add("GroupName", new Constant(groupName));
            insert.Values.Add("Interviewer", new Constant(interviewerName));
            insert.Values.Add("StartDate", new Constant(caseStartDate));
            insert.Values.Add("EndDate", new Constant(caseEndDate));
            insert.Values.Add("Created", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            // Lower bounds must lie after Cati.MinDbDate and upper bounds before
            // DateTime.MaxValue; values at these markers leave the columns NULL.
            if (cati.CatiAppoint.DateStart > Cati.MinDbDate)
            {
                insert.Values.Add("AppointmentStartDate", new Constant(cati.CatiAppoint.DateStart));
            }

            if (cati.CatiAppoint.TimeStart > Cati.MinDbDate)
            {
                insert.Values.Add("AppointmentStartTime", new Constant(cati.CatiAppoint.TimeStart));
            }

            if (cati.CatiAppoint.DateEnd < DateTime.MaxValue)
            {
                insert.Values.Add("AppointmentEndDate", new Constant(cati.CatiAppoint.DateEnd));
            }

            if (cati.CatiAppoint.TimeEnd < DateTime.MaxValue)
            {
                insert.Values.Add("AppointmentEndTime", new Constant(cati.CatiAppoint.TimeEnd));
            }

            if (this.TransactionOpen)
            {
                inserted = cn.ExecuteNonQuery(insert, false);
            }
            else
            {
                using (cn)
                {
                    inserted = cn.ExecuteNonQuery(insert, false);
                }
            }

            return inserted == 1;
        }

        /// <summary>
        /// Refreshes the call and appointment columns of an existing case row. Unlike the insert,
        /// every appointment bound is always written, as NULL when it sits at its unset marker, so
        /// an appointment removed since the last call is cleared.
        /// </summary>
        public bool UpdateCaseInfoRecord(string primaryKeyValue, ICatiMana cati)
        {
            int updated = 0;

            var cn = this.CreateConnection();
            var update = cn.CommandBuilder.CreateUpdate();

            update.TableName = "DaybatchCaseInfo";
            update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
            update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

            update.Set.Add("CallResult", new Constant((int)cati.CallMana.RegsCalls[0].DialResult));
            update.Set.Add("NrOfCalls", new Constant(cati.CallMana.NrOfCall));
            update.Set.Add("AppointmentType", new Constant((int)cati.CatiAppoint.AppointType));
            if (cati.CatiAppoint.DateStart > Cati.MinDbDate)
            {
                update.Set.Add("AppointmentStartDate", new Constant(cati.CatiAppoint.DateStart));
            }
            else
            {
                update.Set.Add("AppointmentStartDate", new Constant(null));
            }

            if (cati.CatiAppoint.TimeStart > Cati.MinDbDate)
            {
                update.Set.Add("AppointmentStartTime", new Constant(cati.CatiAppoint.TimeStart));
            }
            else
            {
                update.Set.Add("AppointmentStartTime", new Constant(null));
            }

            if (cati.CatiAppoint.DateEnd < DateTime.MaxValue)
            {
                update.Set.Add("AppointmentEndDate", new Constant(cati.CatiAppoint.DateEnd));
            }
            else
            {
                update.Set.Add("AppointmentEndDate", new Constant(null));
            }

            if (cati.CatiAppoint.TimeEnd < DateTime.MaxValue)
            {
                update.Set.Add("AppointmentEndTime", new Constant(cati.CatiAppoint.TimeEnd));
            }
            else
            {
                update.Set.Add("AppointmentEndTime", new Constant(null));
            }

            update.Set.Add("AppointmentWeekDays", new Constant(cati.CatiAppoint.WeekDayString()));
            update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            if (this.TransactionOpen)
            {
                updated = cn.ExecuteNonQuery(update, false);
            }
            else
            {
                using (cn)
                {
                    updated = cn.ExecuteNonQuery(update, false);
                }
            }

            return updated == 1;
        }

        /// <summary>
        /// Does what the two-argument update does and also sets time zone, case dates and filter
        /// result; the row must already exist, since a missing row yields false rather than an
        /// insert.
        /// </summary>
        public bool UpdateCaseInfoRecord(string primaryKeyValue, DaybatchFilterResult filterResult, ICatiMana catiMana, string timeZone, string groupName, string interviewerName, DateTime caseStartDate, DateTime caseEndDate)
        {
            int updated = 0;

            var cn = this.CreateConnection();
            var update = cn.CommandBuilder.CreateUpdate();

            update.TableName = "DaybatchCaseInfo";
            update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
            update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

            update.Set.Add("CallResult", new Constant((int)catiMana.CallMana.RegsCalls[0].DialResult));
            update.Set.Add("NrOfCalls", new Constant(catiMana.CallMana.NrOfCall));
            update.Set.Add("AppointmentType", new Constant((int)catiMana.CatiAppoint.AppointType));
            if (catiMana.CatiAppoint.DateStart > Cati.MinDbDate)
            {
                update.Set.Add("AppointmentStartDate", new Constant(catiMana.CatiAppoint.DateStart));
            }
            else
            {
                update.Set.Add("AppointmentStartDate", new Constant(null));
            }

            if (catiMana.CatiAppoint.TimeStart > Cati.MinDbDate)
            {
                update.Set.Add("AppointmentStartTime", new Constant(catiMana.CatiAppoint.TimeStart));
            }
            else
            {
                update.Set.Add("AppointmentStartTime", new Constant(null));
            }

            if (catiMana.CatiAppoint.DateEnd < DateTime.MaxValue)
            {
                update.Set.Add("AppointmentEndDate", new Constant(catiMana.CatiAppoint.DateEnd));
            }
            else
            {
                update.Set.Add("AppointmentEndDate", new Constant(null));
            }

            if (catiMana.CatiAppoint.TimeEnd < DateTime.MaxValue)
            {
                update.Set.Add("AppointmentEndTime", new Constant(catiMana.CatiAppoint.TimeEnd));
            }
            else
            {
                update.Set.Add("AppointmentEndTime", new Constant(null));
            }

            update.Set.Add("AppointmentWeekDays", new Constant(catiMana.CatiAppoint.WeekDayString()));
            update.Set.Add("TimeZone", new Constant(timeZone));
            update.Set.Add("StartDate", new Constant(caseStartDate));
            update.Set.Add("EndDate", new Constant(caseEndDate));
            update.Set.Add("FilterResult", new Constant((int)filterResult));
            update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            if (this.TransactionOpen)
            {
                updated = cn.ExecuteNonQuery(update, false);
            }
            else
            {
                using (cn)
                {
                    updated = cn.ExecuteNonQuery(update, false);
                }
            }

            return updated == 1;
        }

        /// <summary>
        /// Changes only the filter result and the Modified stamp of an existing case row.
        /// </summary>
        public bool UpdateCaseInfoRecord(string primaryKeyValue, DaybatchFilterResult filterResult)
        {
            int updated = 0;

            var cn = this.CreateConnection();
            var update = cn.CommandBuilder.CreateUpdate();

            update.TableName = "DaybatchCaseInfo";
            update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
            update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

            update.Set.Add("FilterResult", new Constant(filterResult));
            update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            if (this.TransactionOpen)
            {
                updated = cn.ExecuteNonQuery(update, false);
            }
            else
            {
                using (cn)
                {
                    updated = cn.ExecuteNonQuery(update, false);
                }
            }

            return updated == 1;
        }

        /// <summary>
        /// Refreshes the instrument's cache with rows changed since its last refresh and returns
        /// the cached entries whose numeric StatusCode is above 5. Rows are fetched when Modified
        /// is NULL, meaning never updated since insert, or later than the cache's LastUpdate; a
        /// failed refresh is traced and the cache is still returned as it stands.
        /// </summary>
        public IList<DaybatchFileEntry> GetActiveEntries()
        {
            DaybatchTableCache daybatchCache;
            // The dictionary indexer needs the cache entry registered by the main constructor.
            lock (_cacheLock)
            {
                daybatchCache = _daybatchCaches[InstrumentId];
            }

            try
            {
                using (var cn = CreateConnection())
                {
                    var select = cn.CommandBuilder.CreateSelect();
                    select.Select.AddAsterisk();
                    select.From.Add("Daybatch");

                    // An empty instrument id drops the instrument filter, so rows of all
                    // instruments are read.
                    if (InstrumentId != Guid.Empty)
                    {
                        select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                    }

                    // Parenthesized so the OR stays inside the instrument condition: InstrumentId
                    // = id AND (Modified IS NULL OR Modified > LastUpdate).
                    ConditionBase modifiedCondition = new ConditionBase();
                    modifiedCondition.AddLPar();
                    modifiedCondition.Add(new ConditionIsNull(new Identifier("Modified")));
                    // After a refresh, LastUpdate holds a DateTime.UtcNow value with Kind Utc, so
                    // GetPersistentDate passes it through unconverted and it compares directly
                    // with the stored UTC Modified values.
                    modifiedCondition.Or(new ConditionGreater(new Identifier("Modified"), new Constant(GetPersistentDate(daybatchCache.LastUpdate))));
                    modifiedCondition.AddRPar();

                    select.Where.And(modifiedCondition);

                    // Taking the start time before the query means a row modified while the reader
                    // runs is fetched again on the next refresh instead of being skipped.
                    var refreshStart = DateTime.UtcNow;
                    using (var reader = cn.ExecuteDataReader(select, true))
                    {
                        while (reader.Read())
                        {
                            daybatchCache.Upsert(MapReaderToObject(reader));
                        }
                    }

                    // it's important that this is assigned after loading all data, using the time
                    // taken before the query ran.
                    daybatchCache.LastUpdate = refreshStart;
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Error while getting active daybatch entries " + exc.ToString());
            }

            // Filtering runs on the cached copies, so entries with StatusCode 5 or lower stay in
            // the cache and are returned again once a later update raises their status above 5.
            return daybatchCache.GetEntries().Where(entry => (int)entry.StatusCode > 5).ToList();
        }

        /// <summary>
        /// Reads every entry of the instrument straight from the table, ordered by SortIndex and
        /// bypassing the cache; rows that fail to map are skipped and logged as error events, and a
        /// failing query returns whatever was collected before the failure.
        /// </summary>
        public IList<DaybatchFileEntry> GetEntries()
        {
            var results = new List<DaybatchFileEntry>();

            try
            {
                using (var cn = CreateConnection())
                {
                    var select = cn.CommandBuilder.CreateSelect();
                    select.Select.AddAsterisk();
                    select.From.Add("Daybatch");

                    if (InstrumentId != Guid.Empty)
                    {
                        select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                    }

                    select.OrderBy.Add("SortIndex");
                    using (var reader = cn.ExecuteDataReader(select, false))
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                // MapReaderToObject throws on values it cannot convert, such as a
                                // malformed InstrumentId or a NULL in a required integer column.
                                var newEntry = MapReaderToObject(reader);

                                results.Add(newEntry);
                            }
                            catch (Exception)
                            {
                                // The key is read with as string, so a non-string key yields null
                                // instead of a second exception inside the handler.
                                string primaryKeyValue = reader["PrimaryKeyValue"] as string;
                                // Logging goes through AddEventsRecord, which opens its own
                                // connection unless a transaction is open, while the reader on
                                // this connection is still in use.
                                this.AddEventsRecord(EventType.Error, primaryKeyValue, null, null, string.Empty, "Get daybatch entries", false, string.Format("Error while reading daybatch record with key {0}", primaryKeyValue));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Error while getting daybatch entries " + exc.ToString());
            }

            return results;
        }

        // -----------------------------------
        // Method for indicators
        // -----------------------------------

        /// <summary>This methods creates a group of condition (using LPAR-RPAR) joined by OR based on the values list of the column columnName</summary>
        /// <param name="columnName">Name of the column that the OR join would be based</param>
        /// <param name="values">The list of int that will be placed on the OR join</param>
        /// <returns>A DAL Condition object containing the OR-joined conditions</returns>
        public ConditionBase GetGroupOrCondition(string columnName, List<object> values)
        {
            var cndOrValuesGroup = new ConditionBase();

            // Builds (col = v0 OR col = v1 ... OR col = vn) from the values' ToString text.
            // Example with 3, 7, 9: the first value opens the parenthesis, 7 is ORed in the middle
            // branch, and 9 is ORed and closes it; a single value gets both parentheses in the
            // first branch, and an empty list returns an empty condition.
            var count = 0;
            foreach (var value in values)
            {
                if (count == 0)
                {
                    cndOrValuesGroup.AddLPar();
                    // values[count] is the loop's current value, since count tracks the index; the
                    // column name and value text are inserted as literal text, exactly as given.
                    cndOrValuesGroup.Add(new ConditionCompare(new Literal(columnName), "=", new Literal(values[count].ToString())));
                    if (values.Count == 1)
                    {
                        cndOrValuesGroup.AddRPar();
                    }
                }
                else if (count == values.Count - 1)
                {
                    cndOrValuesGroup.Or(new ConditionCompare(new Literal(columnName), "=", new Literal(values[count].ToString())));
                    cndOrValuesGroup.AddRPar();
                }
                else
                {
                    cndOrValuesGroup.Or(new ConditionCompare(new Literal(columnName), "=", new Literal(values[count].ToString())));
                }

                count++;
            }

            return cndOrValuesGroup;
        }

        /// <summary>
        /// This methods creates a dictionary until from the recordset returned from the query (using the SELECT,COUNT,FROM,WHERE structure)
        /// the string Keys are associated to the count values found in the recordset, only the ones that have associated keys would be
        /// associted the value found in the recordset
        /// </summary>
        /// <param name="tableName">Name of the table that would be executed for the query</param>
        /// <param name="groupByColumn">Name of the column used for grouping and select</param>
        /// <param name="result">Dictionary where the keys from the query result would be places</param>
        /// <param name="keyType">Type of the keys used for the association (typeof(string) would be always used, but if there is an enum it would try to map back to the enum)</param>
        /// <param name="instrumentId">The instrument Id to search, if it's null it search for all the instruments combined</param>
        /// <param name="andConditions">The conditions foe the AND join</param>
        /// <param name="orConditions">The conditions foe the OR join</param>
        public void GetIndicatorsByGroup(string tableName, string groupByColumn, System.Collections.Generic.Dictionary<string, int> result, Type keyType, string instrumentId = null, List<ConditionBase> andConditions = null, List<ConditionBase> orConditions = null)
        {
            // Builds SELECT col, COUNT(*) FROM table [WHERE ...] GROUP BY col and copies counts
            // into result only for keys the caller already put there, so the preset keys decide
            // which groups are reported and keep their initial values when a group has no rows.
            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                select.Select.Add(new Literal(string.Format("{0}, COUNT(*)", groupByColumn)));
                select.From.Add(tableName);

                // With no instrument id, counts cover every instrument in the table.
                if (!string.IsNullOrEmpty(instrumentId))
                {
                    select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(instrumentId)));
                }

                if (andConditions != null)
                {
                    foreach (var condition in andConditions)
                    {
                        select.Where.And(condition);
                    }
                }

                // OR conditions are appended to the same WHERE chain after the AND terms, with no
                // parentheses added here, so callers mixing both must parenthesize inside their
                // own conditions.
                if (orConditions != null)
                {
                    foreach (var condition in orConditions)
                    {
                        select.Where.Or(condition);
                    }
                }

                select.GroupBy.Add(groupByColumn);

                var response = cn.ExecuteDataTable(select, false);
                if (response.Rows.Count > 0)
                {
                    foreach (DataRow row in response.Rows)
                    {
                        var key = string.Empty;
                        // A string group value is used as the key as is; an integer one is mapped
                        // to its enum name when keyType is an enum defining that value; anything
                        // else, including NULL, gives the empty key, which only counts if the
                        // caller preset it.
                        if (row.ItemArray[0] is string)
                        {
                            key = (string)row.ItemArray[0];
                        }
                        else if (this.IsInt(row.ItemArray[0]) && keyType.IsEnum && Enum.IsDefined(keyType, Convert.ToInt32(row.ItemArray[0])))
                        {
                            key = Enum.GetName(keyType, Convert.ToInt32(row.ItemArray[0]));
                        }

                        var value = 0;
                        // Count values may arrive as any integer type IsInt accepts, depending on
                        // the provider; values of other types are skipped.
                        if (this.IsInt(row.ItemArray[1]))
                        {
                            value = Convert.ToInt32(row.ItemArray[1]);
                            if (result.ContainsKey(key))
                            {
                                result[key] = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts boxed signed 16, 32 and 64-bit integers, the types that COUNT results and
        /// integer group columns arrive as here.
        /// </summary>
        private bool IsInt(object value)
        {
            return value is int || value is Int64 || value is long || value is Int16 || value is short;
        }

        /// <summary>
        /// This methods return the total count of the instrument value to the table tableName
        /// </summary>
        /// <param name="tableName">Name of the table that would be executed for the query</param>
        /// <param name="instrumentId">The instrument Id to search, if it's null it search for all the instruments combined</param>
        /// <param name="andConditions">The conditions foe the AND join</param>
        /// <param name="orConditions">The conditions foe the OR join</param>
        public int GetIndicator(string tableName, string instrumentId = null, List<ConditionBase> andConditions = null, List<ConditionBase> orConditions = null)
        {
            var indicadorValue = 0;

            // Runs SELECT COUNT(*) with the same instrument, AND and OR handling as
            // GetIndicatorsByGroup.
            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                select.Select.Add(new Literal("COUNT(*)"));
                select.From.Add(tableName);

                if (!string.IsNullOrEmpty(instrumentId))
                {
                    select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(instrumentId)));
                }

                if (andConditions != null)
                {
                    foreach (var condition in andConditions)
                    {
                        select.Where.And(condition);
                    }
                }

                if (orConditions != null)
                {
                    foreach (var condition in orConditions)
                    {
                        select.Where.Or(condition);
                    }
                }

                var objIndicatorValue = cn.ExecuteScalar(select, false);
                // Only an int or long scalar is used; any other result, including null, leaves the
                // count at 0.
                if (objIndicatorValue is Int64 || objIndicatorValue is int || objIndicatorValue is int || objIndicatorValue is long)
                {
                    indicadorValue = Convert.ToInt32(objIndicatorValue);
                }
            }

            return indicadorValue;
        }

        /// <summary>
        /// This function returns a dictionary so that key is stored in columnName1, and the values found in columnName2
        /// associated to that key are placed on the list
        /// </summary>
        /// <param name="tableName">Name of the table that would be executed for the query</param>
        /// <param name="columnName1">Name of the column that would be placed in the key of the dictionary</param>
        /// <param name="columnName2">Name of the key that would be placed in the value list of the dictionary for the column in the Key1 position</param>
        /// <param name="instrumentId">The instrument Id to search, if it's null it search for all the instruments combined</param>
        /// <param name="andConditions">The conditions foe the AND join</param>
        /// <param name="orConditions">The conditions foe the OR join</param>
        public Dictionary<string, List<string>> GetDictionary(string tableName, string columnName1, string columnName2, string instrumentId = null, List<ConditionBase> andConditions = null, List<ConditionBase> orConditions = null)
        {
            // Keys compare case-insensitively, so interviewer names differing only in case share
            // one list.
            var result = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                select.Select.Add(new Literal(string.Format("{0}, {1}", columnName1, columnName2)));
                select.From.Add(tableName);

                if (!string.IsNullOrEmpty(instrumentId))
                {
                    select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(instrumentId)));
                }

                if (andConditions != null)
                {
                    foreach (var condition in andConditions)
                    {
                        select.Where.And(condition);
                    }
                }

                if (orConditions != null)
                {
                    foreach (var condition in orConditions)
                    {
                        select.Where.Or(condition);
                    }
                }

                var values = cn.ExecuteDataTable(select, false);

                if (values.Rows.Count > 0)
                {
                    foreach (DataRow row in values.Rows)
                    {
                        // ToString on a DBNull value gives an empty string, so NULL keys or values
                        // appear as empty strings.
                        var key = row.ItemArray[0].ToString();
                        var value = row.ItemArray[1].ToString();

                        if (!result.ContainsKey(key))
                        {
                            result.Add(key, new List<string>());
                        }

                        result[key].Add(value);
                    }
                }
            }

            return result;
        }

        // -----------------------------------
        // Integration indicators
        // -----------------------------------

        /// <summary>
        /// Gets the count of all entries that are being treated.
        /// </summary>
        /// <param name="instrumentId">The instrument Id to search, if it's null it search for all the instruments combined</param>
        /// <returns>The count of rows in DayBatch with the status BeingTreated</returns>
        public int GetBeingTreatedCases(string instrumentId = null)
        {
            // Counts Daybatch rows whose StatusCode equals BeingTreated, for one instrument or,
            // with a null id, across all of them.
            var cnd = new ConditionEqual(new Identifier("StatusCode"), new Constant(EntryStatusCode.BeingTreated));
            return this.GetIndicator("Daybatch", instrumentId, new System.Collections.Generic.List<ConditionBase> { cnd });
        }

        /// <summary>
        /// Get the total cases load in the instrument
        /// </summary>
        /// <returns>The count of rows in DayBatchCaseInfo</returns>
        public int GetTotalCases(string instrumentId = null)
        {
            // Counts every case row, whatever its filter or call result.
            return this.GetIndicator("DaybatchCaseInfo", instrumentId);
        }

        /// <summary>
        /// Gets the count of all entries still in daybatch (Waiting for treatment)
        /// </summary>
        /// <returns>The count of rows in DayBatch</returns>
        public int GetCasesInDaybatch(string instrumentId = null)
        {
            // Counts every daybatch row regardless of status.
            return this.GetIndicator("Daybatch", instrumentId);
        }

        /// <summary>
        /// Gets the count of all entries that has been calling or in interview and that are out of the daybatch
        /// </summary>
        /// <returns>The count of rows in DayBatchCaseInfo with completion statuses</returns>
        public int GetCompletedCases(string instrumentId = null)
        {
            // Collects every CallResult value that ManagementInfo.CaseIsDone accepts and counts
            // case rows whose CallResult matches any of them through one OR group.
            var list = new List<object>();

            foreach (CallResult state in Enum.GetValues(typeof(CallResult)))
            {
                if (ManagementInfo.CaseIsDone(state))
                {
                    list.Add((int)state);
                }
            }

            var orCond = this.GetGroupOrCondition("CallResult", list);

            return this.GetIndicator("DaybatchCaseInfo", instrumentId, new System.Collections.Generic.List<ConditionBase> { orCond });
        }

        /// <summary>
        /// Gets the count of all entries that has been in non-response out of the daybatch
        /// </summary>
        /// <returns>The count of rows in DayBatchCaseInfo with the status NonRespons</returns>
        public int GetNonResponseCases(string instrumentId = null)
        {
            // Counts case rows whose CallResult equals NonRespons.
            var cnd = new ConditionEqual(new Identifier("CallResult"), new Constant(CallResult.NonRespons));
            return this.GetIndicator("DaybatchCaseInfo", instrumentId, new System.Collections.Generic.List<ConditionBase> { cnd });
        }

        /// <summary>
        /// Gets the count of all entries that the appointments are today Hard
        /// </summary>
        /// <returns>The total amount of Hard</returns>
        public int GetHardAppointmentsToday(string instrumentId = null)
        {
            // Counts daybatch rows by FutureStatusCode rather than StatusCode; the Medium and Soft
            // variants below differ only in the status compared.
            var cndAppoint = new ConditionEqual(new Identifier("FutureStatusCode"), new Constant(EntryStatusCode.HardAppoint));
            return this.GetIndicator("Daybatch", instrumentId, new List<ConditionBase> { cndAppoint });
        }

        /// <summary>
        /// Gets the count of all entries that the appointments are today Medium
        /// </summary>
        /// <returns>The total amount of Medium</returns>
        public int GetMediumAppointmentsToday(string instrumentId = null)
        {
            var cndAppoint = new ConditionEqual(new Identifier("FutureStatusCode"), new Constant(EntryStatusCode.MediumAppoint));
            return this.GetIndicator("Daybatch", instrumentId, new List<ConditionBase> { cndAppoint });
        }

        /// <summary>
        /// Gets the count of all entries that the appointments are today  Soft
        /// </summary>
        /// <returns>The total amount of Soft</returns>
        public int GetSoftAppointmentsToday(string instrumentId = null)
        {
            var cndAppoint = new ConditionEqual(new Identifier("FutureStatusCode"), new Constant(EntryStatusCode.SoftAppoint));
            return this.GetIndicator("Daybatch", instrumentId, new List<ConditionBase> { cndAppoint });
        }

        /// <summary>
        /// Gets the count of all entries that the appointments are today, separating beteween the difenrents Appointments types.
        /// </summary>
        /// <returns>Returns a Tuple that order as <HardAppoint,MediumAppoint,SoftAppoint> </returns>
        public Tuple<int, int, int> GetAppointmentsToday(string instrumentId = null)
        {
            // Presets the three keys with 0 so GetIndicatorsByGroup fills only these groups and a
            // missing group still reads 0. Group values are mapped to names through
            // ManagementDaybatchPriority, so only FutureStatusCode values defined in that enum
            // reach the three keys.
            var dicAppointmentsCount = new Dictionary<string, int>();
            dicAppointmentsCount.Add(ManagementDaybatchPriority.Hard.ToString(), 0);
            dicAppointmentsCount.Add(ManagementDaybatchPriority.Medium.ToString(), 0);
            dicAppointmentsCount.Add(ManagementDaybatchPriority.Soft.ToString(), 0);

            this.GetIndicatorsByGroup("Daybatch", "FutureStatusCode", dicAppointmentsCount, typeof(ManagementDaybatchPriority), instrumentId);

            return new Tuple<int, int, int>(dicAppointmentsCount[ManagementDaybatchPriority.Hard.ToString()], dicAppointmentsCount[ManagementDaybatchPriority.Medium.ToString()], dicAppointmentsCount[ManagementDaybatchPriority.Soft.ToString()]);
        }

        /// <summary>
        /// Gets all the interviewers that are being treated in the dictionary and all the respondents that are being treated in that moment
        /// </summary>
        /// <param name="instrumentId">The instrument Id to search, if it's null it search for all the instruments combined</param>
        /// <returns>A tuple with a list of all the interviewers and a list of all respondents being worked</returns>
        public Tuple<List<string>, List<string>> GetActiveInterviewersAndKeys(string instrumentId = null)
        {
            // Groups being-treated rows by IssuedTo: each distinct holder becomes one interviewer
            // entry, and the case keys of all holders are flattened into one respondent list in
            // the same key order.
            var cnd = new ConditionEqual(new Identifier("StatusCode"), new Constant(EntryStatusCode.BeingTreated));

            var values = GetDictionary("Daybatch", "IssuedTo", "PrimaryKeyValue", instrumentId, new List<ConditionBase> { cnd });

            var interviewers = new List<string>();
            var respondents = new List<string>();

            foreach (var interviewer in values.Keys)
            {
                interviewers.Add(interviewer);
                respondents.AddRange(values[interviewer]);
            }

            return new Tuple<List<string>, List<string>>(interviewers, respondents);
        }

        /// <summary>
        /// Get case information from the daybatch.
        /// </summary>
        /// <param name="selectColumns">Optional: only these columns are returned. Still requires primary key column.</param>
        /// <param name="groupBy">Optional: can be used to group by specific column.</param>
        /// <param name="orderBy">Optional: can be used to order by specific column.</param>
        /// <param name="filterPrimaryKey">Optional: can be used to only retrieve caseinfo for specific primary key.</param>
        /// <returns>The case info.</returns>
        public IList<ICaseInfoRecord> GetCaseInfo(List<string> selectColumns = null, string groupBy = "", string orderBy = "", string filterPrimaryKey = "")
        {
            var results = new List<ICaseInfoRecord>();

            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                // A null column list selects every column; each record's Init reads from whichever
                // columns the reader returns.
                if (selectColumns == null)
                {
                    select.Select.AddAsterisk();
                }
                else
                {
                    foreach (var col in selectColumns)
                    {
                        select.Select.Add(col);
                    }
                }

                select.From.Add("DaybatchCaseInfo");

                if (!string.IsNullOrEmpty(filterPrimaryKey))
                {
                    select.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(filterPrimaryKey)));
                }

                if (!string.IsNullOrEmpty(groupBy))
                {
                    select.GroupBy.Add(groupBy);
                }

                if (!string.IsNullOrEmpty(orderBy))
                {
                    select.OrderBy.Add(orderBy);
                }

                // The instrument filter is always added, after the optional key filter, so the
                // results never mix instruments.
                select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

                var reader = cn.ExecuteDataReader(select, false);

                while (reader.Read())
                {
                    var newCI = new CaseInfoRecord();
                    newCI.Init(reader);
                    results.Add(newCI);
                }
            }

            return results;
        }

        public bool CaseInfoExists(string primaryKey)
        {
            // Matches on case key and instrument, the table's full primary key, so at most one row
            // can come back.
            var cn = CreateConnection();
            var select = cn.CommandBuilder.CreateSelect();
            select.Select.Add("PrimaryKeyValue");
            select.From.Add("DaybatchCaseInfo");
            select.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKey)));
            select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

            DataTable dr;
            if (this.TransactionOpen)
            {
                dr = cn.ExecuteDataTable(select, false);
            }
            else
            {
                using (cn)
                {
                    dr = cn.ExecuteDataTable(select, false);
                }
            }

            // Exactly one match is required. The connection is disposed unless a transaction
            // owns it.
            return dr.Rows.Count == 1;
        }

        /// <summary>
        /// Checks for a dial row under the current DaybatchCreationTime using all six columns of
        /// the DialHistory primary key, so at most one row can match.
        /// </summary>
        public bool DialHistoryRecordExists(string primaryKey, int callNumber, int dialNumber, int busyDials)
        {
            var cn = CreateConnection();
            var select = cn.CommandBuilder.CreateSelect();
            select.Select.Add("InstrumentId");
            select.Select.Add("PrimaryKeyValue");
            select.Select.Add("CallNumber");
            select.Select.Add("DialNumber");
            select.From.Add("DialHistory");
            select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
            select.Where.And(new ConditionEqual(new Identifier("DaybatchCreationTime"), new Constant(this.GetDateTimeAsFixedString(this.DaybatchCreationTime))));
            select.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKey)));
            select.Where.And(new ConditionEqual(new Identifier("CallNumber"), new Constant(callNumber)));
            select.Where.And(new ConditionEqual(new Identifier("DialNumber"), new Constant(dialNumber)));
            select.Where.And(new ConditionEqual(new Identifier("BusyDials"), new Constant(busyDials)));

            DataTable dr;
            if (this.TransactionOpen)
            {
                dr = cn.ExecuteDataTable(select, false);
            }
            else
            {
                using (cn)
                {
                    dr = cn.ExecuteDataTable(select, false);
                }
            }

            return dr.Rows.Count == 1;
        }

        /// <summary>
        /// Gets Events.
        /// </summary>
        /// <param name="selectColumns">Optional: only these columns are returned. Still requires primary key column.</param>
        /// <param name="groupBy">Optional: can be used to group by specific column.</param>
        /// <param name="orderBy">Optional: can be used to order by specific column.</param>
        /// <param name="maxResults">Optional: maximum amount of recovered items.</param>
        /// <returns>The events.</returns>
        public IList<EventRecord> GetEvents(List<string> selectColumns = null, string groupBy = "", string orderBy = "", int maxResults = -1)
        {
            var results = new List<EventRecord>();

            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                if (selectColumns == null)
                {
                    select.Select.AddAsterisk();
                }
                else
                {
                    foreach (var col in selectColumns)
                    {
                        select.Select.Add(col);
                    }
                }

                // No instrument filter is applied, so events of every instrument in the database
                // are returned.
                select.From.Add("Events");

                // A positive maxResults caps the row count and orders by LogDate first, so an
                // orderBy argument only breaks ties within that ordering.
                if (maxResults >= 1)
                {
                    select.Limit = maxResults;
                    select.OrderBy.Add("LogDate", true);
                }

                if (!string.IsNullOrEmpty(groupBy))
                {
                    select.GroupBy.Add(groupBy);
                }

                if (!string.IsNullOrEmpty(orderBy))
                {
                    select.OrderBy.Add(orderBy);
                }

                var reader = cn.ExecuteDataReader(select, true);

                while (reader.Read())
                {
                    var newRecord = new EventRecord();
                    newRecord.Init(reader);
                    results.Add(newRecord);
                }
            }

            return results;
        }

        /// <summary>
        /// Reads one entry straight from the table, bypassing the cache; returns null when the key
        /// is absent or any error occurs, the latter being traced.
        /// </summary>
        public DaybatchFileEntry GetEntry(string primaryKeyValue)
        {
            DaybatchFileEntry result = null;

            try
            {
                using (var cn = CreateConnection())
                {
                    var select = cn.CommandBuilder.CreateSelect();
                    select.Select.AddAsterisk();
                    select.From.Add("Daybatch");
                    select.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(primaryKeyValue)));
                    select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                    using (var reader = cn.ExecuteDataReader(select, false))
                    {
                        if (reader.Read())
                        {
                            result = MapReaderToObject(reader);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Error while getting daybatch entry: " + exc.ToString());
            }

            return result;
        }

        /// <summary>
        /// Overwrites every scheduling column of an existing entry and stamps Modified, which makes
        /// GetActiveEntries read it again. With createConnection false the method uses
        /// CurrentConnection, so the caller must have called StartTransaction first.
        /// </summary>
        public void UpdateDaybatchRecord(DaybatchFileEntry record, bool createConnection = false)
        {
            ConnectionBase cn;
            if (createConnection)
            {
                cn = CreateConnection();
            }
            else
            {
                cn = CurrentConnection;
            }

            var update = cn.CommandBuilder.CreateUpdate();

            update.TableName = "Daybatch";
            update.Set.Add("StatusCode", new Constant((int)record.StatusCode));
            // Out-of-range start or end times leave the stored values unchanged instead of
            // clearing them.
            if (record.StartTime > Cati.MinDbDate && record.StartTime < DateTime.MaxValue)
            {
                update.Set.Add("StartTime", new Constant(this.GetPersistentDate(record.StartTime)));
            }

            if (record.EndTime > Cati.MinDbDate && record.EndTime < DateTime.MaxValue)
            {
                update.Set.Add("EndTime", new Constant(this.GetPersistentDate(record.EndTime)));
            }

            update.Set.Add("FutureStatusCode", new Constant(record.FutureStatusCode));
            update.Set.Add("NrOfCalls", new Constant(record.NrOfCalls));
            update.Set.Add("NrOfDials", new Constant(record.NrOfDials));
            update.Set.Add("DialTime", new Constant(this.GetPersistentDate(record.DialTime)));
            update.Set.Add("NrOfBusyDials", new Constant(record.NrOfBusyDials));
            update.Set.Add("GroupName", new Constant(record.GroupName));
            update.Set.Add("GroupExpired", new Constant(Convert.ToInt32(record.GroupExpired)));
            update.Set.Add("Interviewer", new Constant(record.InterviewerName));
            update.Set.Add("InterviewerExpired", new Constant(Convert.ToInt32(record.InterviewerExpired)));
            update.Set.Add("QuotaIndex", new Constant(record.QuotaIndex));
            update.Set.Add("TimeZone", new Constant(record.TimeZoneCode));
            update.Set.Add("SliceSetId", new Constant(record.SliceSetId));
            update.Set.Add("SliceInfo", new Constant(record.SliceInfo));
            update.Set.Add("SubPriority", new Constant(record.SubPriority));
            update.Set.Add("SortIndex", new Constant(record.SortIndex));
            // IssuedAt and IssuedTo are written on every update, whereas the insert leaves them
            // NULL.
            update.Set.Add("IssuedAt", new Constant(this.GetPersistentDate(record.IssuedAt)));
            update.Set.Add("IssuedTo", new Constant(record.IssuedTo));
            update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

            update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(record.PrimaryKey)));
            update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

            // A connection used here while no transaction is open is disposed after the update;
            // the transaction's connection is left open.
            if (TransactionOpen)
            {
                cn.ExecuteNonQuery(update, false);
            }
            else
            {
                using (cn)
                {
                    cn.ExecuteNonQuery(update, false);
                }
            }
        }

        /// <summary>
        /// Saves the entry's current counts into PreviousCallInfo and replaces them with the new
        /// numbers in one update, so RemovePreviousCallInfoInDaybatch can restore them. Example:
        /// counts 2, 5, 1 on the record and new values 3, 6, 1 give PreviousCallInfo "2;5;1" and
        /// stored counts 3, 6, 1.
        /// </summary>
        public void UpdateCallInfoInDaybatch(DaybatchFileEntry record, int callNumber, int dialNumber, int busyDials)
        {
            using (var cn = CreateConnection())
            {
                // The previous counts come from the in-memory record, not from the table, so the
                // record must hold the stored values.
                var previousCallInfo = string.Format("{0};{1};{2}", record.NrOfCalls, record.NrOfDials, record.NrOfBusyDials);
                var update = cn.CommandBuilder.CreateUpdate();

                update.TableName = "Daybatch";
                update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(record.PrimaryKey)));
                update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

                update.Set.Add("NrOfCalls", new Constant(callNumber));
                update.Set.Add("NrOfDials", new Constant(dialNumber));
                update.Set.Add("NrOfBusyDials", new Constant(busyDials));
                update.Set.Add("PreviousCallInfo", new Constant(previousCallInfo));
                update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

                // Zero affected rows means no entry with this key exists for the instrument, and
                // that is reported as an ArgumentException.
                if (cn.ExecuteNonQuery(update, false) == 0)
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Clears PreviousCallInfo and, when restoreValues is true, writes the saved counts back.
        /// Example: "2;5;1" restores 2 calls, 5 dials and 1 busy dial.
        /// </summary>
        public void RemovePreviousCallInfoInDaybatch(DaybatchFileEntry record, bool restoreValues = false)
        {
            using (var cn = CreateConnection())
            {
                var previousCallInfo = record.PreviousCallInfo;
                var numCalls = 0;
                var numDials = 0;
                var numBusyDials = 0;

                // The saved text comes from the record passed in; an empty value or one without
                // exactly three parts restores all counts as 0, and a non-numeric part throws a
                // FormatException.
                if (!string.IsNullOrEmpty(previousCallInfo) & restoreValues)
                {
                    var parts = previousCallInfo.Split(new char[] { ';' });
                    if (parts.Length == 3)
                    {
                        numCalls = Convert.ToInt32(parts[0]);
                        numDials = Convert.ToInt32(parts[1]);
                        numBusyDials = Convert.ToInt32(parts[2]);
                    }
                }

                var update = cn.CommandBuilder.CreateUpdate();

                update.TableName = "Daybatch";
                update.Where.And(new ConditionEqual(new Identifier("PrimaryKeyValue"), new Constant(record.PrimaryKey)));
                update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));

                // Without restoreValues the counts are left as they are and only the saved text is
                // removed.
                if (restoreValues)
                {
                    update.Set.Add("NrOfCalls", new Constant(numCalls));
                    update.Set.Add("NrOfDials", new Constant(numDials));
                    update.Set.Add("NrOfBusyDials", new Constant(numBusyDials));
                }

                update.Set.Add("PreviousCallInfo", new Constant(string.Empty));
                update.Set.Add("Modified", new Constant(this.GetPersistentDate(Clock.GetCurrent())));

                cn.ExecuteNonQuery(update, false);
            }
        }

        /// <summary>
        /// Required integer columns are converted directly and throw on NULL; optional columns are
        /// read only when not DBNull, and stored UTC times are turned back into CATI time through
        /// TimeZoneHelper.
        /// </summary>
        private DaybatchFileEntry MapReaderToObject(IDataReader reader)
        {
            var record = new DaybatchFileEntry
                             {
                                 InstrumentId = Guid.Parse(reader["InstrumentId"].ToString()),
                                 PrimaryKey = reader["PrimaryKeyValue"].ToString(),
                                 StatusCode = (EntryStatusCode)Convert.ToInt32(reader["StatusCode"]),
                                 FutureStatusCode = (EntryStatusCode)Convert.ToInt32(reader["FutureStatusCode"]),
                                 NrOfCalls = Convert.ToInt32(reader["NrOfCalls"]),
                                 NrOfDials = Convert.ToInt32(reader["NrOfDials"]),
                                 NrOfBusyDials = Convert.ToInt32(reader["NrOfBusyDials"]),
                                 GroupExpired = Convert.ToBoolean(Convert.ToInt32(reader["GroupExpired"])),
                                 InterviewerExpired = Convert.ToBoolean(Convert.ToInt32(reader["InterviewerExpired"])),
                                 QuotaIndex = Convert.ToInt32(reader["QuotaIndex"]),
                                 SliceSetId = Convert.ToInt32(reader["SliceSetId"]),
                                 SubPriority = Convert.ToInt32(reader["SubPriority"]),
                                 SortIndex = Convert.ToInt32(reader["SortIndex"])
                             };

            if (reader["StartTime"] != DBNull.Value)
            {
                // GetDateTime reads the stored UTC reading, and ConvertUtcToCatiTime reverses the
                // conversion GetPersistentDate applied on write.
                record.StartTime = this.TimeZoneHelper.ConvertUtcToCatiTime(reader.GetDateTime(reader.GetOrdinal("StartTime")));
            }

            if (reader["EndTime"] != DBNull.Value)
            {
                record.EndTime = this.TimeZoneHelper.ConvertUtcToCatiTime(reader.GetDateTime(reader.GetOrdinal("EndTime")));
            }

            if (reader["DialTime"] != DBNull.Value)
            {
                record.DialTime = this.TimeZoneHelper.ConvertUtcToCatiTime(reader.GetDateTime(reader.GetOrdinal("DialTime")));
            }

            if (reader["GroupName"] != DBNull.Value)
            {
                record.GroupName = reader["GroupName"].ToString();
            }

            if (reader["Interviewer"] != DBNull.Value)
            {
                record.InterviewerName = reader["Interviewer"].ToString();
            }

            if (reader["TimeZone"] != DBNull.Value)
            {
                record.TimeZoneCode = reader["TimeZone"].ToString();
            }

            if (reader["SliceInfo"] != DBNull.Value)
            {
                record.SliceInfo = reader.GetString(reader.GetOrdinal("SliceInfo"));
            }

            if (reader["IssuedAt"] != DBNull.Value)
            {
                record.IssuedAt = this.TimeZoneHelper.ConvertUtcToCatiTime(reader.GetDateTime(reader.GetOrdinal("IssuedAt")));
            }

            if (reader["Modified"] != DBNull.Value)
            {
                record.Modified = this.TimeZoneHelper.ConvertUtcToCatiTime(reader.GetDateTime(reader.GetOrdinal("Modified")));
            }

            if (reader["IssuedTo"] != DBNull.Value)
            {
                record.IssuedTo = reader.GetString(reader.GetOrdinal("IssuedTo"));
            }

            if (reader["PreviousCallInfo"] != DBNull.Value)
            {
                record.PreviousCallInfo = reader.GetString(reader.GetOrdinal("PreviousCallInfo"));
            }

            return record;
        }

        /// <summary>
        /// Returns the raw stored value for this instrument and key as the provider delivers it;
        /// callers convert it themselves.
        /// </summary>
        public object GetMetaValue(string metaKey)
        {
            object result = null;
            using (var cn = this.CreateConnection())
            {
                var select = cn.CommandBuilder.CreateSelect();
                select.Select.Add("MetaValue");
                select.From.Add("DaybatchMeta");
                select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                select.Where.And(new ConditionEqual(new Identifier("Key"), new Constant(metaKey)));
                result = cn.ExecuteScalar(select, false);
            }

            return result;
        }

        /// <summary>
        /// Updates the row when exactly one exists for this instrument and key, otherwise inserts
        /// one; the metadata primary key allows at most one such row.
        /// </summary>
        public void SetMetaValue(string metaKey, object metaValue)
        {
            using (var cn = this.CreateConnection())
            {
                // Check if the item exists - then do an update, otherwise do an insert.
                var select = cn.CommandBuilder.CreateSelect();
                select.From.Add("DaybatchMeta");
                select.Select.Add("MetaValue");
                select.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                select.Where.And(new ConditionEqual(new Identifier("Key"), new Constant(metaKey)));

                var dt = cn.ExecuteDataTable(select, false);

                if (dt.Rows.Count == 1)
                {
                    // Do an update
                    var update = cn.CommandBuilder.CreateUpdate();
                    update.Set.Add("MetaValue", new Constant(metaValue));
                    update.TableName = "DaybatchMeta";
                    update.Where.And(new ConditionEqual(new Identifier("InstrumentId"), new Constant(InstrumentId.ToString())));
                    update.Where.And(new ConditionEqual(new Identifier("Key"), new Constant(metaKey)));

                    cn.ExecuteNonQuery(update, false);
                }
                else
                {
                    // Do an insert
                    var insert = cn.CommandBuilder.CreateInsert();
                    insert.TableName = "DaybatchMeta";
                    insert.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
                    insert.Values.Add("Key", new Constant(metaKey));
                    insert.Values.Add("MetaValue", new Constant(metaValue));
                    cn.ExecuteNonQuery(insert, false);
                }
            }
        }

        /// <summary>
        /// Written as the UTC instant in round-trip "O" format; DateTime.TryParse reads the zone
        /// marker in that text and returns the instant converted to the machine's local time with
        /// Kind Local.
        /// </summary>
        public DateTime LastScheduleTime
        {
            get
            {
                var result = Cati.MinDbDate;

                DateTime.TryParse(this.GetMetaValue("LastScheduleTime").ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result);
                return result;
            }

            set
            {
                // The setter converts from CATI time to UTC before formatting, so callers pass
                // CATI local time.
                this.SetMetaValue("LastScheduleTime", this.TimeZoneHelper.ConvertCatiTimeToUtc(value).ToString("O", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stored as a persistent DateTime value rather than a string; the getter parses the
        /// value's text with AssumeUniversal, treating a zoneless reading as UTC and returning it
        /// in machine local time.
        /// </summary>
        public DateTime ValidFrom
        {
            get
            {
                var result = Cati.MinDbDate;

                DateTime.TryParse(this.GetMetaValue("ValidFrom").ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result);
                return result;
            }

            set
            {
                this.SetMetaValue("ValidFrom", this.GetPersistentDate(value));
            }
        }

        /// <summary>
        /// Stored and read exactly like ValidFrom, under its own key.
        /// </summary>
        public DateTime ValidUntil
        {
            get
            {
                var result = Cati.MinDbDate;

                DateTime.TryParse(this.GetMetaValue("ValidUntil").ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result);
                return result;
            }

            set
            {
                this.SetMetaValue("ValidUntil", this.GetPersistentDate(value));
            }
        }

        /// <summary>
        /// Day number the daybatch was made for, kept as text; the getter returns 0 when the text
        /// is not an integer.
        /// </summary>
        public int DayForDaybatch
        {
            get
            {
                var result = 0;
                int.TryParse(this.GetMetaValue("DayForDaybatch").ToString(), out result);
                return result;
            }

            set
            {
                this.SetMetaValue("DayForDaybatch", value.ToString());
            }
        }

        /// <summary>
        /// Stored as the fixed 19-character UTC string that DialHistory rows are keyed on; the
        /// getter returns Cati.MinDbDate whenever the value cannot be read or parsed.
        /// </summary>
        public DateTime DaybatchCreationTime
        {
            get
            {
                try
                {
                    return this.ConvertFixedStringToUtcTime(this.GetMetaValue("DaybatchCreationTime").ToString());
                }
                catch (Exception)
                {
                    return Cati.MinDbDate;
                }
            }

            set
            {
                // Non-UTC values go through ToUniversalTime, which treats Unspecified as machine
                // local time, not CATI time as GetPersistentDate does.
                if (value.Kind != DateTimeKind.Utc)
                {
                    value = value.ToUniversalTime();
                }

                this.SetMetaValue("DaybatchCreationTime", this.GetDateTimeAsFixedString(value));
            }
        }

        /// <summary>
        /// Checksum text for this instrument, seeded as an empty string when the tables are
        /// created.
        /// </summary>
        public string TimeSliceChecksum
        {
            get
            {
                return this.GetMetaValue("TimeSliceChecksum").ToString();
            }

            set
            {
                this.SetMetaValue("TimeSliceChecksum", value);
            }
        }

        public Version GetFileVersion()
        {
            var result = this.GetMetaValue("FileVersion");
            if (result != null)
            {
                return new Version(result.ToString());
            }

            return new Version(0, 0, 0, 0);
        }

        /// <summary>
        /// Version of the schema this code writes; CheckForFileUpdates upgrades files below it, and
        /// InsertMetaVersionNumber stamps it into new stores.
        /// </summary>
        public Version GetCodeVersion()
        {
            return new Version(1, 0, 0, 2);
        }

        /// <summary>
        /// A file without a version row for this instrument only gets the code version. Each later
        /// step runs when the file is at that step's version and the code is newer, so the steps
        /// follow one another in a single pass.
        /// </summary>
        private void CheckForFileUpdates()
        {
            // Later steps compare the file version as an exact string, so a stored version that
            // matches none of the step strings is left as it is.
            var fileVersion = this.GetFileVersion();
            var codeVersion = this.GetCodeVersion();

            // Update from v0.0.0.0 -> v1.0.0.0
            if (fileVersion < codeVersion && fileVersion.ToString() == "0.0.0.0" && codeVersion >= new Version(1, 0, 0, 0))
            {
                using (var cn = this.CreateConnection())
                {
                    this.InsertMetaVersionNumber(cn);
                }

                // The row gets the code version, as in a new file: in a shared file the tables of
                // another instrument are already current, so no schema step may follow.
                fileVersion = this.GetFileVersion();
            }

            // v1.0.0.0 -> v1.0.0.1
            if (fileVersion.ToString() == "1.0.0.0" && codeVersion >= new Version(1, 0, 0, 1))
            {
                using (var cn = this.CreateConnection())
                {
                    this.InsertMetaValidFrom(cn);
                    this.InsertMetaValidUntil(cn);
                }

                this.SetMetaValue("FileVersion", "1.0.0.1");
                fileVersion = new Version(1, 0, 0, 1);
            }

            // v1.0.0.1 -> v1.0.0.2
            if (fileVersion.ToString() == "1.0.0.1" && codeVersion >= new Version(1, 0, 0, 2))
            {
                // Dropping and recreating Daybatch discards all its rows, for every instrument in
                // the database; the DialHistory table is then created, along with its sequence for
                // sequence-based providers.
                using (var cn = this.CreateConnection())
                {
                    this.DropDaybatchTable(cn);
                    this.CreateDaybatchTable(cn);
                    this.CreateDialHistoryTable(cn);
                }

                this.SetMetaValue("FileVersion", "1.0.0.2");
            }
        }

        private void InsertMetaVersionNumber(ConnectionBase connection)
        {
            var insert = connection.CommandBuilder.CreateInsert();
            insert.TableName = "DaybatchMeta";
            insert.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insert.Values.Add("Key", new Constant("FileVersion"));
            insert.Values.Add("MetaValue", new Constant(GetCodeVersion().ToString()));
            connection.ExecuteNonQuery(insert, false);
        }

        /// <summary>
        /// Seeds a ValidFrom row with empty text for this instrument; ValidUntil below is seeded
        /// the same way.
        /// </summary>
        private void InsertMetaValidFrom(ConnectionBase connection)
        {
            var insert = connection.CommandBuilder.CreateInsert();
            insert.TableName = "DaybatchMeta";
            insert.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insert.Values.Add("Key", new Constant("ValidFrom"));
            insert.Values.Add("MetaValue", new Constant(""));
            connection.ExecuteNonQuery(insert, false);
        }

        private void InsertMetaValidUntil(ConnectionBase connection)
        {
            var insert = connection.CommandBuilder.CreateInsert();
            insert.TableName = "DaybatchMeta";
            insert.Values.Add("InstrumentId", new Constant(InstrumentId.ToString()));
            insert.Values.Add("Key", new Constant("ValidUntil"));
            insert.Values.Add("MetaValue", new Constant(""));
            connection.ExecuteNonQuery(insert, false);
        }

#region IDatabaseObjectCreator members
        /// <summary>
        /// Stored and returned as set; no other member reads it, and SupportsTableMappings below is
        /// fixed at false.
        /// </summary>
        public TableMappings TableMappings
        {
            get
            {
                return this._tableMappings;
            }

            set
            {
                this._tableMappings = value;
            }
        }

        public bool SupportsTableMappings
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the full schema on the given connection info, seeding metadata with this
        /// instance's instrument id and day choice; a null argument throws, and any other failure
        /// is traced and returns false.
        /// </summary>
        public bool CreateDatabaseObjects(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("ConnectionInfo has not been assigned.");
            }

            var success = true;
            try
            {
                using (var cn = DataInterfaceBase.CreateConnection(connectionInfo))
                {
                    this.CreateDaybatchTables(cn);
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Could not create CATI tables: " + exc.ToString());
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Drops the five tables in a fixed order; the first failure stops the sequence, is traced,
        /// and makes the result false, leaving the remaining tables in place. Sequences are not
        /// dropped here.
        /// </summary>
        public bool DropDatabaseObjects(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("ConnectionInfo has not been assigned.");
            }

            var success = true;
            try
            {
                using (var cn = DataInterfaceBase.CreateConnection(connectionInfo))
                {
                    this.DropTable(cn, "Daybatch");
                    this.DropTable(cn, "DaybatchCaseInfo");
                    this.DropTable(cn, "DaybatchMeta");
                    this.DropTable(cn, "Events");
                    this.DropTable(cn, "DialHistory");
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError("Could not drop CATI tables: " + exc.ToString());
                success = false;
            }

            return success;
        }

        private void DropTable(ConnectionBase connection, string tableName)
        {
            var dropDdl = connection.CommandBuilder.CreateDropTable();
            dropDdl.ObjectName = tableName;
            connection.ExecuteNonQuery(dropDdl, false);
        }

        /// <summary>
        /// Delegates to CheckDatabaseObjectsExist; the messages list is not filled.
        /// </summary>
        public bool Validate(ConnectionInfo connectionInfo, List<ValidationMessage> messages)
        {
            return CheckDatabaseObjectsExist(connectionInfo);
        }

        /// <summary>
        /// Reads the provider's column schema once and requires each of the five tables to appear
        /// in it, returning false at the first one missing.
        /// </summary>
        public bool CheckDatabaseObjectsExist(ConnectionInfo connectionInfo)
        {
            var validated = true;

            using (var cn = DataInterfaceBase.CreateConnection(connectionInfo))
            {
                var columnSchema = cn.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, null);

                if (!this.CheckTableExists("Daybatch", columnSchema))
                {
                    return false;
                }

                if (!this.CheckTableExists("DaybatchCaseInfo", columnSchema))
                {
                    return false;
                }

                if (!this.CheckTableExists("DaybatchMeta", columnSchema))
                {
                    return false;
                }

                if (!this.CheckTableExists("Events", columnSchema))
                {
                    return false;
                }

                if (!this.CheckTableExists("DialHistory", columnSchema))
                {
                    return false;
                }
            }

            return validated;
        }
        public TableMappings GetDefaultTableMappings()
        {
            return new TableMappings();
        }

        /// <summary>
        /// A table exists when at least one schema row names it in the Table column; the name is
        /// placed between single quotes in a DataTable filter expression.
        /// </summary>
        private bool CheckTableExists(string tableName, DataTable columnSchema)
        {
            var filterExpr = string.Format("Table = '{0}'", tableName);
            return columnSchema.Select(filterExpr).Length > 0;
        }

#endregion IDatabaseObjectCreator members

#region Daybatch Cache
        /// <summary>
        /// One cache per instrument id, shared by every instance in the process; entries are added
        /// in the constructor and never removed, and each dictionary access goes through
        /// _cacheLock.
        /// </summary>
        private static Dictionary<Guid, DaybatchTableCache> _daybatchCaches = new Dictionary<Guid, DaybatchTableCache>();
#endregion Daybatch Cache
    }
}
