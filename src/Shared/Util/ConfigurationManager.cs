using System.Collections.Specialized;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// The app settings of the running application, and the server that the client connects to.
    /// The connection settings start from the app settings of the same names and can then be
    /// changed (the user's preferences, the host of a survey).
    /// </summary>
    public static class ConfigurationManager
    {
        static ConfigurationManager()
        {
            HostAddress = AppSettings["HostAddress"];
            ExternalBinding = AppSettings["ExternalBinding"];
            ExternalCommunicationPort = ReadInt("ExternalCommunicationPort");
            ManagementCommunicationPort = ReadInt("ManagementCommunicationPort");
            ConnectionTimeout = ReadInt("ConnectionTimeout");
        }

        public static NameValueCollection AppSettings
        {
            get { return System.Configuration.ConfigurationManager.AppSettings; }
        }

        /// <summary>
        /// Rereads the section from the configuration file on its next use.
        /// </summary>
        public static void RefreshSection(string sectionName)
        {
            System.Configuration.ConfigurationManager.RefreshSection(sectionName);
        }

        public static ServerConfig Instance
        {
            get { return ServerConfigBase.Instance; }
        }

        public static string HostAddress { get; set; }

        public static string ExternalBinding { get; set; }

        public static int ExternalCommunicationPort { get; set; }

        public static int ManagementCommunicationPort { get; set; }

        public static int ConnectionTimeout { get; set; }

        // A setting that is missing or not a number gives 0.
        private static int ReadInt(string key)
        {
            int value;
            int.TryParse(AppSettings[key], out value);
            return value;
        }
    }
}
