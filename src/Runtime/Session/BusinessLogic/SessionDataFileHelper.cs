using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Shared.Util;

using System;
using System.IO;
using System.Reflection;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    ///   Functionality to support selecting the session data source file.
    /// </summary>
    public class SessionDataFileHelper
    {
        internal const string _oldSessionDataFileName = @"RuntimeSessionData.db";
        internal const string _sessionDataFileName = @"RuntimeSessionData2.db";

        internal const string _deployFolderKey = "DeployFolder";
        internal const string _sessionDataInterfaceFileNameKey = "SessionDataInterfaceFile";

        /// <summary>
        /// Gets the calling assembly (could be overridden for test purposes).
        /// </summary>
        internal virtual Assembly CallingAssembly
        {
            get
            {
                return Assembly.GetEntryAssembly();
            }
        }

        /// <summary>
        /// Creates a configuration file reader (could be overridden for test purposes).
        /// </summary>
        /// <returns>Configuration File Reader</returns>
        internal virtual IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }

        public static string DeployPath { get; set; }
        private string GetSessionDataFileName(out bool isGeneralDataInterface, out string oldFileName)
        {
            oldFileName = String.Empty;
            string deployFolder = null; // used for legacy session data files

            // The deploy path is resolved once from the server configuration and reused after
            // that.
            if (SessionDataFileHelper.DeployPath == null)
            {
                SessionDataFileHelper.DeployPath = ServerConfigBase.Instance.GetAppRootFolder();
#pragma warning disable 162
                if (SessionDataFileHelper.DeployPath == null)
                {
                    string msg = String.Empty;
                    if (SessionDataFileHelper.DeployPath == null)
                        msg = String.Format("Appsetting [{0}] was not specified", _deployFolderKey);
                    throw new Exception(msg);
                }
#pragma warning restore 162
            }

            isGeneralDataInterface = false;

            string sessionDataFileName = null;

            // sessionDataFileName is always null here, so this branch always returns the default
            // path.
            if (String.IsNullOrEmpty(sessionDataFileName))
            {
                //construct the default full path name (deploy root + file name
                var sessionDataFileNamePath = Path.Combine(SessionDataFileHelper.DeployPath, _sessionDataFileName);
                // deployFolder is always null, so the legacy file move never runs.
                if (!File.Exists(sessionDataFileNamePath) && !String.IsNullOrEmpty(deployFolder))
                {
                    //try to move file when not available
                    oldFileName = Path.Combine(Path.Combine(deployFolder, FolderNames.Surveys), _sessionDataFileName);
                    if (File.Exists(oldFileName))
                    {
                        File.Move(oldFileName, sessionDataFileNamePath);
                    }
                }

                return sessionDataFileNamePath;
            }

            //construct the name based on the app setting file name
            isGeneralDataInterface = true;
            return Path.Combine(SessionDataFileHelper.DeployPath, sessionDataFileName);
        }

        internal static IInstrumentConfiguration GetInstrumentConfiguration(string instrumentId)
        {
            var cfgLogic = new ConfigurationLogic();

            IInstrumentConfiguration cfg = null;
            try
            {
                cfg = cfgLogic.GetInstrumentConfiguration(instrumentId);
                if (cfg == null)
                    throw new Exception(String.Format("No instrument configuration found for '{0}'", instrumentId));
            }
            catch (Exception)
            {
                // Any failure, including a missing configuration, is reported with this single
                // message.
                throw new Exception(String.Format("Unable to read instrument configuration for '{0}'", instrumentId));
            }
            return cfg;
        }

        internal static string GetInstrumentSessionDataFileName(string instrumentId, bool allowAlternative = true)
        {
            var instrumentConfig = GetInstrumentConfiguration(instrumentId);
            string currentFileName = instrumentConfig.SessionFileName;
            currentFileName = (currentFileName == null) ? String.Empty : currentFileName;

            string alternativeFileName;
            bool hasAlternative = _alternativeInstrumentDataInterfaces.TryGetValue(instrumentId, out alternativeFileName);
            alternativeFileName = (alternativeFileName == null) ? String.Empty : alternativeFileName;

            if (hasAlternative)
            {
                // Once the configuration names the alternative file itself, the alternative entry
                // is dropped as no longer needed.
                if (String.Equals(alternativeFileName, currentFileName.Trim(), StringComparison.OrdinalIgnoreCase))
                    RemoveAlternativeInstrumentSessionDataFileName(instrumentId); // configured data file input source for instrument was changed to the same filename as the alternative.
                else if (allowAlternative)
                    currentFileName = alternativeFileName; // use alternative when an instrument data copy operation was performed.
            }

            // Null means the default session data file under the deploy path.
            if (String.IsNullOrWhiteSpace(currentFileName))
            {
                return null; // use default file name in SessionDataFileHelper
            }

            return currentFileName;
        }

        internal static void SetAlternativeInstrumentSessionDataFileName(string instrumentId, string fileName)
        {
            _alternativeInstrumentDataInterfaces.AddOrUpdate(instrumentId,
                fileName,
                (key, existingVal) => { existingVal = fileName.Trim(); return existingVal; });
        }

        internal static string RemoveAlternativeInstrumentSessionDataFileName(string instrumentId)
        {
            string fileName;
            _alternativeInstrumentDataInterfaces.TryRemove(instrumentId, out fileName);
            return fileName;
        }

        private static System.Collections.Concurrent.ConcurrentDictionary<string, string> _alternativeInstrumentDataInterfaces
            = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

        /// <summary>
        ///   Creates a manager factory (default or using custom session data file).
        /// </summary>
        /// <param name="dataInterfaceFileName">
        ///   Custom input source for the session management data interface (or <c>null</c> for the default).
        /// </param>
        /// <returns>A new <see cref="ManagerFactory"/> instance.</returns>
        public virtual IManagerFactory CreateManagerFactory(string dataInterfaceFileName = null)
        {
            bool isGeneralDataInterface = false;
            string oldFileName;
            string fileName;
            if (String.IsNullOrEmpty(dataInterfaceFileName))
            {
                // Without a file name the default path is used; with one, the file is treated as a
                // general data interface.
                fileName = GetSessionDataFileName(out isGeneralDataInterface, out oldFileName);
            }
            else
            {
                fileName = dataInterfaceFileName;
                isGeneralDataInterface = true;
            }

            return new ManagerFactory(fileName, false, isGeneralDataInterface);
        }
    }


}
