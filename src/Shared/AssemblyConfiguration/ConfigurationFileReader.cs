 /*
  * Exposes application settings as a key/value collection taken from the shared
  * ServerConfigBase.Instance.Config singleton, and looks up single settings by key. Both
  * constructors read that same collection, whatever argument they are given.
  */
 using System;
using System.Reflection;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Shared.AssemblyConfiguration
{
    public interface IConfigurationFileReader
    {
        KeyValueConfigurationCollection AppSettings { get; }
        string GetAppSettingsValue(string key);
    }

    public class ConfigurationFileReader : IConfigurationFileReader
    {
        private string ConfigurationFile = string.Empty;

        public ConfigurationFileReader(Assembly callingAssembly)
        {
            _config = ServerConfigBase.Instance.Config;
        }
        public ConfigurationFileReader(string configFileName)
        {
            _config = ServerConfigBase.Instance.Config;
        }

        private static Uri _configurationFileUri;

        private KeyValueConfigurationCollection _config;

        public KeyValueConfigurationCollection AppSettings
        {
            get { return _config; }
        }

        /// <summary>
        /// Returns the stored value when the key is present; otherwise throws ApplicationException
        /// naming the key and ConfigurationFile, which here is always an empty string.
        /// </summary>
        public string GetAppSettingsValue(string key)
        {
            if (_config.ContainsKey(key))
                return _config[key];

            throw new ApplicationException(string.Format("AppSetting [{0}] not found in configuration {1}", key, ConfigurationFile));
        }

        internal static Uri GetCallingAssemblyConfigurationFileUri(Assembly callingAssembly)
        {
            return new Uri(callingAssembly.CodeBase + ".config");
        }
    }
}
