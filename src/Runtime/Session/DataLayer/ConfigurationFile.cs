using System;

namespace PritaNor.Blaise.Runtime.Session.DataLayer
{
    /// <summary>
    /// Represents the configuration file and all information that is related to it.
    /// At the moment everything is linked to <see cref="System.Reflection.Assembly.GetExecutingAssembly"/>.
    /// </summary>
    static class ConfigurationFile
    {

        /// <summary>
        /// Cached after the first read, so the path is built once per process.
        /// </summary>
        private static Uri _configurationFileUri;
        /// <summary>
        /// Obtains the <see cref="Uri"/> that represents the location of the configuration file used by this 
        /// library. The default one relies in the executing assembly's .config.
        /// </summary>
        internal static Uri ConfigurationFileUri
        {
            get
            {
                if (_configurationFileUri == null)
                {
                    var assembly=System.Reflection.Assembly.GetExecutingAssembly();
                    if (null == assembly)
                    {
                        throw new NullReferenceException("Executing assembly was null in Runtime.Session.DataLayer.ConfigurationFile");
                    }
                    // The path is the executing assembly's location with ".config" appended, e.g.
                    // "Session.dll" gives "Session.dll.config".
                    _configurationFileUri=new Uri(assembly.Location+".config");
                }

                return _configurationFileUri;
            }
        }
    }
}
