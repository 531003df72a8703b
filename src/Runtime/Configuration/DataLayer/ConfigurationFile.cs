/*
 * Lazily builds and caches the URI of a configuration file whose path is the executing assembly's
 * location with ".config" appended.
 */
using System;
using System.Reflection;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer
{
    /// <summary>
    /// This class is used to retrieve the configuration file
    /// </summary>
    internal static class ConfigurationFile
    {
        private static Uri _configurationFileUri;

        internal static Uri ConfigurationFileUri
        {
            get
            {
                if (_configurationFileUri != null) return _configurationFileUri;
                // Built on first access only; later reads return the cached Uri.
                _configurationFileUri = new Uri(Assembly.GetExecutingAssembly().Location + ".config");

                return _configurationFileUri;
            }
        }
    }
}
