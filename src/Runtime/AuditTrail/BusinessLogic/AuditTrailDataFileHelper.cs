/*
 * Works out which data store file audit-trail data goes to, and builds the ManagerFactory that
 * opens it. The default file is AuditTrailData.db in a deploy folder, taken from DeployPath or, if
 * that is unset, from the server configuration's app root. An instrument can name its own file in
 * its instrument configuration. Callers pass that name, or null, to CreateManagerFactory.
 * GetEventInfoDataManager and GetSessionInfoDataManager each build a new factory on every call and
 * return one of its managers.
 */
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using System;
using System.IO;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using System.Reflection;
using PritaNor.Blaise.Shared.Util;
using ConfigurationManager = PritaNor.Blaise.Shared.Util.ConfigurationManager;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    public class AuditTrailDataFileHelper
    {
        internal const string _auditTrailDataFileName = "AuditTrailData.db";
        internal const string _deployFolderKey = "DeployFolder";
        internal const string _auditTrailDataInterfaceFileNameKey = "AuditTrailDataInterfaceFile";

        /// <summary>
        /// GetEntryAssembly is called on each read, so this names the process's entry assembly
        /// rather than this library.
        /// </summary>
        internal static System.Reflection.Assembly CallingAssembly
        {
            get { return Assembly.GetEntryAssembly(); }
        }

        internal static IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }

        /// <summary>
        /// Cached deploy folder: the first lookup fills it from the server configuration and later
        /// calls reuse it. Setting it beforehand skips that lookup.
        /// </summary>
        public static string DeployPath { get; set; }
        
        internal static string GetAuditTrailDataFileName(out bool isGeneralDataInterface)
        {
            if (DeployPath == null)
            {
                DeployPath = ServerConfigBase.Instance.GetAppRootFolder();

                // With no app root available either, this fails with an exception that names the
                // DeployFolder setting.
                if (DeployPath == null)
                {
                    var message = String.Empty;
                    if (DeployPath == null)
                    {
                        message = String.Format("Appsetting [{0}] was not specified", _deployFolderKey);
                    }
                    throw new Exception(message);
                }
            }

            isGeneralDataInterface = false;
            String val = null;
          
              
            if (string.IsNullOrEmpty(val))
            {
                // The result is the deploy folder joined with the default name, so folder D gives
                // D\AuditTrailData.db, and the flag stays false.
                return Path.Combine(DeployPath, _auditTrailDataFileName);
            }
            isGeneralDataInterface = true;
            return Path.Combine(DeployPath, val);
        }

        internal static IInstrumentConfiguration GetInstrumentConfiguration(Guid instrumentId)
        {
            ConfigurationLogic cfLogic = new ConfigurationLogic();
            IInstrumentConfiguration instrumentConfiguration = null;
            try
            {
                instrumentConfiguration = cfLogic.GetInstrumentConfiguration(instrumentId.ToString());
                if (instrumentConfiguration == null)
                {
                    throw new Exception("No instrument configuration found for " + instrumentId);    
                }
            }
            catch(Exception)
            {
                // Every failure leaves as this one exception, including the null result that the
                // try block turned into an exception.
                throw new Exception(string.Format("Unable to read instrument configuration for {0}", instrumentId));
            }
            return instrumentConfiguration;
        }

        internal static string GetInstrumentAuditTrailDataFileName(Guid instrumentId)
        {
            string fileName = GetInstrumentConfiguration(instrumentId).AuditTrailFileName;
            // A blank or whitespace-only name becomes null, and callers treat null as the default
            // store.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }
            return fileName;
        }

        internal static IManagerFactory CreateManagerFactory(string dataInterfaceFileName = null)
        {
            string fileName;
            bool isGeneralDataStore = false;
            if (String.IsNullOrEmpty(dataInterfaceFileName))
            {
                fileName = GetAuditTrailDataFileName(out isGeneralDataStore);
            }
            else
            {
                // An explicit name is used as given, not joined with DeployPath, and is flagged as
                // a general data store.
                fileName = dataInterfaceFileName;
                isGeneralDataStore = true;
            }
            return new ManagerFactory(fileName, isGeneralDataStore);
        }

        internal static IEventInfoManager GetEventInfoDataManager(string dataInterfaceFileName)
        {
            IManagerFactory factory = CreateManagerFactory(dataInterfaceFileName);
            return factory.EventInfoManager;
        }

        internal static ISessionInfoManager GetSessionInfoDataManager(string dataInterfaceFileName)
        {
            IManagerFactory factory = CreateManagerFactory(dataInterfaceFileName);
            return factory.SessionInfoManager;
        }
    }
}
