/*
 * Works out the full path of the data file. The deploy folder is cached in the static DeployPath.
 * On first use it is filled from the server configuration's application root folder, and the fixed
 * file name is joined onto it.
 */
using System;
using PritaNor.Blaise.Shared.Util;
using System.IO;
using System.Reflection;
using PritaNor.Blaise.Shared.AssemblyConfiguration;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic
{
    public class CatiDataFileHelper 
    {
        internal const string _CatiDataFileName = "Cati.db";
        internal const string _deployFolderKey = "DeployFolder";
        internal const string _CatiDataInterfaceFileNameKey = "CatiDataInterfaceFile";

        /// <summary>
        /// GetEntryAssembly gives the process's entry assembly, whichever assembly makes the call,
        /// so the configuration reader is built over the host application.
        /// </summary>
        static internal Assembly CallingAssembly { get { return Assembly.GetEntryAssembly(); } }

        static internal IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }

        /// <summary>
        /// This is static, so one value is shared by every caller. Setting it before the first
        /// GetCatiDataFileName call skips the configuration lookup.
        /// </summary>
        static public string DeployPath
        {
            get;
            set;
        }

        internal static string GetCatiDataFileName(out bool isGeneralDataInterface)
        {
            // A null folder is resolved once from ServerConfigBase.Instance. An empty string
            // counts as set and is not looked up again.
            if (DeployPath == null)
            {
                DeployPath = ((ServerConfigBase)ServerConfigBase.Instance).GetAppRootFolder();

                if (DeployPath == null)
                {
                    string errMessage = string.Empty;
                    if (DeployPath == null)
                    {
                        errMessage = "Appsetting [" + _deployFolderKey + "] was not specified";
                    }
                    // This fails with a plain Exception naming the DeployFolder setting when the
                    // configuration also yields no folder.
                    throw new Exception(errMessage);
                }
            }
            isGeneralDataInterface = false;
            string r = null;
           
            if (string.IsNullOrEmpty(r))
            {
                // For example, with DeployPath "C:\Deploy" this returns "C:\Deploy\Cati.db", and
                // isGeneralDataInterface stays false.
                return Path.Combine(DeployPath, _CatiDataFileName);
            }
            isGeneralDataInterface = true;
            return Path.Combine(DeployPath, r);
        }
    }
}
