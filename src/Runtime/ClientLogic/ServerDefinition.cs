/*
 * Read-only description of a server endpoint (name, port, role, binding), built either from
 * deployment endpoint info or by copying another definition. With localhost substitution enabled,
 * a server name equal to this machine's host name becomes "localhost"; the host name is looked up
 * once and cached for all instances.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using IEndPointInfo = PritaNor.Blaise.Administer.DataContract.Deploy.IEndPointInfo;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    internal class ServerDefinition : IServerDefinition
    {
        private string _serverName;
        private int _port;
        private string _role;

        # region Static members

        private static string _localMachineName;

        private static string LocalMachineName
        {
            get
            {
                if (_localMachineName == null)
                {
                    try {
                        _localMachineName = Dns.GetHostName ();
                    } catch {
                        // Storing an empty string caches the failure, so the lookup is not retried
                        // and the constructor then never substitutes localhost.
                        _localMachineName = string.Empty;
                    }
                }
                return _localMachineName;
            }
        }
        #endregion

        #region Constructors

        internal ServerDefinition(IEndPointInfo info)
            : this(info, false)
        {
        }

        internal ServerDefinition(IEndPointInfo info, bool useLocalHost)
        {
            _serverName = info.ServerName;
            // The comparison ignores case, so endpoint "SRV01" on host "srv01" becomes
            // "localhost"; with useLocalHost false, or either name empty, the name is kept.
            if (useLocalHost && !String.IsNullOrEmpty(LocalMachineName) && !String.IsNullOrEmpty(_serverName) && LocalMachineName.Equals(_serverName, StringComparison.OrdinalIgnoreCase))
                _serverName = "localhost";

            _role = info.Name;
            _port = info.Port;

            // Check whether this is using https.
            string binding = "http";
            // Endpoint info that does not implement IHasBinding keeps the "http" default.
            if (info is Administer.DataContract.Deploy.IHasBinding)
                binding = (info as Administer.DataContract.Deploy.IHasBinding).Binding;

            Binding = binding;
        }

        internal ServerDefinition(IServerDefinition def)
        {
            _serverName = def.ServerName;
            _role = def.Role;
            _port = def.Port;
            Binding = def.Binding;
        }
        #endregion

        #region Implementation

        public string ServerName
        {
            get { return _serverName; }
        }

        public int Port
        {
            get { return _port; }
        }

        public string Role
        {
            get { return _role; }
        }

        public string Binding
        {
            get;
            private set;
        }
        #endregion
    }
}
