using PritaNor.Blaise.Shared.Util;
using System.Runtime.InteropServices;

namespace PritaNor.Blaise.Shared.App
{
    [ComVisible(false)]
    public class RemoteServer
    {
        private int _adminPort;

        public RemoteServer()
        {
        }

        public RemoteServer(string address, int port, int adminPort)
        {
            Address = address;
            Port = port;
            AdminPort = adminPort;
        }

        #region Properties

        public string Address { get; set; }

        public int Port { get; set; }

        public int AdminPort
        {
            get { return _adminPort; }
            // Zero or negative values fall back to 8031, so AdminPort = 0 stores 8031; the default
            // constructor never calls this setter, so the port stays 0 there.
            set { _adminPort = value > 0 ? value : 8031; }
        }

        public string Url
        {
            get { return string.Format(ConfigurationManager.ExternalBinding + "://{0}:{1}", Address, Port); }
        }

        public string AdminUrl
        {
            get { return string.Format(ConfigurationManager.ExternalBinding + "://{0}:{1}", Address, AdminPort); }
        }
        #endregion

        public override string ToString()
        {
            return Url;
        }
    }

    
}
