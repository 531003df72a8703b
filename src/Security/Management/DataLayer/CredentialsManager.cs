/*
 * Keeps a SQLite credentials store of users, server parks, park memberships, roles, role and user
 * permissions, generic claims and a settings table. The constructor either creates every table in
 * a new file or, once per file name per process, brings an older file up to date by adding missing
 * columns and tables. A version row in Settings then drives a one-time conversion of each user's
 * comma-separated role names into UserPermission rows. Instance operations reach the database
 * through connections from the overridable CreateConnection and leave row work to
 * ConnectionHelper, while the static delete helpers use the caller's connection so they join its
 * transaction. Passwords are stored as SaltUtil salted hashes with a fresh random salt on every
 * set, and they are checked by recomputing that hash.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using PritaNor.Blaise.Security.Management.DataLayer.DataObjects;
using PritaNor.Blaise.Security.Management.DataLayer.ORM;
using System.Linq;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Security.Management.DataLayer {
    /// <summary>
    /// Contains the database to store the user and its credentials.
    /// </summary>
    public class CredentialsManager : ICredentialsManager {
        /// <summary>
        /// File names whose schema check has already run in this process. The list is static, so
        /// every instance shares it. Names are compared as exact strings, so two different
        /// spellings of the same path are tracked separately.
        /// </summary>
        static List<String> Initialized = new List<String>();
        /// <summary>
        /// Filled once in the constructor; every connection made by CreateConnection is built from
        /// it.
        /// </summary>
        String connectionString = String.Empty;
        String _fileName = String.Empty;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">The filename of the database.</param>
        /// <param name="isNew">True is the database is newly created, otherwise false.</param>
        /// <param name="connect">True if the tables must be verified, otherwise false.</param>
        public CredentialsManager(String fileName, bool isNew, bool connect = true) {
            // For example, a fileName of "creds.db" gives "data source=creds.db;". The name is
            // concatenated into the string as given.
            this.connectionString = "data source=" + fileName + ";";
            this._fileName = fileName;
            // With connect false and isNew false, no connection is opened and the schema is
            // neither created nor checked.
            if (connect || isNew) {
                using (ConnectionBase connection = this.CreateConnection()) {
                    connection.OpenConnection();
                    if (isNew)
                        this.CreateTables(connection);
                    else if (!Initialized.Contains(fileName))
                        lock (Initialized)
                            if (!Initialized.Contains(fileName)) {
                                this.CheckAndUpdateTables(connection);
                                Initialized.Add(fileName);
                            }
                    // Closes explicitly before the using block disposes the connection.
                    connection.CloseConnection();
                }
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Creates a connection instance.
        /// </summary>
        /// <returns>An instance of the database connection.</returns>
        protected virtual ConnectionBase CreateConnection() {
            // Pooling is switched off, so each connection returned here is a separate open of the
            // file. This matters because several methods open a second connection while the
            // caller's connection is still open.
            SQLiteConnection conn = new SQLiteConnection(this.connectionString, true);
            conn.ConnectionPoolingEnabled = false;

            return conn;
        }

        /// <summary>
        /// Validates the credentials database and checks the tables for the right columns.
        /// If a table or column is missing it will be added.
        /// </summary>
        /// <param name="connection"></param>
        protected virtual void CheckAndUpdateTables(ConnectionBase connection) {
            // Runs only for SQLiteConnection instances, and it runs before the column schema is
            // read below.
            if (connection is SQLiteConnection)
                (connection as SQLiteConnection).RepairNVarchar2Columns();
            // A single column listing of the whole database. Its rows are filtered by the Table
            // and Column fields in CheckColumnInTable and in the table-existence tests.
            DataTable schema = connection.GetSchema(ConnectionBase.SchemaTypeEnum.Columns);
            String filter = String.Format("Table = '{0}'", "Settings");
            if (schema.Select(filter).Length == 0) {
                this.InitialTableSetup(schema, connection);
                this.CreateSettingsTable(connection);
            } 

            Version v = this.GetFileVersion();
            if (v.ToString() == "0.0.0.0") {
                MigrateRolesToActions();
                v = new Version(1, 0, 0, 0);
                this.SetFileVersion(v);
            }
        }

        /// <summary>
        /// Checks a pre-versioning file against the current layout. For Id, Name and Password the
        /// result is discarded, so a missing column only produces a trace warning. For the later
        /// User columns, a missing column is added through its Add method.
        /// </summary>
        private void InitialTableSetup(DataTable table, ConnectionBase connection) {
            this.CheckColumnInTable("User", "Id", table);
            this.CheckColumnInTable("User", "Name", table);
            this.CheckColumnInTable("User", "Password", table);
            // Adding Salt also rehashes every existing password, so this runs before the other
            // column additions that reread all users.
            if (!this.CheckColumnInTable("User", "Salt", table))
                this.AddSaltColumn(connection);
            if (!this.CheckColumnInTable("User", "Description", table))
                this.AddDescriptionColumn(connection);
            if (!this.CheckColumnInTable("User", "NameCaseInsensitive", table))
                this.AddNameCaseInsensitiveColumn(connection);
            if (!this.CheckColumnInTable("User", "Roles", table))
                this.AddRolesColumn(connection);
            if (!this.CheckColumnInTable("User", "Claims", table))
                this.AddClaimsColumn(connection);
            if (!this.CheckColumnInTable("User", "Preferences", table))
                this.AddPreferencesColumn(connection);
            if (!this.CheckColumnInTable("User", "LastLogin", table))
                this.AddLastLoginColumn(connection);
            if (!this.CheckColumnInTable("User", "LastLogout", table))
                this.AddLastLogoutColumn(connection);
            if (!this.CheckColumnInTable("User", "LastActivity", table))
                this.AddLastActivityColumn(connection);
            if (!this.CheckColumnInTable("User", "RoleId", table))
                this.AddRoleIdColumn(connection);

            // A Park table without an Id column is treated as a missing table and created. If Id
            // exists, Name is only checked and reported.
            if (!this.CheckColumnInTable("Park", "Id", table))
                this.CreateParkTable(connection);
            else {
                this.CheckColumnInTable("Park", "Name", table);
            }

            // Same rule as Park: Member is created when Id is missing. Otherwise UserId and ParkId
            // are only checked.
            if (!this.CheckColumnInTable("Member", "Id", table))
                this.CreateMemberTable(connection);
            else {
                this.CheckColumnInTable("Member", "UserId", table);
                this.CheckColumnInTable("Member", "ParkId", table);
            }

            // These four tables are tested by name alone, because the filter has no Column part. A
            // table present with any columns counts as existing.
            String filter = String.Format("Table = '{0}'", "GenericClaim");
            if (table.Select(filter).Length == 0) {
                this.CreateGenericClaimTable(connection);
            }

            filter = String.Format("Table = '{0}'", "Role");
            if (table.Select(filter).Length == 0) {
                this.CreateRoleTable(connection);
            } else {
                // Only the Description column is added to an existing Role table. Its other
                // columns are not checked.
                if (!this.CheckColumnInTable("Role", "Description", table))
                    this.AddRoleDescriptionColumn(connection);
            } 

            filter = String.Format("Table = '{0}'", "RolePermission");
            if (table.Select(filter).Length == 0) {
                this.CreateRolePermissionTable(connection);
            } 

            filter = String.Format("Table = '{0}'", "UserPermission");
            if (table.Select(filter).Length == 0) {
                this.CreateUserPermissionTable(connection);
            } 

        }

        /// <summary>
        /// Converts the legacy comma-separated Roles text of each user into UserPermission actions.
        /// Role names are matched case-sensitively after trimming, and names not listed in the
        /// switch are ignored. For example, Roles "AppManager, UserManager" splits into
        /// "AppManager" and " UserManager". The trim makes the second name match, so the user gains
        /// AppManagement plus the seven UserManagement actions. The Roles column is left as it was.
        /// </summary>
        private void MigrateRolesToActions() {

            foreach (User user in GetAllUsers()) {
                if (!string.IsNullOrEmpty(user.Roles)) {
                    // RemoveEmptyEntries drops the empty pieces from input such as
                    // "AppManager,,ParkManager" or a trailing comma.
                    string[] roles = user.Roles.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string role in roles) {
                        switch (role.Trim()) {
                            case "AppManager":
                            // Each case calls ExtendUserPermissions separately, so a user with
                            // several roles is read and written once per matching role. Actions
                            // shared by two roles, such as "Deployment", are added only once.
                            ExtendUserPermissions(user.Id, new string[] { "AppManagement" });
                            break;
                            case "ParkManager":
                            ExtendUserPermissions(user.Id, new string[] {
                            "Deployment",
                            "Deployment.ServerParkManagement"
                            });
                            break;
                            case "SurveyManager":
                            ExtendUserPermissions(user.Id, new string[] {
                            "Deployment",
                            "Deployment.InstrumentManagement"
                            });
                            break;
                            case "UserManager":
                            ExtendUserPermissions(user.Id, new string[] {
                            "UserManagement",
                            "user.createuser",
                            "user.updateuser",
                            "user.removeuser",
                            "user.createrole",
                            "user.updaterole",
                            "user.removerole"
                            });
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges actions into a user's permission list. Actions that are missing are appended as
        /// Allowed, and actions already present keep their existing Permission value. For example,
        /// if the user already has "Deployment", ParkManager adds only
        /// "Deployment.ServerParkManagement". The merged list, holding the old rows plus the new
        /// ones, is written back only when at least one action was added.
        /// </summary>
        private void ExtendUserPermissions(long userId, IEnumerable<string> actions) {
            List<UserPermission> permissions = GetUserPermissions(userId);
            bool modified = false;
            foreach (string action in actions) {
                // Matching on Action is case-sensitive and ignores the stored Permission value, so
                // an existing entry for the action blocks the addition whatever that entry's value
                // is.
                if (!permissions.Any(per => per.Action == action)) {
                    permissions.Add(new UserPermission {
                        UserId = userId,
                        Permission = Permissions.Allowed,
                        Action = action
                    });
                    modified = true;
                }
            }
            if (modified) {
                UpdateUserPermissions(userId, permissions);
            }
        }

        /// <summary>
        /// Returns true when the schema listing has a row for this table and column, and false with
        /// a trace warning otherwise. The names are placed inside quotes in a DataTable.Select
        /// filter, so they must not contain a single quote.
        /// </summary>
        protected bool CheckColumnInTable(String table, String column, DataTable schema)
        {
            String filter = String.Format("Table = '{0}' AND Column = '{1}'", table, column);
            if (schema.Select(filter).Length == 0)
            {
                Trace.TraceWarning("Missing Column {1} in Table {0}", table, column);
                return false;
            }
            return true;
        }

        protected void AddSaltColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column Salt to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                // Existing rows get NULL in the new column.
                command.CommandText = "ALTER TABLE [User] ADD COLUMN Salt varchar2(256) null"; // so NULL when no value
                connection.ExecuteNonQuery(command, false);
                //Alter the password using the SaltUtil util
                IList<User> users = this.GetAllUsers();
                foreach (User user in users)
                {
                    user.Salt = SaltUtil.GenerateRandomSalt();
                    // Whatever is stored in Password at this point becomes the input to the hash.
                    // After this step, ValidateUser accepts that stored value as the password.
                    // This runs only when the Salt column is missing, so no stored password is
                    // hashed twice by this path.
                    user.Password = SaltUtil.GenerateSaltedHash(user.Password, user.Salt);
                    ConnectionHelper.UpdatePasswordForUser(connection, user);
                    Trace.TraceWarning("Updating Password to saltedhash for {0}", user.Name);
                }
            }
        }

        protected void AddNameCaseInsensitiveColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column NameCaseInsensitive to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN NameCaseInsensitive varchar2(256)";
                connection.ExecuteNonQuery(command, false);
                //Convert the Name into lowercase and add it to the column NameCaseInsensitive
                IList<User> users = this.GetAllUsers();
                foreach (User user in users)
                {
                    // Fills the new column with the invariant lowercase of Name. For example,
                    // "JSmith" becomes "jsmith".
                    user.NameCaseInsensitive = user.Name.ToLowerInvariant();
                    // Writes the whole user through UpdateUser, not only the new column.
                    ConnectionHelper.UpdateUser(connection, user);
                    Trace.TraceWarning("Adding NameCaseInsensitive for {0}", user.Name);
                }
            }
        }

        protected void AddDescriptionColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column Description to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN Description varchar2(512) null"; // so NULL when no value
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddRolesColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column Roles to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN Roles varchar2(512)";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddClaimsColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column Claims to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN Claims TEXT";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddPreferencesColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column Preferences to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN Preferences TEXT";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddLastLoginColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column LastLogin to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN LastLogin DATETIME";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddLastLogoutColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column LastLogout to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN LastLogout DATETIME";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddLastActivityColumn(ConnectionBase connection)
        {
            Trace.TraceWarning("Adding Column LastActivity to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "ALTER TABLE [User] ADD COLUMN LastActivity DATETIME";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddRoleIdColumn(ConnectionBase connection) {
            Trace.TraceWarning("Adding Column RoleId to table Users in Credentials database");
            using (IDbCommand command = connection.CreateCommand()) {
                // Added as a plain INTEGER. The ALTER adds no link to the Role table.
                command.CommandText = "ALTER TABLE [User] ADD COLUMN RoleId INTEGER";
                connection.ExecuteNonQuery(command, false);
            }
        }

        protected void AddRoleDescriptionColumn(ConnectionBase connection) {
            Trace.TraceWarning("Adding Column 'Description' to table Role in Credentials database");
            using (IDbCommand command = connection.CreateCommand()) {
                command.CommandText = "ALTER TABLE [Role] ADD COLUMN Description TEXT";
                connection.ExecuteNonQuery(command, false);
            }
        }

        /// <summary>
        /// Creates the tables inside the credentials database.
        /// </summary>
        protected virtual void CreateTables(ConnectionBase connection) {
            this.CreateUserTable(connection);
            this.CreateParkTable(connection);
            this.CreateMemberTable(connection);
            this.CreateGenericClaimTable(connection);
            this.CreateRoleTable(connection);
            this.CreateRolePermissionTable(connection);
            this.CreateUserPermissionTable(connection);
            this.CreateSettingsTable(connection);
        }

        /// <summary>
        /// Creates the User table with a serial Id key and a unique index ixu_user on
        /// NameCaseInsensitive. Because of that index, names that differ only in case, such as
        /// "Alice" and "ALICE", cannot both be stored once the lowercase copy is filled in. The
        /// table statement runs before the index statement because the index refers to the table.
        /// </summary>
        protected virtual void CreateUserTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            statement.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Serial), false);
            statement.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.String, 256), false);
            statement.Columns.Add("NameCaseInsensitive", new ColumnDefinition(DataTypeEnum.String, 256), true);
            statement.Columns.Add("Password", new ColumnDefinition(DataTypeEnum.String, 256), true);
            statement.Columns.Add("Salt", new ColumnDefinition(DataTypeEnum.String, 256), true);
            statement.Columns.Add("Description", new ColumnDefinition(DataTypeEnum.String, 512), true);
            statement.Columns.Add("Roles", new ColumnDefinition(DataTypeEnum.String, 512), true);
            statement.Columns.Add("Claims", new ColumnDefinition(DataTypeEnum.LongText), true);
            statement.Columns.Add("Preferences", new ColumnDefinition(DataTypeEnum.LongText), true);
            statement.Columns.Add("LastLogin", new ColumnDefinition(DataTypeEnum.DateTime), true);
            statement.Columns.Add("LastLogout", new ColumnDefinition(DataTypeEnum.DateTime), true);
            statement.Columns.Add("LastActivity", new ColumnDefinition(DataTypeEnum.DateTime), true);
            statement.Columns.Add("RoleId", new ColumnDefinition(DataTypeEnum.Integer), true);
            statement.PrimaryKeyColumns.Add("Id");
            statement.ObjectName = "User";
            CreateUniqueIndexStatementBase index = connection.CommandBuilder.CreateCreateUniqueIndex();
            index.Columns.Add("NameCaseInsensitive");
            index.IndexName = "ixu_user";
            index.ObjectName = "User";
            connection.ExecuteNonQuery(statement, false);
            connection.ExecuteNonQuery(index, false);
        }

        protected virtual void CreateParkTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            // The Park table has a serial key, and its unique index ixu_park on Name rejects two
            // parks with exactly the same stored name.
            statement.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Serial), false);
            statement.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.String, 256), false);
            statement.PrimaryKeyColumns.Add("Id");
            statement.ObjectName = "Park";
            CreateUniqueIndexStatementBase index = connection.CommandBuilder.CreateCreateUniqueIndex();
            index.Columns.Add("Name");
            index.IndexName = "ixu_park";
            index.ObjectName = "Park";
            connection.ExecuteNonQuery(statement, false);
            connection.ExecuteNonQuery(index, false);
        }

        protected virtual void CreateMemberTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            statement.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Serial), false);
            statement.Columns.Add("UserId", new ColumnDefinition(DataTypeEnum.Integer), false);
            statement.Columns.Add("ParkId", new ColumnDefinition(DataTypeEnum.Integer), false);
            statement.PrimaryKeyColumns.Add("Id");
            statement.ObjectName = "Member";
            // The unique index covers the UserId and ParkId pair, so a user can be linked to a
            // given park only once. One user can still belong to many parks.
            CreateUniqueIndexStatementBase index = connection.CommandBuilder.CreateCreateUniqueIndex();
            index.Columns.Add("UserId");
            index.Columns.Add("ParkId");
            index.IndexName = "ixu_member";
            index.ObjectName = "Member";
            connection.ExecuteNonQuery(statement, false);
            connection.ExecuteNonQuery(index, false);
        }

        protected virtual void CreateGenericClaimTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            // ClaimType is the primary key, so each claim type has at most one stored definition.
            // These strings are declared without a length.
            statement.Columns.Add("ClaimType", new ColumnDefinition(DataTypeEnum.String), false);
            statement.Columns.Add("Definition", new ColumnDefinition(DataTypeEnum.String), false);
            statement.PrimaryKeyColumns.Add("ClaimType");
            statement.ObjectName = "GenericClaim";
            connection.ExecuteNonQuery(statement, false);
        }

        protected virtual void CreateRoleTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            statement.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Serial), false);
            statement.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.String), false);
            statement.Columns.Add("Description", new ColumnDefinition(DataTypeEnum.LongText), true);
            statement.PrimaryKeyColumns.Add("Id");
            statement.ObjectName = "Role";
            connection.ExecuteNonQuery(statement, false);
        }

        protected virtual void CreateRolePermissionTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            // No primary key or index is declared, so the table itself does not stop two rows with
            // the same RoleId and Action.
            statement.Columns.Add("RoleId", new ColumnDefinition(DataTypeEnum.Integer), false);
            statement.Columns.Add("Action", new ColumnDefinition(DataTypeEnum.String), false);
            statement.Columns.Add("Permission", new ColumnDefinition(DataTypeEnum.Integer), false);
            statement.ObjectName = "RolePermission";
            connection.ExecuteNonQuery(statement, false);
        }

        protected virtual void CreateUserPermissionTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            // Like RolePermission, the table has no key. Uniqueness of UserId and Action is left
            // to the code that writes it, such as ExtendUserPermissions.
            statement.Columns.Add("UserId", new ColumnDefinition(DataTypeEnum.Integer), false);
            statement.Columns.Add("Action", new ColumnDefinition(DataTypeEnum.String), false);
            statement.Columns.Add("Permission", new ColumnDefinition(DataTypeEnum.Integer), false);
            statement.ObjectName = "UserPermission";
            connection.ExecuteNonQuery(statement, false);
        }

        protected virtual void CreateSettingsTable(ConnectionBase connection) {
            CreateTableStatementBase statement = connection.CommandBuilder.CreateCreateTable();
            // Key is the primary key, so there is one row per setting name.
            statement.Columns.Add("Key", new ColumnDefinition(DataTypeEnum.String, 50), false);
            statement.Columns.Add("Value", new ColumnDefinition(DataTypeEnum.String, 256), false);
            statement.PrimaryKeyColumns.Add("Key");
            statement.ObjectName = "Settings";
            connection.ExecuteNonQuery(statement, false);

            InsertStatementBase insert = connection.CommandBuilder.CreateInsert();
            insert.TableName = "Settings";
            insert.Values.Add("Key", new Constant("Version"));
            insert.Values.Add("Value", new Constant((new Version(0, 0, 0, 0)).ToString()));
            connection.ExecuteNonQuery(insert, false);
        }

        #endregion Methods
        #region Methods: version update

        /// <summary>
        /// Reads Settings.Value where Key is "Version" on its own connection. A null result falls
        /// through to 0.0.0.0. A stored value that System.Version cannot parse makes the
        /// constructor throw.
        /// </summary>
        private Version GetFileVersion() {
            using (ConnectionBase con = this.CreateConnection()) {
                SelectStatementBase select = con.CommandBuilder.CreateSelect();
                select.From.Add("Settings");
                select.Select.Add("Value");
                select.Where.And(new ConditionEqual(new Identifier("Key"), new Constant("Version")));
                object value = con.ExecuteScalar(select, false);
                if (value != null)
                    return new Version(value.ToString());
            }
            return new Version(0, 0, 0, 0);
        }

        /// <summary>
        /// Updates the existing Version row only. If that row is absent, the update simply affects
        /// no row.
        /// </summary>
        private void SetFileVersion(Version version) {
            using (ConnectionBase con = this.CreateConnection()) {
                UpdateStatementBase update = con.CommandBuilder.CreateUpdate();
                update.TableName = "Settings";
                update.Set.Add("Value", new Constant(version.ToString()));
                update.Where.And(new ConditionEqual(new Identifier("Key"), new Constant("Version")));

                con.ExecuteNonQuery(update, false);
            }
        }

        #endregion Public methods

        #region ICredentialsManager Members

        /// <summary>
        /// Resets -> setting the new password, user's password.
        /// </summary>
        /// <param name="username">User's username.</param>
        /// <param name="newPassword">User's new password.</param>
        /// <returns>True if the password changed successful, otherwise false.</returns>
        public virtual bool SetPassword(string username, string newPassword) {
            // Looks the user up through ConnectionHelper.GetUser and returns false if no user is
            // found. On success it replaces both Salt and Password, so each call gives the user a
            // new salt even when the password is unchanged. The new password is passed to the hash
            // as given, without any check.
            using (ConnectionBase connection = this.CreateConnection()) {
                User user = ConnectionHelper.GetUser(connection, username);
                if (user == null)
                    return false;
                user.Salt = SaltUtil.GenerateRandomSalt();
                user.Password = SaltUtil.GenerateSaltedHash(newPassword, user.Salt);
                ConnectionHelper.UpdatePasswordForUser(connection, user);
            }
            return true;
        }

        /// <summary>
        /// Changes the password
        /// </summary>
        /// <param name="username">User's username.</param>
        /// <param name="oldPassword">User's old password.</param>
        /// <param name="newPassword">User's new password.</param>
        /// <returns>True if the password changed successful, otherwise false.</returns>
        public virtual bool ChangePassword(string username, string oldPassword, string newPassword) {
            if (String.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");

            // The && short-circuits, so SetPassword runs only when the old password validates. A
            // wrong old password and an unknown user both return false.
            return this.ValidateUser(username, oldPassword) && this.SetPassword(username, newPassword);
        }

        /// <summary>
        /// Creates a user in the MemberManager.
        /// </summary>
        /// <param name="userToCreate">The user to be inserted.</param>
        /// <returns>Newly created user.</returns>
        public virtual User CreateUser(User userToCreate) {
            User createdUser = null;
            if (userToCreate == null) throw new ArgumentNullException("userToCreate");

            // Thrown with the parameter name "username" even though the check is on
            // userToCreate.Name.
            if (String.IsNullOrEmpty(userToCreate.Name)) throw new ArgumentNullException("username");

            String salt = SaltUtil.GenerateRandomSalt();
            // The caller's Password is taken as plain text and stored only as a salted hash with a
            // new salt.
            String saltedHashedPassword = SaltUtil.GenerateSaltedHash(userToCreate.Password, salt);

            // Only these fields are copied into a new User. The caller's object is not changed,
            // and fields not listed here, such as LastLogin or Preferences, are not passed to
            // InsertUser. NameCaseInsensitive uses ToLower, which follows the current culture.
            User newUser = new User
            {
                Name = userToCreate.Name,
                NameCaseInsensitive = userToCreate.Name.ToLower(),
                Password = saltedHashedPassword,
                Salt = salt,
                Description = userToCreate.Description,
                RoleId = userToCreate.RoleId,
                Roles = userToCreate.Roles,
                Claims = userToCreate.Claims,
            };
            // A new array is created from the caller's parks, and only when the caller supplies at
            // least one. Otherwise ServerParks keeps whatever the new User starts with.
            if (userToCreate.ServerParks != null && userToCreate.ServerParks.Length > 0)
                newUser.ServerParks = userToCreate.ServerParks.ToArray();

            using (ConnectionBase connection = this.CreateConnection()) {
                // The returned user is whatever InsertUser gives back, including any Id the
                // database assigns.
                createdUser = ConnectionHelper.InsertUser(connection, newUser);
            }
            return createdUser;
        }

        /// <summary>
        /// Updates a user in the MemberManager database.
        /// </summary>
        /// <param name="userToUpdate">User to update</param>
        public virtual void UpdateUser(User userToUpdate) {
            // The caller's object is changed here. NameCaseInsensitive is recomputed from Name
            // before saving. A null user or null Name throws a NullReferenceException before any
            // connection opens.
            userToUpdate.NameCaseInsensitive = userToUpdate.Name.ToLower();
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.UpdateUser(connection, userToUpdate);
            }
        }

        /// <summary>
        /// Deletes a user from the credentials database.
        /// </summary>
        /// <param name="username">User's username.</param>
        /// <returns>True if the user deletes successful, otherwise flase.</returns>
        public virtual bool DeleteUser(string username) {

            if (String.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");

            // An unknown user returns false without starting a transaction.
            using (ConnectionBase connection = this.CreateConnection()) {
                User user = ConnectionHelper.GetUser(connection, username);
                if (user != null) {
                    try {
                        // All three steps share this connection's transaction. Park memberships go
                        // first, the user's permissions are replaced by an empty list next, and
                        // the user row is deleted last.
                        connection.BeginTransaction();
                        DeleteMembersOf(connection, user);
                        ConnectionHelper.UpdateUserPermissions(connection, user.Id, new List<UserPermission>());
                        ConnectionHelper.DeleteUser(connection, user);
                        connection.CommitTransaction();
                    } catch (Exception) {
                        // Any exception rolls back all three steps and is turned into a false
                        // result. The exception itself is not passed on.
                        connection.RollbackTransaction();
                        return false;
                    }
                    return true;
                } else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes a server park
        /// </summary>
        /// <param name="parkName">Server park</param>
        /// <returns>True on successful delete, otherwise false</returns>
        public virtual bool DeleteServerPark(string parkName) {

            if (String.IsNullOrEmpty(parkName))
                throw new ArgumentNullException("serverpark");

            using (ConnectionBase connection = this.CreateConnection()) {
                // Loads every park and compares names case-insensitively in memory, so "North"
                // finds a park stored as "NORTH". If several parks match, only the first one is
                // deleted.
                Park park = (from p in ConnectionHelper.GetAllParks(connection)
                             where String.Compare(p.Name, parkName, true) == 0
                             select p).FirstOrDefault();
                if (park != null) {
                    try {
                        connection.BeginTransaction();
                        // Membership rows that point to the park are removed before the park row,
                        // in the same transaction.
                        DeleteParkMembers(connection, park);
                        DeletePark(connection, park);
                        connection.CommitTransaction();
                    } catch (Exception) {
                        connection.RollbackTransaction();
                        return false;
                    }
                    return true;
                } else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes every Member row for the user on the given connection, so the delete joins any
        /// transaction open on it. It returns true whenever ExecuteNonQuery reports zero or more
        /// rows.
        /// </summary>
        public static bool DeleteMembersOf(ConnectionBase connection, User user) {
            DeleteStatementBase statement = connection.CommandBuilder.CreateDelete();
            statement.TableName = "Member";
            statement.Where.Add(new ConditionEqual("UserId", new Constant(user.Id)));
            return connection.ExecuteNonQuery(statement, false) >= 0;
        }

        /// <summary>
        /// Deletes the park's Member rows on the caller's connection and returns nothing.
        /// </summary>
        public static void DeleteParkMembers(ConnectionBase connection, Park park) {
            DeleteStatementBase statement = connection.CommandBuilder.CreateDelete();
            statement.TableName = "Member";
            statement.Where.Add(new ConditionEqual("ParkId", new Constant(park.Id)));
            connection.ExecuteNonQuery(statement, false);
        }

        /// <summary>
        /// Removes the single Park row by Id on the caller's connection. Run it after
        /// DeleteParkMembers if membership rows should not be left pointing to the park.
        /// </summary>
        public static void DeletePark(ConnectionBase connection, Park park) {
            DeleteStatementBase statement = connection.CommandBuilder.CreateDelete();
            statement.TableName = "Park";
            statement.Where.Add(new ConditionEqual("Id", new Constant(park.Id)));
            connection.ExecuteNonQuery(statement, false);
        }

        /// <summary>
        /// Finding a list of matching users
        /// </summary>
        /// <param name="usernameToMatch">Username to search on.</param>
        /// <returns>A list of users.</returns>
        public virtual IList<User> FindUsersByName(String usernameToMatch) {
            // The match rule belongs to ConnectionHelper.FindUsers. This method only opens the
            // connection and passes the result back.
            IList<User> matches = null;
            using (ConnectionBase connection = this.CreateConnection()) {
                matches = ConnectionHelper.FindUsers(connection, usernameToMatch);
            }
            return matches;
        }

        /// <summary>
        /// Returns all created users.
        /// </summary>
        /// <returns>List of users.</returns>
        public virtual IList<User> GetAllUsers() {
            // Each call opens a new connection and reads all users. The migrations in this class
            // call it while another connection is still open.
            List<User> users = null;
            if (users == null) {
                using (ConnectionBase connection = this.CreateConnection()) {
                    users = ConnectionHelper.GetAllUsers(connection);
                }
            }
            return users;
        }

        /// <summary>
        /// Returns all created server parks.
        /// </summary>
        /// <returns>List of server parks.</returns>
        public virtual IList<Park> GetAllParks() {
            List<Park> parks = null;
            if (parks == null) {
                using (ConnectionBase connection = this.CreateConnection()) {
                    parks = ConnectionHelper.GetAllParks(connection);
                }
            }
            return parks;
        }

        /// <summary>
        /// Find a single user with the associated userName
        /// </summary>
        /// <param name="username">Username to search on.</param>
        /// <returns>The found user.</returns>
        public virtual User GetUser(string username) {
            // A single lookup through ConnectionHelper.GetUser per call. ValidateUser relies on
            // it, and it returns null when no user is found.
            User user = null;

            if (user == null) {
                using (ConnectionBase connection = this.CreateConnection()) {
                    user = ConnectionHelper.GetUser(connection, username);
                }
            }
            return user;
        }

        /// <summary>
        /// Find a single role.
        /// </summary>
        /// <param name="roleId">Number of role.</param>
        /// <returns>The found role.</returns>
        public virtual Role GetRole(long roleId) {
            Role role = null;

            using (ConnectionBase connection = this.CreateConnection()) {
                role = ConnectionHelper.GetRole(connection, roleId);
            }
            return role;
        }

        /// <summary>
        /// Find all available roles.
        /// </summary>
        /// <returns>List of all available roles.</returns>
        public virtual List<Role> GetRoles() {
            // The empty list is replaced by whatever ConnectionHelper.GetRoles returns.
            List<Role> roles = new List<Role>();
            using (ConnectionBase connection = this.CreateConnection()) {
                roles = ConnectionHelper.GetRoles(connection);
            }
            return roles;

        }

        /// <summary>
        /// Get list of permissions assigned to role.
        /// </summary>
        /// <param name="roleId">Number of role.</param>
        /// <returns>List with permissions.</returns>
        public virtual List<RolePermission> GetRolePermissions(long roleId) {
            // Returns the helper's list for the role id without any check on the id.
            List<RolePermission> rolePermissions = null;
            using (ConnectionBase connection = this.CreateConnection()) {
                rolePermissions = ConnectionHelper.GetRolePermissions(connection, roleId);
            }
            return rolePermissions;
        }

        /// <summary>
        /// ExtendUserPermissions reads the current list through this method before merging.
        /// </summary>
        public virtual List<UserPermission> GetUserPermissions(long userId) {
            List<UserPermission> userPermissions = null;
            using (ConnectionBase connection = this.CreateConnection()) {
                userPermissions = ConnectionHelper.GetUserPermissions(connection, userId);
            }
            return userPermissions;
        }

        public virtual void DeleteUserPermissions(long userId) {
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.DeleteUserPermissions(connection, userId);
            }
        }

        /// <summary>
        /// Create a new role.
        /// </summary>
        /// <param name="roleToCreate">Role element to create.</param>
        /// <returns>The newly created role.</returns>
        public virtual Role CreateRole(Role roleToCreate) {
            Role createRole = null;

            // Only the role object and its Name are checked before the insert. The returned role
            // is whatever InsertRole gives back.
            if (roleToCreate == null) {
                throw new ArgumentNullException("roleToCreate");
            }
            if (string.IsNullOrEmpty(roleToCreate.Name)) {
                throw new ArgumentNullException("Name");
            }

            using (ConnectionBase connection = this.CreateConnection()) {
                createRole = ConnectionHelper.InsertRole(connection, roleToCreate);
            }
            return createRole;
        }

        /// <summary>
        /// Updates a role.
        /// </summary>
        /// <param name="role">Role element.</param>
        /// <param name="rolePermissions">List with role permissions.</param>
        public virtual void UpdateRole(Role role, IEnumerable<RolePermission> rolePermissions) {

            // Both arguments must be non-null. The role and its permissions are handed together to
            // ConnectionHelper.UpdateRole on one connection.
            if (role == null) {
                throw new ArgumentNullException("role");
            }
            if (rolePermissions == null) {
                throw new ArgumentNullException("rolePermissions");
            }

            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.UpdateRole(connection, role, rolePermissions);
            }
        }

        public virtual void UpdateRolePermissions(long roleId, IEnumerable<RolePermission> rolePermissions) {
            // Only null is rejected. An empty sequence is passed through to the helper.
            if (rolePermissions == null) {
                throw new ArgumentNullException("rolePermissions");
            }
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.UpdateRolePermissions(connection, roleId, rolePermissions);
            }
        }

        /// <summary>
        /// Remove a role from the system.
        /// </summary>
        /// <param name="roleId">Role id to remove.</param>
        public virtual void DeleteRole(long roleId) {
            // Deletion goes through ConnectionHelper.DeleteRole with the role id alone.
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.DeleteRole(connection, roleId);
            }
        }

        public virtual void UpdateUserPermissions(long userId, IEnumerable<UserPermission> userPermissions) {
            // Only null is rejected. DeleteUser passes an empty list through the helper, so an
            // empty sequence is accepted.
            if (userPermissions == null) {
                throw new ArgumentNullException("userPermissions");
            }
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.UpdateUserPermissions(connection, userId, userPermissions);
            }
        }

        /// <summary>
        /// Validates a user.
        /// </summary>
        /// <param name="username">User's username.</param>
        /// <param name="password">User's password.</param>
        /// <returns>True if the user validates successful, otherwise false.</returns>
        public virtual bool ValidateUser(String username, String password) {
            if (String.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");

            bool valid = false;
            // The lookup uses a separate connection through GetUser. If no user is found, the
            // result stays false.
            User user = this.GetUser(username);
            if (user != null) {
                // Recomputes the hash from the supplied password and the stored salt, then
                // compares it with the stored hash using string equality. The password is never
                // compared with a stored plain value.
                valid = SaltUtil.GenerateSaltedHash(password, user.Salt).Equals(user.Password);
            }
            return valid;
        }

        public void CreateGenericClaim(GenericClaim claimToCreate) {
            // Both ClaimType and Definition must be non-empty, matching the NOT NULL columns of
            // GenericClaim. ClaimType is the table's primary key.
            if (claimToCreate == null) throw new ArgumentNullException("claimToCreate");
            if (string.IsNullOrEmpty(claimToCreate.ClaimType)) throw new ArgumentNullException("claimToCreate.ClaimType");
            if (string.IsNullOrEmpty(claimToCreate.Definition)) throw new ArgumentNullException("claimToCreate.Definition");
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.InsertGenericClaim(connection, claimToCreate);
            }
        }

        public void UpdateGenericClaim(GenericClaim claimToUpdate) {
            // The same checks as for creation apply before the update is passed to the helper.
            if (claimToUpdate == null) throw new ArgumentNullException("claimToUpdate");
            if (string.IsNullOrEmpty(claimToUpdate.ClaimType)) throw new ArgumentNullException("claimToUpdate.ClaimType");
            if (string.IsNullOrEmpty(claimToUpdate.Definition)) throw new ArgumentNullException("claimToUpdate.Definition");
            using (ConnectionBase connection = this.CreateConnection()) {
                ConnectionHelper.UpdateGenericClaim(connection, claimToUpdate);
            }
        }

        public GenericClaim GetGenericClaim(string claimType) {
            using (ConnectionBase connection = this.CreateConnection()) {
                // Returning from inside the using block still disposes the connection after the
                // helper result is obtained.
                return ConnectionHelper.GetGenericClaim(connection, claimType);
            }
        }

        public void ReportUserActivity(string userName) {
            using (ConnectionBase connection = this.CreateConnection()) {
                // Each report call opens one connection and leaves the recording to
                // ConnectionHelper.
                ConnectionHelper.ReportUserActivity(connection, userName);
            }
        }

        public void ReportUserLogin(string userName) {
            using (ConnectionBase connection = this.CreateConnection()) {
                // Like ReportUserActivity, this opens one connection per call and hands only the
                // user name to the helper.
                ConnectionHelper.ReportUserLogin(connection, userName);
            }
        }

        public void ReportUserLogout(string userName) {
            using (ConnectionBase connection = this.CreateConnection()) {
                // Follows the same one-connection-per-call pattern as the other report methods.
                ConnectionHelper.ReportUserLogout(connection, userName);
            }
        }

        #endregion ICredentialsManager Members
    }
}
