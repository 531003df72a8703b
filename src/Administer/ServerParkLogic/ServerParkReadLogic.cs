using System;
using System.Reflection;
using System.IO;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Shared.AssemblyConfiguration;

namespace PritaNor.Blaise.Administer.ServerParkLogic
{
    /// <summary>
    /// Reads server park data from the deployment database, using either an explicit file or the
    /// paths in the entry assembly's configuration.
    /// </summary>
    class ServerParkReadLogic
    {
        public static string DatabaseFile { get; set; } //make it possible for the DLL to be used for not-SequenceManager usage (Unit Test for instance)

        public virtual Assembly CallingAssembly
        {
            // GetEntryAssembly can be null when there is no managed entry point, so tests should
            // set DatabaseFile or override this member.
            get { return Assembly.GetEntryAssembly(); }
        }

        public virtual IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }

        public virtual string GetDataBaseFile()
        {
            //make it possible for the DLL to be used for not-SequenceManager usage (Unit Test for instance)
            if (!string.IsNullOrEmpty(DatabaseFile))
                return DatabaseFile;

            //use the file defined in the config file of the exe
            var config = CreateConfigurationFileReader();
            var deployFolder = config.GetAppSettingsValue("DeployFolder");
            string databaseName = config.GetAppSettingsValue("ServerManagerDatabase");
            // The database lies in the Settings folder of DeployFolder, where the deploy logic and
            // the server manager keep it: DeployFolder "C:\d" and ServerManagerDatabase "park.db" give
            // "C:\d\Settings\park.db".
            return Path.Combine(deployFolder, "Settings", databaseName);
        }

        public virtual IDeployManagerFactory CreateManagerFactory()
        {
            return new DeployManagerFactory(GetDataBaseFile(), false);
        }


        public IServerParkDefinition ReadServerParkDefinition(string nameOfDefinition)
        {
            IServerParkDefinitionManager serverparkDefinitionManager = CreateManagerFactory().ServerParkDefinitionManager;
            var serverParkDefinition = new ServerParkDefinition201603();
            bool result = serverparkDefinitionManager.GetServerParkDefinition(nameOfDefinition, serverParkDefinition);
            // Returns null when the manager reports that no definition with that name exists.
            return result ? serverParkDefinition : null;
        }

        /// <summary>
        /// Expects "host:port". Anything with no colon, more than one colon or a non-numeric port
        /// gives null and a port of -1.
        /// </summary>
        public string GetSTSServerName(out int port)
        {
            IServerParkDefinitionManager serverparkDefinitionManager = CreateManagerFactory().ServerParkDefinitionManager;
            var serverParkDefinition = new ServerParkDefinition201603();

            string serverAddress = serverparkDefinitionManager.GetMasterAddress();
            if (!string.IsNullOrEmpty(serverAddress))
            {
                string[] bits = serverAddress.Split(':');
                if (bits.Length == 2 && int.TryParse(bits[1], out port))
                {
                    return bits[0];
                }
            }

            port = -1;
            return null;
        }
    }
}
