/*
 * Reads, writes and caches instrument configurations that a database stores as XML text, reaching
 * the database through a ManagerFactory whose file path comes from two app settings. Each
 * operation builds a new manager factory. Lookups by id or name check ConfigurationCache first; on
 * a miss they load the record, parse its Content with InstrumentConfiguration.ReadFromString and
 * cache the result under the key used. Writes serialize the configuration, insert or update the
 * record, clear cache entries under both id and name, then re-cache the re-read configuration
 * under the id. Lookups by location, by server park and for all instruments go to the database on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PritaNor.Blaise.Runtime.Configuration.DataLayer;
using PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects;
using PritaNor.Blaise.Shared.AssemblyConfiguration;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
    public class ConfigurationLogic : IInstrumentConfigurationLogic
	{
        internal const string _configurationDatabaseKey = "ConfigurationDatabase";
        internal const string _deployPathKey = "DeployFolder";

        /// <summary>
        /// Only the public setter assigns this; while it is null or empty,
        /// GetConfigurationDataFileName reads both app settings on each call.
        /// </summary>
        internal static string _configurationDataFileName;

        public static string ConfigurationDataFileName
        {
            get { return _configurationDataFileName; }
            set { _configurationDataFileName = value; }
        }

		/// <summary>
		/// Despite the name this is the process's entry assembly, not the caller's; it is what
		/// ConfigurationFileReader receives.
		/// </summary>
		internal virtual Assembly CallingAssembly
		{
            get { return Assembly.GetEntryAssembly(); }
		}

        /// <summary>
        /// Resolving the file name happens here, so a missing setting or deploy folder surfaces as
        /// an exception from any method that needs the database.
        /// </summary>
        public virtual IManagerFactory CreateManagerFactory()
        {
			return new ManagerFactory(GetConfigurationDataFileName());
		}

		public virtual IConfigurationFileReader CreateConfigurationFileReader()
		{
			return new ConfigurationFileReader(CallingAssembly);
		}

        // if cached filename is null: lookup configured data filename in config file
        internal virtual string GetConfigurationDataFileName()
        {
            if (!string.IsNullOrEmpty(ConfigurationDataFileName))
            {
                return ConfigurationDataFileName;
            }

	        IConfigurationFileReader reader = CreateConfigurationFileReader();
            string configDataFolder = reader.GetAppSettingsValue(_deployPathKey);
            string configDatabase = reader.GetAppSettingsValue(_configurationDatabaseKey);
			// Both settings must be present; if both are missing, the second assignment overwrites
			// the first, so the message names only ConfigurationDatabase.
			if (configDataFolder == null || configDatabase == null)
			{
				string message = string.Empty;
				if (configDataFolder == null)
				{
					message = string.Format("Appsetting [{0}] was not specified", _deployPathKey);
				}

				if (configDatabase == null)
				{
					message = string.Format("Appsetting [{0}] was not specified", _configurationDatabaseKey);
				}

				throw new Exception(message);
			}

			// Only the folder is checked; the database file itself may still be absent.
			if (!Directory.Exists(configDataFolder))
			{
				throw new IOException(string.Format("Configuration database path {0} does not exist", configDataFolder));
			}

			// For example, DeployFolder "D:\Deploy" and ConfigurationDatabase "config.db" give
			// "D:\Deploy\config.db".
			return Path.Combine(configDataFolder, configDatabase);
        }

        public IEnumerable<string> GetAllInstrumentNames()
        {
            return CreateManagerFactory().InstrumentConfigurationInfoManager.GetAllInstrumentNames();
        }

        /// <summary>
        /// Every record is parsed; a record with blank Content makes ReadFromString return null,
        /// and that null is added to the list.
        /// </summary>
        public IEnumerable<IInstrumentConfiguration> GetAllInstruments()
        {
            List<IInstrumentConfiguration> instruments = new List<IInstrumentConfiguration>();
            IEnumerable<IInstrumentConfigurationInfo> result = CreateManagerFactory().InstrumentConfigurationInfoManager.GetAllInstruments();
            foreach (IInstrumentConfigurationInfo info in result)
            {
                instruments.Add(InstrumentConfiguration.ReadFromString(info.Content));
            }

            return instruments;
        }

        /// <summary>
        /// Cache key is the id passed in.
        /// </summary>
        public IInstrumentConfiguration GetInstrumentConfiguration(string instrumentId)
        {
            try
            {
                InstrumentConfiguration result = GetConfigurationFromCache(instrumentId);

                if(result == null)
                {
                    IInstrumentConfigurationInfo info = CreateManagerFactory().InstrumentConfigurationInfoManager.GetInstrumentConfiguration(instrumentId);
                    if(info != null)
                    {
                        result = InstrumentConfiguration.ReadFromString(info.Content);
                    }

                    // Only found configurations are cached, so an unknown id queries the database
                    // on every call.
                    if(result != null)
                    {
                        SaveConfigurationInCache(instrumentId, result);
                    }
                }

                return result;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public IInstrumentConfiguration GetInstrumentConfigurationByName(string instrumentName)
        {
            try
            {
                // An empty name is rejected before the cache is touched; the ArgumentException
                // passes through the catch below unchanged in type.
                if (string.IsNullOrEmpty(instrumentName))
                {
                    throw new ArgumentException("No Instrument specified");
                }

                // Names and ids share one cache key space, so a name identical to some cached id
                // returns that id's entry.
                InstrumentConfiguration result = GetConfigurationFromCache(instrumentName);

                if (result == null)
                {
                    IInstrumentConfigurationInfo info = CreateManagerFactory().InstrumentConfigurationInfoManager.GetInstrumentConfigurationByName(instrumentName);
                    if (info != null)
                    {
                        result = InstrumentConfiguration.ReadFromString(info.Content);
                    }

                    if (result != null)
                    {
                        SaveConfigurationInCache(instrumentName, result);
                    }
                }

	            return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IInstrumentConfiguration GetInstrumentConfigurationByLocation(string surveyRoot, string startPageName)
        {
            InstrumentConfiguration result = null;
            // The start page is matched by bare file name, e.g. "Start.html" becomes "Start", the
            // same form SetInstrumentConfiguration stores.
            IInstrumentConfigurationInfo info = CreateManagerFactory().InstrumentConfigurationInfoManager.GetInstrumentConfigurationByLocation(surveyRoot, Path.GetFileNameWithoutExtension(startPageName));
            if (info != null)
            {
                result = InstrumentConfiguration.ReadFromString(info.Content);
            }

            return result;
        }

        internal virtual InstrumentConfiguration GetConfigurationFromCache(string instrumentId)
        {
            return ConfigurationCache.Instance.GetInstrumentConfiguration(instrumentId);
        }

        /// <summary>
        /// Resolving the data file name here can throw when settings are missing; an existing cache
        /// entry under the same key is kept, not replaced.
        /// </summary>
        internal virtual void SaveConfigurationInCache(string instrumentId, InstrumentConfiguration configuration)
        {
            ConfigurationCache.Instance.SetInstrumentConfiguration(instrumentId, configuration, GetConfigurationDataFileName());
        }

        /// <summary>
        /// Validates, saves to the database, then refreshes the cache, in that order; a failed save
        /// leaves the cache untouched.
        /// </summary>
        public void SetInstrumentConfiguration(IInstrumentConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // The cast throws InvalidCastException for any IInstrumentConfiguration that is not an
            // InstrumentConfiguration.
            if (!((InstrumentConfiguration)configuration).IsValid)
            {
                throw new ArgumentException("invalid configuration");
            }

            IInstrumentConfigurationInfoManager manager = CreateManagerFactory().InstrumentConfigurationInfoManager;

            // The id decides between insert and update.
            IInstrumentConfigurationInfo info = manager.GetInstrumentConfiguration(configuration.InstrumentId);
            if (info == null)
            {
                info = manager.ConstructInstrumentConfigurationInfo(
                                    configuration.InstrumentName,
                                    configuration.InstrumentId,
                                    configuration.ServerParkName,
                                    Path.GetFileNameWithoutExtension(configuration.StartPageFileName),
                                    configuration.SurveyRoot,
                                    configuration.WriteToString());
                manager.InsertInstrumentConfiguration(info);
            }
            else
            {
                // On update only SurveyRoot, StartPageName and Content change on the record; its
                // name, id and server park fields keep their stored values.
                info.SurveyRoot = configuration.SurveyRoot;
                info.StartPageName = Path.GetFileNameWithoutExtension(configuration.StartPageFileName);
                info.Content = configuration.WriteToString();
                manager.UpdateInstrumentConfiguration(info);
            }

            // set since version was assigned
            InstrumentConfiguration configurationStored = InstrumentConfiguration.ReadFromString(info.Content);
            // Invalidation is needed because SetInstrumentConfiguration in the cache never
            // replaces an existing key. Entries cached by name are cleared as well.
            ConfigurationCache.Instance.InvalidateInstrumentConfiguration(configuration.InstrumentId);
            if (!string.IsNullOrEmpty(configuration.InstrumentName))
            {
                ConfigurationCache.Instance.InvalidateInstrumentConfiguration(configuration.InstrumentName);
            }
            // Only the id key is re-filled; the name key fills again on the next
            // GetInstrumentConfigurationByName.
            SaveConfigurationInCache(configuration.InstrumentId, configurationStored);
        }

        public void DeleteInstrumentConfiguration(string instrumentId)
        {
            if (instrumentId == null)
            {
                throw new ArgumentNullException("instrumentId");
            }

            // Read first, through the cache, to learn the name before the record is gone; this
            // read may itself cache the entry under the id, which the invalidation below clears.
            IInstrumentConfiguration existing = GetInstrumentConfiguration(instrumentId);
            CreateManagerFactory().InstrumentConfigurationInfoManager.DeleteInstrumentConfiguration(instrumentId);
            // Clears the id key and any entry cached under the name.
            ConfigurationCache.Instance.InvalidateInstrumentConfiguration(instrumentId);
            if (existing != null && !string.IsNullOrEmpty(existing.InstrumentName))
            {
                ConfigurationCache.Instance.InvalidateInstrumentConfiguration(existing.InstrumentName);
            }
        }

        public virtual void DeactivateInstrument(string instrumentId)
        {
            SetInstrumentStatus(instrumentId, "Inactive");
        }

        public virtual void ActivateInstrument(string instrumentId)
        {
            SetInstrumentStatus(instrumentId, "Active");
        }

        /// <summary>
        /// An unknown id is a silent no-op. The change goes through SetInstrumentConfiguration, so
        /// the configuration must pass IsValid and both cache keys are refreshed.
        /// </summary>
        public virtual void SetInstrumentStatus(string instrumentId, string status)
        {
            IInstrumentConfigurationInfo info = CreateManagerFactory().InstrumentConfigurationInfoManager.GetInstrumentConfiguration(instrumentId);
            if (info != null)
            {
                InstrumentConfiguration existing = InstrumentConfiguration.ReadFromString(info.Content);
                existing.Status = status;
                SetInstrumentConfiguration(existing);
            }
        }

        internal virtual List<IInstrumentConfiguration> GetConfigurationsFromCache()
        {
            return ConfigurationCache.Instance.GetConfigurations();
        }

	    public IEnumerable<IInstrumentConfiguration> GetServerParkInstruments(string serverparkName)
	    {
			// The database is always read, since the cache may hold only some configurations of
			// this server group.
			var result = new List<IInstrumentConfiguration>();
			var serverparksInstruments = CreateManagerFactory().InstrumentConfigurationInfoManager.GetServerParkInstruments(serverparkName);
			foreach (IInstrumentConfigurationInfo info in serverparksInstruments)
			{
				InstrumentConfiguration configuration = InstrumentConfiguration.ReadFromString(info.Content);
				result.Add(configuration);
			}

			return result;
	    }
	}
}
