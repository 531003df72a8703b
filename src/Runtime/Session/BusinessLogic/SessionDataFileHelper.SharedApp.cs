/*
 * Works out which session database file a runtime session should open and builds the manager
 * factory over it. It also keeps a process-wide map of per-instrument alternative session data
 * file names. CreateManagerFactory uses an explicit data interface file name when one is given.
 * Otherwise it asks GetSessionDataFileName for the default database path, which resolves
 * DeployPath from server configuration on first use and keeps it. GetInstrumentSessionDataFileName
 * reads the configured session file name, lets a registered alternative override it, and drops the
 * alternative once it matches the configured name again.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    public class SessionDataFileHelper
    {
        internal const string _oldSessionDataFileName = "RuntimeSessionData.db";
        internal const string _sessionDataFileName = "RuntimeSessionData2.db";
        internal const string _deployFolderKey = "DeployFolder";
        internal const string _sessionDataInterfaceFileNameKey = "SessionDataInterfaceFile";
        /// <summary>
        /// Keyed by instrument id. Because it is static and concurrent, every instance and thread
        /// sees the same alternatives.
        /// </summary>
        private static ConcurrentDictionary<string, string> _alternativeInstrumentDataInterfaces =
            new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Virtual so a subclass can supply another assembly; the configuration reader below is
        /// bound to whatever this returns.
        /// </summary>
        internal virtual Assembly CallingAssembly
        {
            get { return Assembly.GetEntryAssembly(); }
        }

        internal virtual IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }

        /// <summary>
        /// Once set, by a caller or by the first GetSessionDataFileName call, the server config
        /// lookup is skipped.
        /// </summary>
        public static string DeployPath { get; set; }

        private string GetSessionDataFileName(out bool isGeneralDataInterface, out string oldFileName)
        {
            oldFileName = string.Empty;
            string oldInstalationPath = null;
            // Lazily fills DeployPath from the server configuration's app root folder; if that is
            // still null, it throws an error naming the DeployFolder setting.
            if (DeployPath == null)
            {
                DeployPath = ((ServerConfigBase)ServerConfigBase.Instance).GetAppRootFolder();
                if (DeployPath == null)
                {
                    string error = string.Empty;
                    if (DeployPath == null)
                    {
                        error = string.Format("Appsetting [{0}] was not specified", _deployFolderKey);
                    }
                    throw new Exception(error);
                }
            }

            isGeneralDataInterface = false;
            string sessionDataInterfaceFileName = null;
            if (string.IsNullOrEmpty(sessionDataInterfaceFileName))
            {
                // Default result is RuntimeSessionData2.db under DeployPath, flagged as not being
                // a general data interface.
                var fileName = Path.Combine(DeployPath, _sessionDataFileName);
                if (!File.Exists(fileName) && !string.IsNullOrEmpty(oldInstalationPath))
                {
                    oldFileName = Path.Combine(Path.Combine(oldInstalationPath, FolderNames.Surveys), _sessionDataFileName);
                    if (File.Exists(oldFileName))
                    {
                        File.Move(oldFileName, fileName);
                    }
                }
                return fileName;
            }

            isGeneralDataInterface = true;
            return Path.Combine(DeployPath, sessionDataInterfaceFileName);
        }

        internal static IInstrumentConfiguration GetInstrumentConfiguration(string instrumentId)
        {
            var logic = new ConfigurationLogic();
            IInstrumentConfiguration result = null;
            // Any failure, including the null-result exception thrown inside this try, is replaced
            // by one "Unable to read" exception and the original is discarded.
            try
            {
                result = logic.GetInstrumentConfiguration(instrumentId);
                if (result == null)
                {
                    throw new Exception(string.Format("No instrument configuration found for '{0}'", instrumentId));
                }
            }
            catch (Exception)
            {
                throw new Exception(string.Format("Unable to read instrument configuration for '{0}'",
                    instrumentId));
            }

            return result;
        }


        /// <summary>
        /// Example: configured "S.bdix" with alternative "t.bdix" returns "t.bdix" when
        /// allowAlternative is true and "S.bdix" when false; with alternative "s.bdix" the entry is
        /// removed and "S.bdix" returned.
        /// </summary>
        internal static string GetInstrumentSessionDataFileName(string instrumentId, bool allowAlternative = true)
        {
            var result = GetInstrumentConfiguration(instrumentId).SessionFileName;
            result = (result == null) ? string.Empty : result;

            string alternative;
            var hasAlternative = _alternativeInstrumentDataInterfaces.TryGetValue(instrumentId, out alternative);
            alternative = (alternative == null) ? string.Empty : alternative;
            if (hasAlternative)
            {
                // Only the configured name is trimmed and case is ignored; an alternative equal to
                // it is redundant, so it is removed from the shared map.
                if (string.Equals(alternative, result.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    RemoveAlternativeInstrumentSessionDataFileName(instrumentId);
                }
                else if(allowAlternative)
                {
                    result = alternative;
                }
            }

            // An empty or whitespace-only name, configured or alternative, becomes null.
            if (string.IsNullOrWhiteSpace(result))
            {
                return null;
            }
            return result;
        }

        internal static void SetAlternativeInstrumentSessionDataFileName(string instrumentId, string fileName)
        {
            Trace.TraceInformation(string.Format("Alternative SessionDataFileName '{0}' set for instrument '{1}'",
                fileName, instrumentId));
            // A new entry stores fileName as passed, while replacing an existing entry stores it
            // trimmed.
            _alternativeInstrumentDataInterfaces.AddOrUpdate(instrumentId,
                fileName,
                (key, existingVal) =>
                {
                    existingVal = fileName.Trim();
                    return existingVal;
                });
        }

        internal static string RemoveAlternativeInstrumentSessionDataFileName(string instrumentId)
        {
            string result;
            // With no registered alternative, result stays null, so both the trace and the return
            // value show null.
            _alternativeInstrumentDataInterfaces.TryRemove(instrumentId, out result);
            Trace.TraceInformation(string.Format("Alternative SessionDataFileName '{0}' removed for instrument '{1}'",
                result, instrumentId));
            return result;
        }

        public virtual IManagerFactory CreateManagerFactory(string dataInterfaceFileName = null)
        {
            // Get the file name that should be used for the Session database:
            var isGeneralDataInterface = false;
            string oldDataFileName;
            string sessionDataFileName;

            // An explicit name is used as given and marked as a general data interface; otherwise
            // the default path is resolved, which can throw when no deploy folder is known.
            if (string.IsNullOrEmpty(dataInterfaceFileName))
            {
                sessionDataFileName = GetSessionDataFileName(out isGeneralDataInterface, out oldDataFileName);
            }
            else
            {
                sessionDataFileName = dataInterfaceFileName;
                isGeneralDataInterface = true;
            }

            return new ManagerFactory(sessionDataFileName, false, isGeneralDataInterface);
        }
    }

}
