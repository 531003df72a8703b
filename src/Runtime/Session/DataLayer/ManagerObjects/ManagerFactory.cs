namespace PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects
{
    using System.IO;

    using PritaNor.Blaise.Data.DAL;

    /// <summary>
    /// Concrete implementation of the manager factory
    /// </summary>
    public class ManagerFactory : IManagerFactory
    {
        /// <summary>
        /// Local connection
        /// </summary>
        private ConnectionBase _connection;

        /// <summary>
        /// Database objects creator
        /// </summary>
        private SessionDatabaseObjectsCreator _databaseObjectsCreator;

        /// <summary>
        /// SessionInfoManager
        /// </summary>
        private SessionInfoManager _sessionInfoManager;

        /// <summary>
        /// Store a connection string for usage in threads
        /// </summary>
        private string _connectionString;
         
        /// <summary>
        /// Value containing whether the db is new
        /// </summary>
        private bool _isnew;

        private bool _isOldVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerFactory"/> class. 
        /// </summary>
        /// <param name="filename">
        /// The name of the database
        /// </param>
        /// <param name="isOldVersion">
        /// Whether the database uses the old layout.
        /// </param>
        /// <param name="isGeneralDataInterface">
        /// The is General Data Interface.
        /// </param>
        public ManagerFactory(string filename, bool isOldVersion = false, bool isGeneralDataInterface = false)
        {                    
            // The file name is inserted unquoted, so a name containing a semicolon would be read
            // as an extra connection-string key.
            this._connectionString = string.Format("data source={0}", filename);
            this._connection = new SQLiteConnection(this._connectionString, false);
            // Built with no mappings, so the manager works on the default "SessionData" table and
            // "ixu_session" index.
            this._databaseObjectsCreator = new SessionDatabaseObjectsCreator();
            // Checked before any connection opens, since opening may create the file and then it
            // would always look existing.
            this._isnew = !File.Exists(filename);
            this._isOldVersion = isOldVersion;
        }

        /// <summary>
        /// Gets the SessionInfoManager object
        /// </summary>
        public ISessionInfoManager SessionInfoManager
        {
            get
            {
                // Created lazily on first access and reused afterwards; the check is not
                // synchronized, so concurrent first calls could create two managers.
                if (this._sessionInfoManager == null)
                {
                    this._sessionInfoManager = new SessionInfoManager(this._connection, this._isnew, this._isOldVersion, this._databaseObjectsCreator);
                }

                return this._sessionInfoManager;
            }
        }
    }
}
