/*
 * Stores server park definitions in a SQLite file: parks, the servers in each park, the role names
 * and logical roots those servers refer to, and key/value settings. The constructor either builds
 * every table and seeds the roles for a new file, or checks and upgrades an existing schema and
 * then its data version, once per file name per process. Public reads and writes open a
 * short-lived connection through CreateConnection, go through ServerManagerDatabase for rows, and
 * map rows to and from the definition contract types. Servers store their roles as comma-joined
 * Role ids, while the contract types carry role names. Inserting or updating a park can also
 * refresh the local machine's entry in InstrumentDeployPackageManager.RootFolder after commit.
 */
namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using PritaNor.Blaise.Administer.DataContract.Deploy;
    using PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects;
    using PritaNor.Blaise.Administer.Deploy.DataLayer.ORM;
    using PritaNor.Blaise.Administer.Deploy.Shared;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Data.DAL;
    using PritaNor.Blaise.Shared.Util;

    /// <summary>
    /// Manages the server park definitions database.
    /// </summary>
    public class ServerParkDefinitionManager : IServerParkDefinitionManager, IDisposable
    {
        /// <summary>
        /// Static, so every instance in the process shares it. It holds the file names whose schema
        /// has been checked and upgraded, and it is also the lock object for that check. This class
        /// never removes entries, so a name checked once is not checked again while the process
        /// lives, even if a later instance opens a different file under that same name.
        /// </summary>
        private static List<string> Initialized = new List<string>();

        /// <summary>
        /// Setting key for the server type name. SetServerType writes the enum name and
        /// GetServerType parses it back without regard to case.
        /// </summary>
        private const string ServerTypeKey = "ServerType";

        /// <summary>
        /// Setting key for the global master address. Besides GetMasterAddress and SetServerType,
        /// the Park upgrade reads it to supply the default for a newly added Masteraddress column.
        /// </summary>
        private const string MasterAddressKey = "MasterAddress";

        /// <summary>
        /// Setting key for the defined roles, stored as one comma-joined, upper-cased string by
        /// SetDefinedRoles.
        /// </summary>
        private const string DefinedRolesKey = "DefinedRoles";

        /// <summary>
        /// Setting key for the commercial web server value, which is stored and returned as a plain
        /// string with no parsing.
        /// </summary>
        private const string CommercialWebServerKey = "CommercialWebServer";

        /// <summary>
        /// Setting key for the data version, stored as a decimal string and compared against
        /// VERSION by GetVersion and SetVersion.
        /// </summary>
        private const string VersionKey = "Version";


        /// <summary>
        /// Target data version. UpdateDBToLatestVersion runs its upgrade step for anything below 1,
        /// and SetVersion writes this number only when the stored one is lower. Raising it with no
        /// matching step in UpdateDBToLatestVersion only stamps the new number on the file.
        /// </summary>
        internal int VERSION = 1;

        /// <summary>
        /// The connection string.
        /// </summary>
        private string connectionString = string.Empty;

        /// <summary>
        /// The file name.
        /// </summary>
        private string fileName = string.Empty;

        /// <summary>
        /// With isNew true, the file is opened and every table is created and seeded. With isNew
        /// false and connect true, the existing schema is checked and upgraded. With both false,
        /// nothing touches the file until a method is called.
        /// </summary>
        public ServerParkDefinitionManager(string filename, bool isNew, bool connect = true)
        {
            // The file name is used only to build the connection string below.
            fileName = filename;

            // The key is placed second by the format. For example, a filename of "parks.db" gives
            // "data source=parks.db".
            connectionString = string.Format("{1}={0}", fileName, "data source");

            // Non-bitwise | evaluates both operands. A new database is always opened, even with
            // connect false.
            if(connect | isNew)
            {
                // This connection serves table creation or the schema checks and is disposed at
                // the end of the block. UpdateDBToLatestVersion, called inside it, opens
                // connections of its own.
                using(var conn = CreateConnection())
                {
                    // The schema snapshot and the CREATE statements both need an open connection,
                    // so it is opened before either runs.
                    conn.OpenConnection();

                    if(isNew)
                    {
                        // A new file gets the current layout directly, so none of the upgrade
                        // checks or column additions are needed.
                        CreateAllTables(conn);
                        // Roles are seeded after CreateAllTables because FillRoles inserts into
                        // the Role table it has just made. FillRoles does not look for existing
                        // rows, so it runs only on this fresh-file path.
                        FillRoles(conn);
                    }
                    else
                    {
                        // Schema checks and upgrades run only once per file name for each process.
                        // The static list is checked a second time inside the lock so two threads
                        // that both missed the first check do not both upgrade.
                        if(!Initialized.Contains(filename))
                        {
                            lock(Initialized)
                            {
                                if (!Initialized.Contains(filename))
                                {
                                    // Runs on the constructor's connection, which stays open for
                                    // the whole check so that every table step sees the same open
                                    // database.
                                    CheckAndUpdateAllTables(conn);
                                    // This runs after the table checks because it reads and writes
                                    // the Setting and Role tables, which CheckAndUpdateAllTables
                                    // may have just created.
                                    UpdateDBToLatestVersion();
                                    // The name is recorded only after both steps return. If either
                                    // one throws, nothing is recorded and the next instance for
                                    // this file tries the whole check again.
                                    Initialized.Add(filename);
                                }
                            }
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// Moves the stored data forward to VERSION. Below version 1, missing roles are added and
        /// "CATI" is appended to the defined roles. It is only appended when some roles are already
        /// defined, so an empty list stays empty.
        /// </summary>
        private void UpdateDBToLatestVersion()
        {
            // GetVersion goes through GetSetting, which opens its own connection. A file with no
            // Version row reads as 0, so a database from before versioning runs the version 1
            // step.
            var version = GetVersion();

            // CheckAndInsertRoles uses this connection. GetDefinedRoles and SetDefinedRoles each
            // open their own.
            using(var conn = CreateConnection())
            {
                if (version < 1)
                {
                    // For an existing Role table, CheckAndUpdateRoleTable has already done this
                    // during the schema check. A second pass finds nothing missing and inserts
                    // nothing.
                    CheckAndInsertRoles(conn);

                    // The stored roles are copied into a list so "CATI" can be appended. For
                    // example, a stored value "A,B" becomes A, B, CATI and is saved back as
                    // "A,B,CATI".
                    var roles = new List<string>(GetDefinedRoles());
                    // always add CATI
                    if(roles.Count() > 0 && !roles.Contains("CATI"))
                    {
                        roles.Add("CATI");
                        // SetDefinedRoles upper-cases the joined string before saving it, so roles
                        // that were stored in lower case come back upper-cased as well.
                        SetDefinedRoles(roles.ToArray());
                    }

                    version = 1;
                }

                // SetVersion only writes when the stored version is lower, so a database already
                // at a higher version is never lowered.
                SetVersion();
            }
        }

        /// <summary>
        /// Creates a connection to the sqlite database
        /// </summary>
        /// <returns></returns>
        protected virtual ConnectionBase CreateConnection()
        {
            // Every call returns a new connection object that the caller owns. Every caller in
            // this class disposes it with a using block.
            var result = new SQLiteConnection(connectionString, true);
            // Pooling is off, so each using block opens and closes its own connection to the file.
            result.ConnectionPoolingEnabled = false;
            return result;
        }

        /// <summary>
        /// Does no database work and leaves the connection string and file name at their empty
        /// initial values. Database access from an instance made this way depends on what
        /// CreateConnection returns in a subclass.
        /// </summary>
        protected ServerParkDefinitionManager()
        {

        }

        /// <summary>
        /// Check the database. Add non-existing columns and indexes.
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateAllTables(ConnectionBase connection)
        {
            // Runs only when the connection is the SQLite type, and before the column snapshot
            // below is read, so the snapshot reflects whatever this repair changes.
            if(connection is SQLiteConnection)
            {
                (connection as SQLiteConnection).RepairNVarchar2Columns();
            }

            // The snapshot is read once and passed to every check. Tables and columns added by
            // earlier checks are not in it. Only CheckAndUpdateParkTable reloads a copy, after it
            // rebuilds Park, and that copy is local to it. CheckAndUpdateServerTable therefore
            // sees Machine and Definition as they were before any step ran.
            var schema = connection.GetSchema(PritaNor.Blaise.Data.DAL.ConnectionBase.SchemaTypeEnum.Columns, null);

            // LogicalRoot is handled before Park because converting Park can insert a "default"
            // root into LogicalRoot.
            CheckAndUpdateLogicalRootTable(connection, schema);
            // Park may be renamed, rebuilt and copied here, and a "default" logical root may be
            // inserted.
            CheckAndUpdateParkTable(connection, schema);
            // Besides the column checks, an existing Role table is topped up with any role names
            // it lacks.
            CheckAndUpdateRoleTable(connection, schema);
            // A missing Setting table is created here. For an existing one, nothing is changed.
            CheckAndUpdateSettingTable(connection, schema);
            // Server comes last. With no Server table, it is built from the legacy Machine and
            // Definition tables if they are present.
            CheckAndUpdateServerTable(connection, schema);
        }

        /// <summary>
        /// Check the Setting table
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schema"></param>
        protected virtual void CheckAndUpdateSettingTable(ConnectionBase connection, DataTable schema)
        {
            // Setting holds one Value per Key. Every setting accessor in this class reads and
            // writes rows of this table.
            var tableName = "Setting";
            if (CheckTableExists(tableName, schema))
            {
                // For an existing table these checks only query the snapshot and return a result.
                // Nothing is altered when a column is absent.
                CheckColumnInTable(tableName, "Key", schema);
                CheckColumnInTable(tableName, "Value", schema);
            }
            else
            {
                // The new table has Key as its primary key, so it allows one row per key, which is
                // what the get-then-update-or-insert accessors rely on.
                CreateSettingTable(connection);
            }
        }

        /// <summary>
        /// Check the LogicalRoot table
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateLogicalRootTable(ConnectionBase connection, DataTable schema)
        {
            // LogicalRoot maps a root name to a location and a website id. Servers refer to a root
            // by name through their RootName column.
            var tableName = "LogicalRoot";

            if (CheckTableExists(tableName, schema))
            {
                // As with Setting, these checks on an existing table read the snapshot and change
                // nothing.
                CheckColumnInTable(tableName, "Id", schema);
                CheckColumnInTable(tableName, "Name", schema);
                CheckColumnInTable(tableName, "WebsiteId", schema);
                CheckColumnInTable(tableName, "Location", schema);
            }
            else
            {
                // A new LogicalRoot table starts empty. The Park conversion that runs next may add
                // a "default" row to it.
                CreateLogicalRootTable(connection);
            }
        }

        /// <summary>
        /// Check the Definition table
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndsaveefinitionTable(ConnectionBase connection, DataTable schema)
        {
            // Definition belongs to the older Machine and Definition layout. Each row links one
            // machine to one park with one role, so a machine with three roles in a park has three
            // rows.
            var tableName = "Definition";

            if (CheckTableExists(tableName, schema))
            {
                CheckColumnInTable(tableName, "Id", schema);
                CheckColumnInTable(tableName, "ParkId", schema);
                CheckColumnInTable(tableName, "MachineId", schema);
                CheckColumnInTable(tableName, "RoleId", schema);
            }
            else
            {
                // Creates Definition with the same four integer columns that the existing-table
                // branch looks for.
                CreateDefinitionTable(connection);
            }
        }

        /// <summary>
        /// Check the Role table
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateRoleTable(ConnectionBase connection, DataTable schema)
        {
            // Role ids, not names, are what Server.Roles stores, so these ids must stay stable
            // once servers refer to them.
            var tableName = "Role";
            if (CheckTableExists(tableName, schema))
            {
                CheckColumnInTable(tableName, "Id", schema);
                CheckColumnInTable(tableName, "Name", schema);

                // Existing tables are topped up on every schema check, so a name added to
                // ServerParkRoles.AllRoles appears in the database on the next process that opens
                // the file.
                CheckAndInsertRoles(connection);
            }
            else
            {
                // A missing table is created and then filled in full. FillRoles can skip the
                // existence check here because the table has just been made.
                CreateRoleTable(connection);
                FillRoles(connection);
            }
        }

        /// <summary>
        /// Inserts every name in ServerParkRoles.AllRoles that has no exactly matching Role.Name,
        /// all in one transaction. Names already present are left alone, so running it again adds
        /// nothing.
        /// </summary>
        private void CheckAndInsertRoles(ConnectionBase connection)
        {
            // Reads the roles on the connection that the caller passes in.
            var currentRoles = connection.ServerManagerDatabase().GetRoles();

            // The match uses string.Equals, which is ordinal and case-sensitive, even though the
            // Name column is case-insensitive. For example, a stored "web" does not match an
            // AllRoles entry "WEB", so "WEB" would be inserted as a second row.
            var missingRoles = ServerParkRoles.AllRoles.Where(x => !currentRoles.Any(y => y.Name.Equals(x))).ToList();
            
            if (missingRoles.Count > 0)
            {
                // All missing roles are inserted in one transaction, and only when at least one is
                // missing, so a complete table causes no write at all.
                connection.BeginTransaction();
                missingRoles.ForEach(x => connection.ServerManagerDatabase().InsertRole(new Role { Name = x }));
                connection.CommitTransaction();
            }
        }

        /// <summary>
        /// Brings an existing Machine table up to the columns of the older layout and rebuilds its
        /// unique index whenever it adds a column. A missing table is created whole.
        /// </summary>
        protected virtual void CheckAndUpdateMachineTable(ConnectionBase connection, DataTable schema)
        {
            var tableName = "Machine";
            // Set when any column is added, because ixu_machine spans ExternalName, IPaddressv6
            // and RootName and must be rebuilt to include a newly added one.
            var needIndex = false;
            if (CheckTableExists(tableName, schema))
            {
                CheckColumnInTable(tableName, "Id", schema);
                CheckColumnInTable(tableName, "Name", schema);

                #region Column ExternalName

                // Id and Name above are only looked up. The three columns handled in their own
                // regions here are the ones that get added when missing.
                if (!CheckColumnInTable(tableName, "ExternalName", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        // ALTER TABLE can only add a nullable column or one with a default, so
                        // ExternalName is added as null.
                        cmd.CommandText = string.Format("ALTER TABLE [{0}] ADD COLUMN ExternalName nvarchar2(256) null COLLATE nocase", tableName);
                        connection.ExecuteNonQuery(cmd, false);
                    }
                    needIndex = true;
                }

                #endregion Column ExternalName

                CheckColumnInTable(tableName, "IPaddressv4", schema);
                #region Column IPaddressv6

                // The IPv6 column is added as not null with an empty default, so existing rows end
                // up with an empty address rather than null.
                if (!CheckColumnInTable(tableName, "IPaddressv6", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        // This column is not null, so existing rows need DEFAULT('') to be
                        // accepted.
                        cmd.CommandText = string.Format("ALTER TABLE [{0}] ADD COLUMN IPaddressv6 nvarchar2(30) not null COLLATE nocase DEFAULT('')", tableName);
                        connection.ExecuteNonQuery(cmd, false);
                    }
                    needIndex = true;
                }

                #endregion Column IPaddressv6

                CheckColumnInTable(tableName, "Portnumber", schema);

                #region Column RootName

                // RootName is added as nullable, and a server with no root name is later resolved
                // to the root called "default".
                if (!CheckColumnInTable(tableName, "RootName", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = string.Format("ALTER TABLE [{0}] ADD COLUMN RootName varchar2(256) null COLLATE nocase", tableName);
                        connection.ExecuteNonQuery(cmd, false);
                    }
                    needIndex = true;
                }

                #endregion Column RootName

                if (needIndex)
                {
                    // The index is rebuilt over six columns, so two machines may share a name when
                    // their addresses, port, root or external name differ. SQLite treats nulls as
                    // distinct in a unique index, so rows whose RootName or ExternalName is null
                    // never collide on it.
                    CreateMachineIndex(connection, tableName);
                }
            }
            else
            {
                // A new Machine table already has every column and gets its index from
                // CreateMachineTable, so needIndex is not used on this branch.
                CreateMachineTable(connection);
            }
        }

        /// <summary>
        /// Check the Server table
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateServerTable(ConnectionBase connection, DataTable schema)
        {
            // Server is the current home of park membership. Each row is one machine in one park,
            // with its roles held as comma-joined ids.
            var tableName = "Server";
            if (CheckTableExists(tableName, schema))
            {
                // These lookups only read the snapshot. Binding, checked below, is the only column
                // this method adds to an existing Server table.
                CheckColumnInTable(tableName, "Id", schema);
                CheckColumnInTable(tableName, "ParkId", schema);
                CheckColumnInTable(tableName, "Name", schema);
                CheckColumnInTable(tableName, "ExternalName", schema);
                CheckColumnInTable(tableName, "IPaddressv4", schema);
                CheckColumnInTable(tableName, "IPaddressv6", schema);
                CheckColumnInTable(tableName, "Portnumber", schema);
                CheckColumnInTable(tableName, "RootName", schema);
                CheckColumnInTable(tableName, "Roles", schema);

                // Rows that existed before Binding was added keep a null Binding.
                if(!CheckColumnInTable(tableName, "Binding", schema))
                {
                    using(var cmd = connection.CreateCommand() )
                    {
                        // Added without a default or NOT NULL, so rows from before this column get
                        // a null Binding, while migrated and newly inserted rows carry a value.
                        cmd.CommandText = "ALTER TABLE [Server] ADD COLUMN Binding varchar2(256)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
            }
            else
            {
                // The new table is created first so that the migration below has somewhere to
                // insert.
                CreateServerTable(connection);
                // The Server table replaces the older Machine and Definition pair. If both old
                // tables exist, every (MachineId, ParkId) pair collapses into one Server row whose
                // Roles column holds the role ids joined by commas, e.g. roles 2 and 5 become
                // "2,5". Binding is set to 'http' for these rows.
                if (CheckTableExists("Machine", schema) && CheckTableExists("Definition", schema))
                {
                    // Both old tables must be in the original snapshot. A file that has only one
                    // of them gets an empty Server table.
                    using (var cmd = connection.CreateCommand())
                    {
                        // An inner join is used, so Definition rows whose MachineId has no Machine
                        // row are dropped, and so are machines with no Definition rows. Server ids
                        // are newly assigned rather than copied from Machine.Id. SQLite does not
                        // define the order of values within group_concat, so the id order inside
                        // Roles may vary.
                        cmd.CommandText = "INSERT INTO Server (ParkId, Name, Portnumber, IPaddressV4, IPaddressV6, Roles, RootName, ExternalName, Binding) " +
                            "SELECT D.[ParkId], M.[Name], M.[Portnumber], M.[IPaddressv4], M.[IPaddressv6], " +
                                   "       group_concat(D.[RoleId]), M.[RootName], M.[ExternalName], 'http' " +
                                   "FROM   Definition D " + 
                                   "JOIN   Machine    M " +
                                   "  ON   D.MachineId = M.Id " +
                                   "GROUP BY D.MachineId, D.ParkId;";
                        // The migrated rows keep each machine's name, addresses, port, root and
                        // external name, and the old tables are left in place.
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
            }
        }

        /// <summary>
        /// Check the Park table
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateParkTable(ConnectionBase connection, DataTable schema)
        {
            // Park holds one row per server park, keyed by Id and with a unique Name, along with
            // its master address, load balancer and per-park flags.
            var tableName = "Park";
            if (CheckTableExists(tableName, schema))
            {
                CheckColumnInTable(tableName, "Id", schema);
                CheckColumnInTable(tableName, "Name", schema);

                #region Column Loadbalancer

                // The Loadbalancer column is added as nullable, so existing parks get null rather
                // than an empty string.
                if (!CheckColumnInTable(tableName, "Loadbalancer", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = string.Format("ALTER TABLE [{0}] ADD COLUMN Loadbalancer varchar2(256) null", tableName);
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }

                #endregion Column Loadbalancer

                #region Column Masteraddress

                // Masteraddress is added as not null, so a default is needed for existing rows.
                // That default is the MasterAddress setting, with single quotes doubled so the
                // value stays a valid SQL literal. If the setting is missing, the default is
                // empty.
                if (!CheckColumnInTable(tableName, "Masteraddress", schema))
                {
                    // The setting is read on the same connection that performs the upgrade.
                    var master = connection.ServerManagerDatabase().GetSetting(MasterAddressKey);
                    if (master == null) master = new Setting { Key = MasterAddressKey, Value = string.Empty };
                    if (master != null)
                    {
                        using (var cmd = connection.CreateCommand())
                        {
                            // For example, a setting value of it's becomes DEFAULT('it''s'), and
                            // every existing park gets that address.
                            cmd.CommandText = string.Format("ALTER TABLE [{0}] ADD COLUMN Masteraddress varchar2(256) not null DEFAULT('{1}')", tableName, (master.Value ?? string.Empty).Replace("'", "''"));
                            connection.ExecuteNonQuery(cmd, false);
                        }
                    }
                }

                #endregion Column Masteraddress

                // Convert Park.Location + park.WebsiteName to LogicalRoot.Location + LogicalRoot.WebsiteId
                if (CheckColumnInTable(tableName, "Location", schema, logIfMissing: false) || CheckColumnInTable(tableName, "WebsiteName", schema, logIfMissing: false))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        // Rebuilding the table is how Location and WebsiteName are removed: Park
                        // is renamed, a fresh Park with the current columns is created, and the
                        // rows are copied across.
                        cmd.CommandText = "ALTER TABLE [Park] RENAME TO [Park_old]";

                        connection.ExecuteNonQuery(cmd, false);
                    }
                    // CreateParkTable drops any index named ixu_park before creating it. In
                    // SQLite, index names are shared across the whole schema and an index follows
                    // its table through a rename, so without that drop the new index would clash
                    // with the one now on Park_old.
                    CreateParkTable(connection);

                    using (var cmd = connection.CreateCommand())
                    {
                        // Ids are copied unchanged, so Server.ParkId values still point to the
                        // same parks. The seven new flag columns get fixed values. Masteraddress
                        // and Loadbalancer can be selected because the earlier steps of this
                        // method added them if they were absent.
                        cmd.CommandText = "INSERT INTO [Park] (Id, Name, Masteraddress, Loadbalancer, RunMode, IsPublic, SessionMode, AuditTrailMode, DeleteDataAfterUpload, SyncDataWhenConnected, SyncSurveysWhenConnected) " +
                            "SELECT Id, Name, Masteraddress, Loadbalancer, 0, 1, 1, 1, 0, 0, 0 FROM [Park_old]";
                        connection.ExecuteNonQuery(cmd, false);
                    }

                    // Only one Location value is read, as a scalar from Park_old, so when there
                    // are several parks a single location becomes the default root.
                    var selectLocation = connection.CommandBuilder.CreateSelect();
                    selectLocation.From.Add("Park_old");
                    selectLocation.Select.Add("Location");

                    var location = (string)connection.ExecuteScalar(selectLocation, false);
                    // The old per-park website name is not carried over, because the new root
                    // always gets website id 1 and the name "default".
                    var insertRoot = connection.CommandBuilder.CreateInsert();
                    insertRoot.TableName = "LogicalRoot";
                    insertRoot.Values.
                        Add("Location", new Constant(location)).
                        Add("Name", new Constant("default")).
                        Add("websiteid", new Constant(1));
                    // LogicalRoot was checked or created before Park in CheckAndUpdateAllTables,
                    // so this insert has a table to go into.
                    connection.ExecuteNonQuery(insertRoot, false);

                    // Park_old is dropped only after its rows and location have been copied out.
                    var drop = connection.CommandBuilder.CreateDropTable();
                    drop.ObjectName = "Park_old";

                    connection.ExecuteNonQuery(drop, false);

                    // The snapshot is read again so the checks below see the rebuilt Park, which
                    // already has every flag column, and do not try to add them a second time.
                    // Lookups go through DataTable.Select, which by default compares strings
                    // without regard to case, so "Runmode" below finds a column named RunMode.
                    schema = connection.GetSchema(PritaNor.Blaise.Data.DAL.ConnectionBase.SchemaTypeEnum.Columns, null);
                }
                // Each added flag column has a not-null default, so parks that already exist get
                // the same values the Map fallbacks use: RunMode 0, IsPublic 1, SessionMode 1,
                // AuditTrailMode 1, and the sync and delete flags 0.
                if (!CheckColumnInTable(tableName, "Runmode", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN RunMode integer not null DEFAULT(0)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
                if (!CheckColumnInTable(tableName, "IsPublic", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN IsPublic BOOLEAN not null DEFAULT(1)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
                if (!CheckColumnInTable(tableName, "SessionMode", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN SessionMode integer not null DEFAULT(1)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
                if (!CheckColumnInTable(tableName, "AuditTrailMode", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN AuditTrailMode integer not null DEFAULT(1)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
                if (!CheckColumnInTable(tableName, "DeleteDataAfterUpload", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN DeleteDataAfterUpload BOOLEAN not null DEFAULT(0)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
                if (!CheckColumnInTable(tableName, "SyncDataWhenConnected", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN SyncDataWhenConnected BOOLEAN not null DEFAULT(0)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }

                if (!CheckColumnInTable(tableName, "SyncSurveysWhenConnected", schema))
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "ALTER TABLE [Park] ADD COLUMN SyncSurveysWhenConnected BOOLEAN not null DEFAULT(0)";
                        connection.ExecuteNonQuery(cmd, false);
                    }
                }
            }
            else
            {
                // A new Park table already has every flag column and the ixu_park index, so none
                // of the additions above apply.
                CreateParkTable(connection);
            }
        }

        /// <summary>
        /// Returns true when the schema snapshot holds a row for this table and column.
        /// logIfMissing has no effect on the result.
        /// </summary>
        private bool CheckColumnInTable(string table, string column, DataTable schema, bool logIfMissing = true)
        {
            // tableFound is true when at least one snapshot row matches both the table and the
            // column.
            var tableFound = false;
            // Table and column names are put straight into the DataTable filter, so they must not
            // contain a single quote.
            var filter = string.Format("Table = '{0}' AND Column = '{1}'", table, column);
            // The snapshot rows have Table and Column fields. For example, ("Park", "Name") builds
            // the filter Table = 'Park' AND Column = 'Name', which matches one row when Park has a
            // Name column.
            var rows = schema.Select(filter);
            if (rows.Length > 0)
            {
                tableFound = true;
            }

            return tableFound;
        }

        /// <summary>
        /// A table is detected only through its rows in the column snapshot, so any table that has
        /// at least one column counts as present.
        /// </summary>
        private bool CheckTableExists(string table, DataTable schema)
        {
            var tableFound = false;
            // As with the column filter, the table name is placed inside quotes in a DataTable
            // filter.
            var filter = string.Format("Table = '{0}'", table);
            var rows = schema.Select(filter);
            if (rows.Length > 0)
            {
                tableFound = true;
            }

            return tableFound;
        }

        /// <summary>
        /// Fresh-database layout. Definition and Machine are not created, because Server takes
        /// their place.
        /// </summary>
        protected virtual void CreateAllTables(ConnectionBase connection)
        {
            // Park is the only table here whose creation also builds an index besides LogicalRoot.
            // Server, Role and Setting get only their primary keys.
            CreateParkTable(connection);
            CreateServerTable(connection);
            CreateRoleTable(connection);
            CreateSettingTable(connection);
            // The unique index on LogicalRoot.Name is created along with the table.
            CreateLogicalRootTable(connection);
        }

        #region Table creation

        protected virtual void CreateSettingTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();
            // The final flag is true only for columns that the ALTER TABLE upgrades in this class
            // add as nullable, such as Loadbalancer, ExternalName, RootName and Binding, and false
            // for every other column.
            createTable.Columns.Add("Key", new ColumnDefinition(DataTypeEnum.VarChar, 50) { NoCase = true }, false);
            createTable.Columns.Add("Value", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.PrimaryKeyColumns.Add("Key");
            createTable.ObjectName = "Setting";

            connection.ExecuteNonQuery(createTable, false);
        }

        protected virtual void CreateDefinitionTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();
            // Id is an auto-increment key, so ParkId, MachineId and RoleId refer to ids that the
            // database assigns.
            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            createTable.Columns.Add("ParkId", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("MachineId", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("RoleId", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.PrimaryKeyColumns.Add("Id");
            createTable.ObjectName = "Definition";

            connection.ExecuteNonQuery(createTable, false);
        }

        protected virtual void CreateRoleTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();
            // Role ids are assigned here on insert, and those ids are what Server.Roles later
            // holds.
            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            createTable.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.PrimaryKeyColumns.Add("Id");
            createTable.ObjectName = "Role";

            connection.ExecuteNonQuery(createTable, false);
        }

        protected virtual void CreateParkTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();

            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            // Park names are matched by GetPark and kept distinct by the ixu_park index created
            // after the table.
            createTable.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.Columns.Add("Masteraddress", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.Columns.Add("Loadbalancer", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, true);
            createTable.Columns.Add("RunMode", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("IsPublic", new ColumnDefinition(DataTypeEnum.Boolean), false);
            createTable.Columns.Add("SessionMode", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("AuditTrailMode", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("DeleteDataAfterUpload", new ColumnDefinition(DataTypeEnum.Boolean), false);
            createTable.Columns.Add("SyncDataWhenConnected", new ColumnDefinition(DataTypeEnum.Boolean), false);
            createTable.Columns.Add("SyncSurveysWhenConnected", new ColumnDefinition(DataTypeEnum.Boolean), false);

            // The flag columns above mirror the ones the upgrade adds, so a fresh table and an
            // upgraded one end up with the same set of columns.
            createTable.PrimaryKeyColumns.Add("Id");
            createTable.ObjectName = "Park";

            connection.ExecuteNonQuery(createTable, false);

            // The index is built only after the table exists, because it refers to the table by
            // name.
            CreateParkIndex(connection, createTable.ObjectName);
        }

        /// <summary>
        /// The unique index on Name keeps park names distinct. The old index is dropped first so
        /// the create works both on a new table and when the index is rebuilt.
        /// </summary>
        protected virtual void CreateParkIndex(ConnectionBase connection, string tableName)
        {
            // Only Name is indexed, so inserting a second park with the same name fails at the
            // database even if the earlier existence check did not catch it.
            var createIndex = connection.CommandBuilder.CreateCreateUniqueIndex();
            createIndex.Columns.Add("Name");
            createIndex.IndexName = "ixu_park";
            createIndex.ObjectName = tableName;

            using (var cmd = connection.CreateCommand())
            {
                // DROP INDEX IF EXISTS succeeds whether or not the index is present, so this
                // method can run on a new table, during a rebuild, or again later.
                cmd.CommandText = string.Format("DROP INDEX IF EXISTS [{0}]", createIndex.IndexName);
                connection.ExecuteNonQuery(cmd, false);
            }
            connection.ExecuteNonQuery(createIndex, false);
        }

        protected virtual void CreateMachineTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();

            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            createTable.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.Columns.Add("IPaddressv4", new ColumnDefinition(DataTypeEnum.VarChar, 20) { NoCase = true }, false);
            createTable.Columns.Add("IPaddressv6", new ColumnDefinition(DataTypeEnum.VarChar, 30) { NoCase = true }, false);
            createTable.Columns.Add("Portnumber", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("ExternalName", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, true);
            createTable.Columns.Add("RootName", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, true);
            createTable.PrimaryKeyColumns.Add("Id");
            createTable.ObjectName = "Machine";

            connection.ExecuteNonQuery(createTable, false);

            CreateMachineIndex(connection, createTable.ObjectName);
        }

        protected virtual void CreateMachineIndex(ConnectionBase connection, string tableName)
        {
            // The six columns together form the uniqueness key for Machine rows, so a row
            // conflicts only when all six match.
            var createIndex = connection.CommandBuilder.CreateCreateUniqueIndex();
            createIndex.Columns.Add("Name");
            createIndex.Columns.Add("IPaddressv4");
            createIndex.Columns.Add("IPaddressv6");
            createIndex.Columns.Add("Portnumber");
            createIndex.Columns.Add("RootName");
            createIndex.Columns.Add("ExternalName");
            createIndex.IndexName = "ixu_machine";
            createIndex.ObjectName = tableName;

            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = string.Format("DROP INDEX IF EXISTS [{0}]", createIndex.IndexName);
                connection.ExecuteNonQuery(cmd, false);
            }
            connection.ExecuteNonQuery(createIndex, false);
        }

        /// <summary>
        /// LogicalRoot rows are looked up by name from Map and from the insert and update paths.
        /// </summary>
        protected virtual void CreateLogicalRootTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();

            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            // Name is unique through ixu_logicalroot. Map also compares it without regard to case.
            createTable.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.Columns.Add("WebsiteId", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("Location", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.PrimaryKeyColumns.Add("Id");
            createTable.ObjectName = "LogicalRoot";

            connection.ExecuteNonQuery(createTable, false);

            // As with Park, the index is created right after the table.
            CreateLogicalRootIndex(connection, createTable.ObjectName);
        }

        protected virtual void CreateLogicalRootIndex(ConnectionBase connection, string tableName)
        {
            var createIndex = connection.CommandBuilder.CreateCreateUniqueIndex();
            createIndex.Columns.Add("Name");
            createIndex.IndexName = "ixu_logicalroot";
            createIndex.ObjectName = tableName;

            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = string.Format("DROP INDEX IF EXISTS [{0}]", createIndex.IndexName);
                connection.ExecuteNonQuery(cmd, false);
            }

            connection.ExecuteNonQuery(createIndex, false);
        }

        /// <summary>
        /// Server has no unique index, so the same machine name can appear in several parks, and
        /// even twice in one park.
        /// </summary>
        protected virtual void CreateServerTable(ConnectionBase connection)
        {
            var createTable = connection.CommandBuilder.CreateCreateTable();

            createTable.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            createTable.Columns.Add("ParkId", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            // Spelled PortNumber here and Portnumber in the migration insert. SQLite column names
            // are not case-sensitive, so both refer to the same column.
            createTable.Columns.Add("PortNumber", new ColumnDefinition(DataTypeEnum.Integer), false);
            createTable.Columns.Add("IPaddressV4", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            createTable.Columns.Add("IPaddressV6", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            // Roles holds Role ids joined by commas, not role names.
            createTable.Columns.Add("Roles", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, false);
            // RootName, ExternalName and Binding are nullable. Every other column must be supplied
            // on insert.
            createTable.Columns.Add("RootName", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, true);
            createTable.Columns.Add("ExternalName", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, true);
            createTable.Columns.Add("Binding", new ColumnDefinition(DataTypeEnum.VarChar, 256) { NoCase = true }, true);
            createTable.PrimaryKeyColumns.Add("Id");
            createTable.ObjectName = "Server";

            connection.ExecuteNonQuery(createTable, false);
        }

        #endregion

        /// <summary>
        /// Inserts every role in AllRoles without checking what is already there. It is meant only
        /// for a table that has just been created.
        /// </summary>
        protected virtual void FillRoles(ConnectionBase connection)
        {
            // All roles go in within one transaction, so either the whole list is committed or no
            // commit happens.
            connection.BeginTransaction();

            // Ids are assigned in AllRoles order on a fresh table. The ids that servers store
            // depend on that order.
            ServerParkRoles.AllRoles.ToList().ForEach(x => connection.ServerManagerDatabase().InsertRole(new Role()
                                                                                                              {
                                                                                                                  Name = x
                                                                                                              }));

            // The transaction is committed before the Role table is read anywhere else.
            connection.CommitTransaction();
        }

        /// <summary>
        /// Copies one definition into another. Optional interface properties fall back to defaults
        /// when the source lacks them: Multiuser, public, Keep, Enabled, and false for the sync and
        /// delete flags.
        /// </summary>
        protected virtual void Map(IServerParkDefinition source, IServerParkDefinition destination)
        {
            // Location, Name and WebsiteName are copied as they are, with no fallback.
            destination.Location = source.Location;
            destination.Name = source.Name;
            destination.WebsiteName = source.WebsiteName;
            // The optional properties below are assigned only when the destination implements the
            // interface. When the source lacks it, the listed default is used instead.
            destination.SetServers(source.GetServers());
            (destination as IHasLoadBalancer).IfThenDo(nav => nav.LoadBalancer = (source as IHasLoadBalancer).IfThenTrue(x => x.LoadBalancer, string.Empty));
            (destination as IHasMasterAddress).IfThenDo(nav => nav.MasterAddress = (source as IHasMasterAddress).IfThenTrue(x => x.MasterAddress, string.Empty));
            (destination as IHasRunMode).IfThenDo(nav => nav.RunMode = (source as IHasRunMode).IfThenTrue(x => x.RunMode, RunMode.ThinClient));
            (destination as IHasIsPublic).IfThenDo(nav => nav.IsPublic = (source as IHasIsPublic).IfThenTrue(x => x.IsPublic, true));
            (destination as IHasSessionMode).IfThenDo(nav => nav.SessionMode = (source as IHasSessionMode).IfThenTrue(x => x.SessionMode, SessionMode.Server));
            (destination as IHasAuditTrailMode).IfThenDo(nav => nav.AuditTrailMode = (source as IHasAuditTrailMode).IfThenTrue(x => x.AuditTrailMode, AuditTrailMode.Server));
            (destination as IHasDeleteDataAfterUpload).IfThenDo(nav => nav.DeleteDataAfterUpload = (source as IHasDeleteDataAfterUpload).IfThenTrue(x => x.DeleteDataAfterUpload, false));
            (destination as IHasSyncDataWhenConnected).IfThenDo(nav => nav.SyncDataWhenConnected = (source as IHasSyncDataWhenConnected).IfThenTrue(x => x.SyncDataWhenConnected, false));
            (destination as IHasSyncSurveysWhenConnected).IfThenDo(nav => nav.SyncSurveysWhenConnected = (source as IHasSyncSurveysWhenConnected).IfThenTrue(x => x.SyncSurveysWhenConnected, false));
        }

        /// <summary>
        /// Opens its own connection and loads every server, role and logical root to map a single
        /// park.
        /// </summary>
        protected virtual void Map(Park park, IServerParkDefinition serverparkReturn)
        {
            // Used by the single-park lookup. All servers, roles and logical roots are loaded, and
            // the list-based overload then keeps only this park's servers.
            using(var conn = CreateConnection())
            {
                conn.OpenConnection();

                // Select all rows in table Park
                var parks = conn.ServerManagerDatabase().GetParks();

                var roles = conn.ServerManagerDatabase().GetRoles();

                var logicalRoots = conn.ServerManagerDatabase().GetLogicalRoots();
                
                var servers = conn.ServerManagerDatabase().GetServers();
                
                // Hands the loaded lists to the overload that does the actual mapping, so both
                // paths produce identical results.
                Map(park, servers, roles, logicalRoots, serverparkReturn);
            }
        }

        /// <summary>
        /// Used by GetAllServerParkDefinitions, so one load of every table serves the mapping of
        /// every park.
        /// </summary>
        internal void Map(Park park, AllParkInfo allInfo, IServerParkDefinition serverparkReturn)
        {
            Map(park, allInfo.Servers, allInfo.Roles, allInfo.LogicalRoots, serverparkReturn);
        }

        /// <summary>
        /// Servers with empty Roles are left out. Stored role ids are turned back into names by a
        /// join, so an id with no matching Role disappears without notice.
        /// </summary>
        protected virtual void Map(Park park, IEnumerable<Server> servers, IEnumerable<Role> roles, IEnumerable<LogicalRoot> logicalRoots, IServerParkDefinition serverparkReturn)
        {
            
            // Name comes from the park row. Location and WebsiteName are reset here and filled
            // only when the loop below finds the local machine.
            serverparkReturn.Name = park.Name;
            serverparkReturn.WebsiteName = ""; // default
            serverparkReturn.Location = ""; // default

            // Linkt tabel Server met tabel Role
            if (servers == null)
            {
                // A null server list is treated as empty, so the park maps with no servers instead
                // of throwing.
                servers = new Server[0];
            }

            // Role ids are turned back into names through a join whose output follows the stored
            // id order. For example, Roles "2,5" with role 2 named A and role 5 named B gives
            // ["A","B"]. ToArray is needed because the loop below sets Location and WebsiteName on
            // these objects. A deferred Select would build new objects each time it was
            // enumerated, and SetServers would then get them without those values.
            var definedServers = servers.Where(x => x.ParkId == park.Id && !string.IsNullOrEmpty(x.Roles))
                                        .Select(x => new ServerDefinition3
                                        {
                                            Name        = x.Name,
                                            ExternalName= x.ExternalName,
                                            IPAddressV4 = x.IPaddressv4,
                                            IPAddressV6 = x.IPaddressv6,
                                            Port        = (int)x.Portnumber,
                                            Binding     = x.Binding,
                                            LogicalRoot = x.RootName,
                                            Roles       = x.Roles.Split(',')
                                                                 .Join(roles, s => s, r => r.Id.ToString(), (s, r) => r.Name)
                                                                 .ToArray()
                                        })
                                        .ToArray();

            // Every server is given its root's location and website id, and the park itself takes
            // them from the local machine's server.
            foreach (var server in definedServers)
            {
                LogicalRoot logicalRoot = null;
                // A server with no root name uses the root named "default", compared without
                // regard to case.
                if (string.IsNullOrEmpty(server.LogicalRoot))
                {
                    // An empty root name falls back to the root called "default", just as
                    // GetLogicalRoot and UpdateServerParkDefinition treat empty names.
                    logicalRoot = logicalRoots.FirstOrDefault(x => x.Name.ToLower().Equals("default"));
                }
                else
                {
                    // A named root is matched case-insensitively, so a server root "Web1" resolves
                    // to a stored root "WEB1".
                    logicalRoot = logicalRoots.FirstOrDefault(x => StringComparer.InvariantCultureIgnoreCase.Equals(x.Name, server.LogicalRoot));
                }

                if (logicalRoot != null)
                {
                    server.Location = logicalRoot.Location;
                    // WebsiteId is exposed as text. For example, website id 1 becomes "1".
                    server.WebsiteName = logicalRoot.WebsiteId.ToString();

                    // The park's Location and WebsiteName come from the server that is this
                    // machine. If several match, the last one wins. If none match, they stay
                    // empty.
                    if (Network.IsLocalMachine(server.Name, server.IPAddressV4, server.IPAddressV6))
                    {
                        serverparkReturn.Location = logicalRoot.Location;
                        serverparkReturn.WebsiteName = logicalRoot.WebsiteId.ToString();
                    }
                }
            }
            
            // The array set here already carries the resolved Location and WebsiteName on each
            // server.
            serverparkReturn.SetServers(definedServers);
            if(serverparkReturn is IHasLoadBalancer) ((IHasLoadBalancer)serverparkReturn).LoadBalancer = park.Loadbalancer;
            if(serverparkReturn is IHasMasterAddress) ((IHasMasterAddress)serverparkReturn).MasterAddress = park.MasterAddress;
            // The stored integers are cast straight to the enums. A cast does not check that the
            // value is defined, so an unknown number passes through as a value with no name.
            if(serverparkReturn is IHasRunMode) ((IHasRunMode)serverparkReturn).RunMode = (RunMode)park.RunMode;
            if(serverparkReturn is IHasIsPublic) ((IHasIsPublic)serverparkReturn).IsPublic = park.IsPublic;
            if(serverparkReturn is IHasSessionMode) ((IHasSessionMode)serverparkReturn).SessionMode = (SessionMode)park.SessionMode;
            if(serverparkReturn is IHasAuditTrailMode) ((IHasAuditTrailMode)serverparkReturn).AuditTrailMode = (AuditTrailMode)park.AuditTrailMode;
            if(serverparkReturn is IHasDeleteDataAfterUpload) ((IHasDeleteDataAfterUpload)serverparkReturn).DeleteDataAfterUpload = park.DeleteDataAfterUpload;
            if(serverparkReturn is IHasSyncDataWhenConnected) ((IHasSyncDataWhenConnected)serverparkReturn).SyncDataWhenConnected = park.SyncDataWhenConnected;
            if(serverparkReturn is IHasSyncSurveysWhenConnected) ((IHasSyncSurveysWhenConnected)serverparkReturn).SyncSurveysWhenConnected = park.SyncSurveysWhenConnected;
        }

        /// <summary>
        /// Returns the ServerPark with the given name.
        /// </summary>
        /// <returns>The serverpark definition, or null when not found</returns>
        public ServerParkDefinition GetServerParkDefinition(string name)
        {
            // Builds an empty definition and lets the shared overload fill it. A park that is not
            // found gives null rather than a half-filled object.
            var result = new ServerParkDefinition();
            if (!GetServerParkDefinition(name, result)) return null;
            return result;
        }

        /// <summary>
        /// Returns the ServerPark with the given name.
        /// </summary>
        /// <returns>The serverpark definition, or null when not found</returns>
        public ServerParkDefinition2 GetServerParkDefinition2(string name)
        {
            // Same lookup as GetServerParkDefinition, returning the ServerParkDefinition2 shape.
            var result = new ServerParkDefinition2();
            if (!GetServerParkDefinition(name, result)) return null;
            return result;
        }

        /// <summary>
        /// Returns the ServerPark with the given name.
        /// </summary>
        /// <returns>The serverpark definition, or null when not found</returns>
        public ServerParkDefinition3 GetServerParkDefinition3(string name)
        {
            // Same lookup again, returning ServerParkDefinition3, whose servers can carry binding
            // and logical root.
            var result = new ServerParkDefinition3();
            if (!GetServerParkDefinition(name, result)) return null;
            return result;
        }

        /// <summary>
        /// Get a serverpark definition.
        /// </summary>
        /// <param name="name">Name of the serverpark</param>
        /// <param name="foundServerparkReturn">Is filled when the serverpark is found</param>
        /// <returns>True when found, false otherwise.</returns>
        public bool GetServerParkDefinition(string name, IServerParkDefinition foundServerparkReturn)
        {
            // An empty name counts as missing and throws ArgumentNullException as well.
            if(string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            // The target must exist because it is filled in place rather than returned.
            if(foundServerparkReturn == null) throw new ArgumentNullException("foundServerparkReturn");

            Park park = null;
            AllParkInfo allInfo = null;
            {
                if (park == null)
                {
                    using (var conn = CreateConnection())
                    {
                        conn.OpenConnection();

                        // The lookup connection is closed before mapping. Map then opens a second
                        // connection to load the related rows.
                        park = conn.ServerManagerDatabase().GetPark(name);
                    }
                }

                if (park != null)
                {
                    if (allInfo != null)
                    {
                        Map(park, allInfo, foundServerparkReturn);
                    }
                    else
                    {
                        // Fills the caller's object from the park row and its related rows.
                        Map(park, foundServerparkReturn);
                    }
                    // True means foundServerparkReturn has been filled. On false it is left
                    // untouched.
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns all the ServerPark's.
        /// </summary>
        /// <returns>Returns all the serverpark defintions</returns>
        /// <seealso cref="PritaNor.Blaise.Administer.Deploy.DataLayer.IServerParkDefinitionManager.GetAllServerParkDefinitions()" />
        public ServerParkDefinition[] GetAllServerParkDefinitions()
        {
            return GetAllServerParkDefinitions<ServerParkDefinition>();
        }

        /// <summary>
        /// Returns all the ServerPark's.
        /// </summary>
        /// <returns>Returns all the serverpark defintions</returns>
        /// <seealso cref="PritaNor.Blaise.Administer.Deploy.DataLayer.IServerParkDefinitionManager.GetAllServerParkDefinitions()" />
        public ServerParkDefinition2[] GetAllServerParkDefinitions2()
        {
            return GetAllServerParkDefinitions<ServerParkDefinition2>();
        }

        /// <summary>
        /// Returns all the ServerPark's.
        /// </summary>
        /// <returns>Returns all the serverpark defintions</returns>
        /// <seealso cref="PritaNor.Blaise.Administer.Deploy.DataLayer.IServerParkDefinitionManager.GetAllServerParkDefinitions()" />
        public ServerParkDefinition3[] GetAllServerParkDefinitions3()
        {
            return GetAllServerParkDefinitions<ServerParkDefinition3>();
        }

        /// <summary>
        /// Returns all the ServerPark's.
        /// </summary>
        /// <returns>Returns all the serverpark defintions</returns>
        /// <seealso cref="PritaNor.Blaise.Administer.Deploy.DataLayer.IServerParkDefinitionManager.GetAllServerParkDefinitions()" />
        public T[] GetAllServerParkDefinitions<T>() where T : IServerParkDefinition
        {
            AllParkInfo allInfo = null;
            
            if (allInfo == null)
            {
                // One connection reads all four tables once, so mapping many parks costs one load
                // rather than one per park.
                using (var conn = CreateConnection())
                {
                    // Select all rows in table Park
                    var parks = conn.ServerManagerDatabase().GetParks();

                    var servers = conn.ServerManagerDatabase().GetServers();
                    var roles = conn.ServerManagerDatabase().GetRoles();
                    var logicalroots = conn.ServerManagerDatabase().GetLogicalRoots();

                    // AllParkInfo bundles the four result sets, and every park below maps from it
                    // without further reads.
                    allInfo = new AllParkInfo(parks, servers, roles, logicalroots);
                }
            }

            var copy = new List<T>();
            // Every park gets a fresh T made with Activator, so T needs a public parameterless
            // constructor.
            foreach (var park in allInfo.Parks)
            {
                var spDef = (T)Activator.CreateInstance(typeof(T));
                // The AllParkInfo overload is used, so this loop does no database work of its own.
                Map(park, allInfo, spDef);
                copy.Add(spDef);
            }
            // The result array holds one definition per stored park, in the order the park rows
            // were read.
            return copy.ToArray();
        }

        #region IServerParkDefinitionManager Members

        public ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter)
        {
            // A null filter is rejected before any database access.
            if(filter == null) throw new ArgumentNullException("filter");
            // An empty Servers list is allowed and matches every park. Only a null list throws.
            if(filter.Servers == null) throw new ArgumentException("Servers are not specified", "filter.Servers");

            ServerParkDefinition foundServerpark = null;
            // Every call reloads and maps every park, and then tests each against the filter.
            foreach (ServerParkDefinition copy in GetAllServerParkDefinitions())
            {
                // A park matches when every filter server has a server of the same name that holds
                // all the filter's roles. Null filter roles match any roles. An empty filter
                // matches every park, and the last match wins.
                var match = true;
                foreach(var server in filter.Servers)
                {
                    // Names and roles are compared with exact, case-sensitive equality. For
                    // example, a filter server S1 with roles [A] matches a park server S1 with
                    // roles [A, B], but not one named s1 or one whose roles lack A.
                    match = match && copy.Servers
                                         .Where(x => x.Name == server.Name && (server.Roles == null || server.Roles.All(y => x.Roles.Contains(y))))
                                         .Count() > 0;
                }
                if (match) foundServerpark = copy;
            }
            return foundServerpark;
        }

        /// <summary>
        /// Same matching as the ServerParkDefinition overload, run over ServerParkDefinition2
        /// results, so here too the last matching park is returned.
        /// </summary>
        public ServerParkDefinition2 GetServerParkDefinition(ServerParkDefinition2 filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            if (filter.Servers == null) throw new ArgumentException("Servers are not specified", "filter.Servers");

            ServerParkDefinition2 foundServerpark = null;
            foreach (ServerParkDefinition2 copy in GetAllServerParkDefinitions2())
            {
                var match = true;
                foreach (var server in filter.Servers)
                {
                    match = match && copy.Servers
                                         .Where(x => x.Name == server.Name && (server.Roles == null || server.Roles.All(y => x.Roles.Contains(y))))
                                         .Count() > 0;
                }
                if (match) foundServerpark = copy;
            }
            return foundServerpark;
        }

        /// <summary>
        /// Same matching once more, over ServerParkDefinition3 results.
        /// </summary>
        public ServerParkDefinition3 GetServerParkDefinition(ServerParkDefinition3 filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            if (filter.Servers == null) throw new ArgumentException("Servers are not specified", "filter.Servers");

            ServerParkDefinition3 foundServerpark = null;
            foreach (ServerParkDefinition3 copy in GetAllServerParkDefinitions3())
            {
                var match = true;
                foreach (var server in filter.Servers)
                {
                    match = match && copy.Servers
                                         .Where(x => x.Name == server.Name && (server.Roles == null || server.Roles.All(y => x.Roles.Contains(y))))
                                         .Count() > 0;
                }
                if (match) foundServerpark = copy;
            }
            return foundServerpark;
        }

        /// <summary>
        /// Accepts any definition type as filter and target. Candidates are mapped as
        /// ServerParkDefinition, and the match is copied into the target.
        /// </summary>
        public bool GetServerParkDefinition(IServerParkDefinition filter, IServerParkDefinition foundServerParkReturn)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            // A null server list throws, while an empty one matches the first park, if there is
            // one.
            if (filter.GetServers() == null) throw new ArgumentException("Servers are not specified", "filter.Servers");

            var serverList = filter.GetServers();
            // Parks are tested in the order GetAllServerParkDefinitions returns them.
            foreach (ServerParkDefinition copy in GetAllServerParkDefinitions())
            {
                var match = true;
                foreach (var server in serverList)
                {
                    match = match && copy.Servers
                        .Where(x => x.Name == server.Name && (server.Roles == null || server.Roles.All(y => x.Roles.Contains(y))))
                        .Count() > 0;
                }
                // Unlike the typed overloads, the first matching park is returned here.
                if (match)
                {
                    // The copy goes through the interface-based Map, so optional properties the
                    // target supports but ServerParkDefinition lacks get their defaults.
                    Map(copy, foundServerParkReturn);
                    return true;
                }
            }

            // False leaves foundServerParkReturn unchanged.
            return false;
        }

        public void InsertServerParkDefinition(IServerParkDefinition save)
        {
            // The name is captured before the null check so the trace line can be written even for
            // a null argument.
            var name = (save ?? new ServerParkDefinition()).Name;
            // The trace is written before validation, so even rejected calls are logged.
            BlaiseServerParkTrace.TraceInformation("InsertServerParkDefinition {0}", name);
            if (save == null) throw new ArgumentNullException("save");
            // An empty name is rejected as well as a null one, because park names are the lookup
            // key everywhere in this class.
            if (string.IsNullOrEmpty(save.Name)) throw new ArgumentException("ParkName is null or empty", "save.Name");

            var servers = save.GetServers();
            // A null server list is rejected, while an empty one is allowed and creates a park
            // with no servers.
            if (servers == null) throw new ArgumentException("Servers are not specified", "save.Servers");

            using (var conn = CreateConnection())
            {
                // A duplicate name is refused before any write. The transaction opens only after
                // this check.
                if (conn.ServerManagerDatabase().GetPark(save.Name) != null)
                {
                    throw new ApplicationException(string.Format("Serverparkdefinition with name '{0}' already exists", save.Name));
                }

                // Roles are read once and used by InsertServers to turn role names into ids.
                var roles = conn.ServerManagerDatabase().GetRoles();

                // The park row and its server rows are inserted in one transaction, so a failure
                // in either leaves neither committed.
                conn.BeginTransaction();
                try
                {
                    // New park
                    var park = conn.ServerManagerDatabase().InsertPark(new Park
                                                            {
                                                                Name = save.Name,
                                                                RunMode = (save as IHasRunMode).IfThenTrue(x => (int)x.RunMode, 0),
                                                                Loadbalancer = (save as IHasLoadBalancer).IfThenTrue(x => x.LoadBalancer, string.Empty),
                                                                MasterAddress = (save as IHasMasterAddress).IfThenTrue(x => x.MasterAddress, string.Empty),
                                                                IsPublic = (save as IHasIsPublic).IfThenTrue(x => x.IsPublic, true),
                                                                SessionMode = (save as IHasSessionMode).IfThenTrue(x => (int)x.SessionMode, (int)SessionMode.Server),
                                                                AuditTrailMode = (save as IHasAuditTrailMode).IfThenTrue(x => (int)x.AuditTrailMode, (int)AuditTrailMode.Server),
                                                                DeleteDataAfterUpload = (save as IHasDeleteDataAfterUpload).IfThenTrue(x => x.DeleteDataAfterUpload, false),
                                                                SyncDataWhenConnected = (save as IHasSyncDataWhenConnected).IfThenTrue(x => x.SyncDataWhenConnected, false),
                                                                SyncSurveysWhenConnected = (save as IHasSyncSurveysWhenConnected).IfThenTrue(x => x.SyncSurveysWhenConnected, false)
                                                            });

                    // Logs the values as the insert returned them, not as the caller passed them.
                    BlaiseServerParkTrace.TraceInformation("InsertServerParkDefinition {0}. Name:{1} RunMode:{2} Loadbalancer:{3} MasterAddress:{4} IsPublic:{5}", name, park.Name, park.RunMode, park.Loadbalancer, park.MasterAddress, park.IsPublic);

                    // insert servers
                    InsertServers(conn, park.Id, servers, roles);

                    // The local-root lookup runs after commit, so a failure there triggers a
                    // rollback on a transaction that is already committed.
                    conn.CommitTransaction();

                    // after commit
                    var localmachine = servers.Where(x => Network.IsLocalMachine(x.Name, x.IPAddressV4, x.IPAddressV6) ).FirstOrDefault();
                    // Only the first server in the list that is this machine is considered.
                    if (localmachine != null )
                    {
                        // The root name is used as is here. Update, by contrast, turns an empty
                        // name into "default".
                        var logicalRoot = conn.ServerManagerDatabase().GetLogicalRoot(GetLogicalRoot(localmachine));
                        // If the root name matches no LogicalRoot row, the folder map is left
                        // unchanged.
                        if (logicalRoot != null)
                        {
                            // Park names are upper-cased to form the key in the shared deploy
                            // folder map.
                            InstrumentDeployPackageManager.RootFolder[park.Name.ToUpper()] = Tuple.Create(logicalRoot.Location, (int)logicalRoot.WebsiteId);
                        }
                    }
                }
                catch (Exception)
                {
                    // The transaction is rolled back and the exception is rethrown unchanged, so
                    // callers still see the original failure.
                    conn.RollbackTransaction();
                    throw;
                }
            }
        }

        /// <summary>
        /// Role names become ids through a join with the stored roles, so unknown role names are
        /// dropped. x.Roles must not be null. Binding defaults to "http".
        /// </summary>
        protected void InsertServers(ConnectionBase connection, long parkId, IEnumerable<IServerDefinition> servers, IEnumerable<Role> roles)
        {
            // Role names become ids through a join with the stored roles, in the server's own role
            // order. For example, roles [A, B] with A=2 and B=5 give "2,5". When none of the names
            // is known, Roles is empty, and Map later leaves that server out of the park.
            servers.Select(x => new Server
            {
                ExternalName = x.ExternalName,
                IPaddressv4 = x.IPAddressV4,
                IPaddressv6 = x.IPAddressV6,
                Name = x.Name,
                ParkId = parkId,
                Portnumber = x.Port,
                Roles = string.Join(",", x.Roles.Join(roles, s => s, r => r.Name, (s, r) => r.Id)),
                RootName = GetLogicalRoot(x),
                Binding = (x as IHasBinding).IfThenTrue(y => y.Binding, "http")
            }).ToList().ForEach(server =>
            {
                // The placeholders are out of order, so {3} (the name) is printed first.
                BlaiseServerParkTrace.TraceInformation("InsertServers. Name:{3} ExternalName:{0} IPaddressv4:{1} IPaddressv6:{2} ParkId:{4} Portnumber:{5} Roles:{6} RootName:{7} Binding:{8}",
                    server.ExternalName, server.IPaddressv4, server.IPaddressv6, server.Name, server.ParkId, server.Portnumber, server.Roles, server.RootName, server.Binding);
                // Each server is inserted on the caller's connection, so it joins the caller's
                // transaction.
                connection.ServerManagerDatabase().InsertServer(server);
            });
        }

        /// <summary>
        /// Replaces a park's settings and its whole server list. The park must already exist.
        /// </summary>
        public void UpdateServerParkDefinition(IServerParkDefinition save)
        {
            var name = (save ?? new ServerParkDefinition()).Name;
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition {0}", name);
            if (save == null) throw new ArgumentNullException("save");
            if (string.IsNullOrEmpty(save.Name)) throw new ArgumentException("ParkName is null or empty", "save.Name");

            var servers = save.GetServers();
            if (servers == null) throw new ArgumentException("Servers are not specified", "save.Servers");

            // One connection carries the lookups, the transaction and the root lookup after
            // commit.
            using (var connection = CreateConnection())
            {
                // find serverpark
                var park = connection.ServerManagerDatabase().GetPark(save.Name);
                // Updating a park that is not there throws instead of creating it.
                if (park == null)
                {
                    throw new ApplicationException(
                        string.Format("Unable to find serverparkdefinition with name '{0}'", save.Name));
                }

                var roles = connection.ServerManagerDatabase().GetRoles();

                // A null result from GetServers is treated as an empty list, so a park with no
                // servers can still be updated.
                var allservers = connection.ServerManagerDatabase().GetServers() ?? new List<Server>();
                var alllogicalroots = connection.ServerManagerDatabase().GetLogicalRoots();

                // Old servers are deleted and new ones inserted inside one transaction, so the
                // park's servers are replaced as a whole.
                connection.BeginTransaction();
                // The park update, the server deletes and the inserts all run within the
                // transaction begun above.
                try
                {
                    // Update server park
                    var newpark = connection.ServerManagerDatabase().UpdatePark(new Park
                                                                              {
                                                                                  Id = park.Id,
                                                                                  Name = save.Name,
                                                                                  RunMode = (save as IHasRunMode).IfThenTrue(x => (int)x.RunMode, 0),
                                                                                  Loadbalancer = (save as IHasLoadBalancer).IfThenTrue(x => x.LoadBalancer, string.Empty),
                                                                                  MasterAddress = (save as IHasMasterAddress).IfThenTrue(x => x.MasterAddress, string.Empty),
                                                                                  IsPublic = (save as IHasIsPublic).IfThenTrue(x => x.IsPublic, true),
                                                                                  SessionMode = (save as IHasSessionMode).IfThenTrue(x => (int)x.SessionMode, (int)SessionMode.Server),
                                                                                  AuditTrailMode = (save as IHasAuditTrailMode).IfThenTrue(x => (int)x.AuditTrailMode, (int)AuditTrailMode.Server),
                                                                                  DeleteDataAfterUpload = (save as IHasDeleteDataAfterUpload).IfThenTrue(x => x.DeleteDataAfterUpload, false),
                                                                                  SyncDataWhenConnected = (save as IHasSyncDataWhenConnected).IfThenTrue(x => x.SyncDataWhenConnected, false),
                                                                                  SyncSurveysWhenConnected = (save as IHasSyncSurveysWhenConnected).IfThenTrue(x => x.SyncSurveysWhenConnected, false),
                                                                              });

                    BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition {0}. Name:{1} RunMode:{2} Loadbalancer:{3} MasterAddress:{4} IsPublic:{5}", name, newpark.Name, newpark.RunMode, newpark.Loadbalancer, newpark.MasterAddress, newpark.IsPublic);

                    // remove old servers
                    allservers
                        .Where(x => x.ParkId == park.Id)
                        .ToList()
                        .ForEach(server => connection.ServerManagerDatabase().DeleteServer(server));

                    // insert servers
                    InsertServers(connection, park.Id, servers, roles);

                    // The commit comes before the folder map update, so the map reflects only
                    // committed data.
                    connection.CommitTransaction();

                    // after commit
                    var localmachine = servers.Where(x => Network.IsLocalMachine(x.Name, x.IPAddressV4, x.IPAddressV6)).FirstOrDefault();
                    if(localmachine != null)
                    {
                        // An empty root name maps to "default" here. For example, a local server
                        // with RootName "" looks up the root "default".
                        var logicalRootName = string.IsNullOrEmpty(GetLogicalRoot(localmachine)) ? "default" : GetLogicalRoot(localmachine);
                        // A missing root gives null, and the folder map is then left as it was.
                        var logicalRoot = connection.ServerManagerDatabase().GetLogicalRoot(logicalRootName);
                        if (logicalRoot != null)
                        {
                            InstrumentDeployPackageManager.RootFolder[park.Name.ToUpper()] = Tuple.Create(logicalRoot.Location, (int)logicalRoot.WebsiteId);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Server definitions without IHasLogicalRoot always get "default". Those that have it may
        /// return null or empty.
        /// </summary>
        public static string GetLogicalRoot(IServerDefinition sd)
        {
            // The interface decides the result. Implementers may return null or empty, which Map
            // and the update path then treat as "default".
            if (sd is IHasLogicalRoot)
                return ((IHasLogicalRoot)sd).LogicalRoot;
            else
                return "default";
        }

        /// <summary>
        /// Deletes a park and its servers by name. Roles and logical roots are left untouched.
        /// </summary>
        public void DeleteServerParkDefinition(IServerParkDefinition delete)
        {
            var name = (delete ?? new ServerParkDefinition()).Name;
            BlaiseServerParkTrace.TraceInformation("DeleteServerParkDefinition {0}", name);
            if (delete == null) throw new ArgumentNullException("delete");
            if (string.IsNullOrEmpty(delete.Name)) throw new ArgumentException("ParkName is null or empty", "delete.Name");

            using(var conn = CreateConnection())
            {
                // The park is looked up by name only. The other fields of the argument are
                // ignored.
                var park = conn.ServerManagerDatabase().GetPark(delete.Name);
                // Deleting a park that does not exist does nothing.
                if (park == null ) return;
                var allservers = conn.ServerManagerDatabase().GetServers();

                // The server and park deletes share one transaction, so the park and its servers
                // are removed together.
                conn.BeginTransaction();
                try
                {
                    // Servers are deleted first, so no Server row is left pointing at a deleted
                    // park id.
                    foreach (var server in allservers.Where(x => x.ParkId == park.Id))
                    {
                        conn.ServerManagerDatabase().DeleteServer(server);
                    }

                    // The park row goes last, after all of its servers.
                    conn.ServerManagerDatabase().DeletePark(park);

                    conn.CommitTransaction();
                }
                catch(Exception )
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Falls back to Master when the setting is missing or does not parse.
        /// </summary>
        public ServerType GetServerType()
        {
            var type = ServerType.Master;
            // GetSetting returns an empty string when the row is missing, so the null-or-empty
            // test covers both cases.
            var setting = GetSetting(ServerTypeKey);
            if (!string.IsNullOrEmpty(setting))
            {
                // A missing or unparsable setting means Master.
                if (!Enum.TryParse(setting, true, out type)) type = ServerType.Master;
            }
            return type;
        }

        /// <summary>
        /// Writes the server type and the master address as two separate settings on one
        /// connection, with no transaction around them.
        /// </summary>
        public void SetServerType(ServerType type, string master)
        {
            using (var connection = CreateConnection())
            {
                // Each setting follows the same pattern: update the row if it exists, otherwise
                // insert it.
                var setting = connection.ServerManagerDatabase().GetSetting(ServerTypeKey);
                if (setting != null)
                {
                    // Stored as the enum name, which GetServerType parses back case-insensitively.
                    setting.Value = type.ToString();
                    connection.ServerManagerDatabase().UpdateSetting(setting);
                }
                else
                {
                    setting = new Setting { Key = ServerTypeKey, Value = type.ToString() };
                    connection.ServerManagerDatabase().InsertSetting(setting);
                }

                // Nou ook de master server opslaan
                var master_ = connection.ServerManagerDatabase().GetSetting(MasterAddressKey);
                // The master address goes into the global setting, not into any park's
                // Masteraddress column.
                if (master_ != null)
                {
                    // A null master throws NullReferenceException here, after the server type has
                    // already been saved.
                    master_.Value = master.ToString();
                    connection.ServerManagerDatabase().UpdateSetting(master_);
                }
                else
                {
                    master_ = new Setting { Key = MasterAddressKey, Value = master.ToString() };
                    connection.ServerManagerDatabase().InsertSetting(master_);
                }
            }
        }

        /// <summary>
        /// Returns an empty array when no roles setting exists.
        /// </summary>
        public string[] GetDefinedRoles()
        {
            var roles = new string[0];

            Setting setting = null;
            {
                if (setting == null)
                {
                    using (var connection = CreateConnection())
                    {
                        // The connection is closed again before the value is split.
                        setting = connection.ServerManagerDatabase().GetSetting(DefinedRolesKey);
                    }
                }
            }
            // Stored roles are split on commas. Values are upper-case because SetDefinedRoles
            // upper-cases them before saving.
            if (setting != null) roles = setting.Value.Split(',');

            return roles;
        }

        public void SetDefinedRoles(string[] roles)
        {
            // Joined and upper-cased in one step. For example, ["web", "cati"] is stored as
            // "WEB,CATI".
            var rolesString = string.Join(",", roles).ToUpper();

            // Upserts the single DefinedRoles row, replacing the whole list at once.
            using (var connection = CreateConnection())
            {
                var setting = connection.ServerManagerDatabase().GetSetting(DefinedRolesKey);
                if (setting != null)
                {
                    setting.Value = rolesString;
                    connection.ServerManagerDatabase().UpdateSetting(setting);
                }
                else
                {
                    setting = new Setting { Key = DefinedRolesKey, Value = rolesString };
                    connection.ServerManagerDatabase().InsertSetting(setting);
                }
            }
        }

        /// <summary>
        /// Returns the global master address setting, or an empty string when it is not set.
        /// </summary>
        public string GetMasterAddress()
        {
            GetSetting(MasterAddressKey);
            return GetSetting(MasterAddressKey);
        }

        /// <summary>
        /// Returns 0 when the row is missing or empty.
        /// </summary>
        internal int GetVersion()
        {
            var master = GetSetting(VersionKey);
            if (!string.IsNullOrEmpty(master))
            {
                // TryParse sets version to 0 when it fails, which is what the method returns.
                var version = 0;
                // A version that will not parse counts as 0, so the upgrade runs again.
                Int32.TryParse(master, out version);
                // For example, a stored "1" returns 1, and UpdateDBToLatestVersion then skips its
                // version 1 step.
                return version;
            }
            return 0;
        }

        /// <summary>
        /// Only raises the stored version, never lowers it.
        /// </summary>
        internal void SetVersion()
        {
            // GetVersion opens a connection of its own before SetSetting opens another, so the
            // check and the write are not atomic.
            if(GetVersion() < VERSION) SetSetting(VersionKey, VERSION.ToString());
        }

        /// <summary>
        /// Reads the master address stored on one park, unlike the no-argument overload, which
        /// reads the global setting.
        /// </summary>
        public string GetMasterAddress(string serverPark)
        {
            var address = string.Empty;

            Park serverPark_ = null;
            {
                if (serverPark_ == null)
                {
                    using (var connection = CreateConnection())
                    {
                        // GetPark supplies the row, or null when the park does not exist.
                        serverPark_ = connection.ServerManagerDatabase().GetPark(serverPark);
                    }
                }
            }             
            // An unknown park gives an empty string rather than null.
            if (serverPark_ != null) address = serverPark_.MasterAddress;

            return address;
        }

        /// <summary>
        /// Upserts a single setting. Every setter in this class uses this
        /// read-then-update-or-insert pattern.
        /// </summary>
        private void SetSetting(string key, string value)
        {
            using(var connection = CreateConnection())
            {
                // The read and the write are separate statements on one connection, with no
                // transaction around them.
                var setting = connection.ServerManagerDatabase().GetSetting(key);
                if (setting != null)
                {
                    setting.Value = value;
                    connection.ServerManagerDatabase().UpdateSetting(setting);
                }
                else
                {
                    setting = new Setting { Key = key, Value = value };
                    connection.ServerManagerDatabase().InsertSetting(setting);
                }
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when the key is absent.
        /// </summary>
        public string GetSetting(string key)
        {
            // The empty default is returned when no row matches the key.
            var result = string.Empty;
            Setting value = null;
            {
                if (value == null)
                {
                    using (var connection = CreateConnection())
                    {
                        // The connection closes before the value is read out of the row.
                        value = connection.ServerManagerDatabase().GetSetting(key);
                    }
                }
            }
            // Only a row that was found replaces the empty default.
            if (value != null) result = value.Value;

            return result;
        }

        /// <summary>
        /// Stored through SetSetting with no validation or change to the value.
        /// </summary>
        public void SetCommercialWebserver(string commercialWebserver)
        {
            SetSetting(CommercialWebServerKey, commercialWebserver);
        }

        /// <summary>
        /// Returns an empty string when the setting has never been saved.
        /// </summary>
        public string GetCommercialWebserver()
        {
            return GetSetting(CommercialWebServerKey);
        }

        #endregion


        #region LogicalRoot functions

        /// <summary>
        /// Returns all logical roots.
        /// </summary>
        /// <returns>Returns all the logical roots</returns>
        public PritaNor.Blaise.Administer.DataContract.Deploy.Root[] GetAllLogicalRoots()
        {
            List<LogicalRoot> records = null;
            if (records == null)
            {
                using (var connection = CreateConnection())
                {
                    // Every LogicalRoot row is read in one call.
                    records = connection.ServerManagerDatabase().GetLogicalRoots();
                }
            }

            // WebsiteId is narrowed with an int cast when it is copied into the contract type.
            return (from x in records select new Root
                                             {
                                                 Location = x.Location,
                                                 Name = x.Name,
                                                 WebsiteId = (int)x.WebsiteId
                                             })
                .ToArray();
        }

        /// <summary>
        /// The reverse of the projection in GetAllLogicalRoots. Id is left unset so the database
        /// assigns one.
        /// </summary>
        private LogicalRoot Map(Root record)
        {
            return new LogicalRoot()
            {
                Location = record.Location,
                Name = record.Name,
                WebsiteId = record.WebsiteId
            };
        }

        public void InsertLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root save)
        {
            // Mapped before the connection is opened, so only the resulting record reaches the
            // database.
            LogicalRoot record = Map(save);

            using (var connection = CreateConnection())
            {
                // Names are unique through ixu_logicalroot, so inserting a name that already
                // exists fails at the database.
                connection.ServerManagerDatabase().InsertLogicalRoot(record);
            }
        }

        /// <summary>
        /// Only the argument's Name is used to find the row.
        /// </summary>
        public void DeleteLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root delete)
        {
            using(var connection = CreateConnection())
            {
                // A missing root gives null, and that null is still passed to DeleteLogicalRoot.
                var logicalRoot = connection.ServerManagerDatabase().GetLogicalRoot(delete.Name);
                // Servers that refer to this root by name are not changed, and Map simply finds no
                // root for them afterwards.
                connection.ServerManagerDatabase().DeleteLogicalRoot(logicalRoot);
            }
        }

        #endregion LogicalRoot functions


        /// <summary>
        /// No connection is kept between calls, because every method disposes the connection it
        /// creates, so there is nothing to release here.
        /// </summary>
        public void Dispose()
        {
            // Intentionally left empty
        }

    }
}
