/*
 * Reads server park definitions through a deploy manager factory that is opened on a database
 * file. The path to that file comes from the static DatabaseFile when it is set. Otherwise it
 * comes from the entry assembly's configuration. Every public read builds a new factory, so it
 * picks up the current path. The factory, configuration reader and assembly are virtual, so a
 * subclass can substitute its own.
 */
using System;
using System.IO;
using System.Reflection;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Shared.AssemblyConfiguration;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer 
{
    public class ServerParkReadLogic
    {
        /// <summary>
        /// Shared by all instances; a non-empty value skips the configuration lookup entirely.
        /// </summary>
        public static string DatabaseFile { get; set; }
 
        public virtual Assembly CallingAssembly
        {
            get
            {
                return Assembly.GetEntryAssembly();
            }
        }
 
        public virtual IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }
 
        public virtual string GetDataBaseFile()
        {
            if (!string.IsNullOrEmpty(DatabaseFile))
                return DatabaseFile;
            IConfigurationFileReader fileReader = CreateConfigurationFileReader();
            string deployFolder = fileReader.GetAppSettingsValue("DeployFolder");
            string serverManagerDatabase = fileReader.GetAppSettingsValue("ServerManagerDatabase");
            // Joins the DeployFolder and ServerManagerDatabase settings, e.g. folder D:\Deploy and
            // name parks.db give D:\Deploy\parks.db.
            return Path.Combine(deployFolder, serverManagerDatabase);
        }
 
        public virtual IDeployManagerFactory CreateManagerFactory()
        {
            return new DeployManagerFactory(GetDataBaseFile(),false);
        }
 
 
        public IServerParkDefinition ReadServerParkDefinition(string nameOfDefinition)
        {
            IServerParkDefinitionManager defManager = CreateManagerFactory().ServerParkDefinitionManager;
            var serverParkDefinition = new ServerParkDefinition201603();
            // The manager fills the new definition and returns whether the name was found; if it
            // was not, the caller gets null.
            return defManager.GetServerParkDefinition(nameOfDefinition, serverParkDefinition) ? serverParkDefinition : null;
        }

        /// <summary>
        /// Returns the host part of the master address and sets port from it, or returns null with
        /// port -1.
        /// </summary>
        public string GetSTSServerName(out int port)
        {
            IServerParkDefinitionManager defManager = CreateManagerFactory().ServerParkDefinitionManager;
            var serverParkDefinition = new ServerParkDefinition201603();
            string masterAddress = defManager.GetMasterAddress();
            if (String.IsNullOrEmpty(masterAddress)) //no master address. Read first definition that has one.
            {
               // Falls back to the first stored definition whose MasterAddress is not empty.
               serverParkDefinition = defManager.GetAllServerParkDefinitions<ServerParkDefinition201603>().FirstOrDefault(p => !String.IsNullOrEmpty(p.MasterAddress));
                if (serverParkDefinition != null)
                    masterAddress = serverParkDefinition.MasterAddress;
            }
            if (!string.IsNullOrEmpty(masterAddress))
            {
                // Expects exactly host:port, so "srv01:8031" gives "srv01" and port 8031, while
                // "srv01" or "a:b:c" fall through to null.
                var splitted = masterAddress.Split(':');
                if (splitted.Length == 2 && int.TryParse(splitted[1], out port))
                    return splitted[0];
            }
            // Reached when no address exists or the port part does not parse; this overwrites the
            // 0 that a failed TryParse leaves.
            port = -1;
            return null;
        }

     
        public IEnumerable<IServerParkDefinition> ReadAllServerParkDefinitions()
        {
         return  CreateManagerFactory().ServerParkDefinitionManager.GetAllServerParkDefinitions<ServerParkDefinition201603> ();
        }
    }
}
