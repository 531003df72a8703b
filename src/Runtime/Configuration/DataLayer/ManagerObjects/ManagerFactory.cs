using System;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using System.IO;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects
{
    /// <summary>
    /// A factory to get all database managers.
    /// </summary>
    public class ManagerFactory : IManagerFactory
    {
        private readonly string _databaseConfigPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerFactory"/> class.
        /// </summary>
        /// <param name="filename">The filename of the sqlite3 database</param>
        public ManagerFactory(string filename)
        {
            // Check for file existence, if not exists, create the directory and then the file.
            bool isnew = false;
            // A missing file marks the database as new, so the manager creates the table instead
            // of checking it.
            if (!File.Exists(filename))
            {
                var dirname = Path.GetDirectoryName(filename);
                // If the filename has no directory part, nothing is created and the file is opened
                // relative to the current directory.
                if (!String.IsNullOrEmpty(dirname) && !Directory.Exists(dirname))
                {
                    Directory.CreateDirectory(dirname);
                }
                isnew = true;
            }
            // The connection is handed to the manager and kept open for the manager's whole
            // lifetime.
            SQLiteConnection conn = new SQLiteConnection(String.Format("Data Source={0};", filename), true);

            // The table is created or checked here, so a schema mismatch wipes the stored entries
            // as soon as the factory is built.
            InstrumentConfigurationInfoManager = new InstrumentConfigurationInfoManager(conn, isnew);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerFactory"/> class.
        /// </summary>
        public ManagerFactory()
            : this(new ConfigurationLogic().GetConfigurationDataFileName())
        {
        }

        /// <summary>
        /// Gets the instrument configuration info manager.
        /// </summary>
        /// <value>The instrument configuration info manager.</value>
        public IInstrumentConfigurationInfoManager InstrumentConfigurationInfoManager { get; private set; }
    }
}
