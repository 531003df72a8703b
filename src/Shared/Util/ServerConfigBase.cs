using System.Collections.Specialized;
using System.IO;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// The folders and database files of this installation, from the app settings DeployFolder,
    /// ServerManagerDatabase and ConfigurationDatabase.
    /// </summary>
    public abstract class ServerConfigBase
    {
        private static ServerConfig _instance;

        /// <summary>
        /// Reads the app settings of the running application on first use.
        /// </summary>
        public static ServerConfig Instance
        {
            get { return _instance ?? (_instance = new ServerConfig(null)); }
        }

        protected ServerConfigBase(NameValueCollection appSettings)
        {
            Config = new KeyValueConfigurationCollection(appSettings);
        }

        public KeyValueConfigurationCollection Config { get; private set; }

        /// <summary>
        /// The "Settings" folder below DeployFolder, which holds the databases of this machine, as a
        /// full path (ServerManagerComponent combines it with the database names, which start with it); null when
        /// DeployFolder is not set.
        /// </summary>
        public string GetAppRootFolder()
        {
            string deployFolder = Config["DeployFolder"];
            return deployFolder == null ? null : Path.GetFullPath(Path.Combine(deployFolder, FolderNames.Settings));
        }

        /// <summary>
        /// Surveys of the local server park are installed in folders below the application root
        /// (the root folder that the server manager gives the park).
        /// </summary>
        public string GetSurveysRootFolder()
        {
            return GetAppRootFolder();
        }

        /// <summary>
        /// Full name of the server manager database; for an instrument, the copy in its survey folder.
        /// </summary>
        /// <param name="instrumentName">null for the database of this machine</param>
        public string GetServerManagerDatabaseFileName(string instrumentName = null)
        {
            if (instrumentName == null)
                return Path.Combine(GetAppRootFolder(), Config["ServerManagerDatabase"]);
            return Path.Combine(GetSurveysRootFolder(), instrumentName, Config["ServerManagerDatabase"]);
        }

        /// <summary>
        /// Full name of the runtime configuration database.
        /// </summary>
        public string GetRuntimeConfigurationFileName()
        {
            return Path.Combine(GetAppRootFolder(), Config["ConfigurationDatabase"]);
        }
    }
}
