namespace PritaNor.Blaise.Shared.Util
{
    public class ServerConfig : ServerConfigBase
    {
        /// <summary>
        /// Reads the app settings of the running application. Like the ConfigurationFileReader
        /// constructors, it does not use its argument (its caller passes null).
        /// </summary>
        public ServerConfig(string configurationFileName)
            : base(System.Configuration.ConfigurationManager.AppSettings)
        {
        }
    }
}
