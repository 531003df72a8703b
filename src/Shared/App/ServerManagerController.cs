using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.ServerManagerComponent;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Administer.Deploy.ClientProxy;
using System.Security;
using PritaNor.Blaise.Administer.Deploy.ClientProxy.Async;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using System.IO;


namespace PritaNor.Blaise.Shared.App
{
    /// <summary>
    /// Keeps the in-memory list of server parks and mirrors it into the local ServerManager
    /// database. Every park written locally is first reduced to a local server plus at most one
    /// data server.
    /// </summary>
    public class ServerManagerController
    {
        #region VARIABLES
        #region PRIVATE
        /// <summary>
        /// Both in standalone and connected version of ServerManagerController, there is
        /// a ServerManagerImplementation object, i.e., a ServerManager Component.
        /// <para/>
        /// In standalone mode, the Server Manager component works locally against a local
        /// database and all methods for handling server parks are available.
        /// In this mode the database file can be shared with all initialize computers in the LAN
        /// by copying the data/ServerManager files from one computer to another.
        /// <para/>
        /// In connected version, method 'Connect' must be called to connect with a
        /// ServerManager service. The server park related methods are redirected to the
        /// server and the method calls are synchronized. The username/password must be
        /// that of an admin of the remote Blaise server.
        ///  <para/>
        /// This means that the code (except the initialize section) does not use
        /// ServerManagerImplementation directly as this can be local or a proxy.
        /// This means that during runtime the type of object can change!
        /// </summary>
        private ServerManagerImplementation _serverManager = new ServerManagerImplementation();
        #endregion


        #region PUBLIC
        /// <summary>
        /// This attribute holds the list of server parks connected with this
        /// Server Manager Controller.
        /// </summary>
        public IServerParkDefinition[] ServerParks;
        #endregion
        #endregion


        #region EVENTS
        /// <summary>
        /// This event is toggled when the list of server parks is available.
        /// </summary>
        public event EventHandler<GetAllServerParkDefinitionsCompletedEventArgs> OnGetAllServerParksready;
        #endregion


        #region METHODS
        // This region contains the methods exposed to the UI classes, whether
        // these methods work with a ServerManagerProxy or with a ServerManagerImplementation.
        #region PUBLIC
        /// <summary>
        /// Create a synchronous proxy to the DeployService of the connected ServerManager.
        /// </summary>
        /// <returns></returns>
        public DeployServiceClientProxy CreateDeployProxy()
        {
            return _serverManager.CreateDeployProxy();
        }


        /// <summary>
        /// Create an asynchronous proxy to the DeployService of the connected ServerManager.
        /// </summary>
        /// <returns></returns>
        public DeployServiceClientSuperProxy CreateDeployProxyAsync()
        {
            return _serverManager.CreateDeployProxyAsync();
        }


        /// <summary>
        /// The binding used by the ServerManager component.
        /// </summary>
        public string Binding
        {
            get
            {
                return _serverManager.Binding;
            }
            set
            {
                _serverManager.Binding = value;
            }
        }


        /// <summary>
        /// Connect to a remote ServerManager instance identified by a
        /// particular binding. The latter is a concatenation of
        /// protocol, host, port and suffix as defined in lib Blaise.Shared.Util
        /// static class 'ServerConfigBase'
        /// </summary>
        /// <param name="binding"></param>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public ConnectionResult Connect(string binding, string host, int port, string userName, SecureString password)
        {
            _serverManager.Binding = binding;
            return _serverManager.Connect(host, port, userName, password, false, false, false);
        }


        /// <summary>
        /// Load the server parks from the proxy or directly from the implementation.
        /// Note that operations in Server Parks can only be done via the DeployService.
        /// That is why the method directly returns a DeployServiceProxy.
        /// The code then decides if the operation is done on our governed
        /// by the version of the contract which is then supported.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        public void LoadServerParks(string host, int port)
        {
            var proxy = _serverManager.CreateDeployProxy();
            // The supported contract version decides which definition call the service can answer.
            SupportVersion version = ServerManagerImplementation.GetDeployVersion(proxy);
            if (version == SupportVersion.September2014)
            {
                ServerParks = proxy.GetAllServerParkDefinitions3();
            }
            else if (version == SupportVersion.December2014 || version == SupportVersion.June2015 || version == SupportVersion.November2015)
            {
                ServerParks = proxy.GetAllServerParkDefinitions4();
            }
            else if (version >= SupportVersion.March201603)
            {
                ServerParks = proxy.GetAllServerParkDefinitions201603();
            }
            else
            {
                ServerParks = proxy.GetAllServerParkDefinitions2();
            }

            // make a copy in the local database if in connected mode
            UpdateDB(false);
        }


        /// <summary>
        /// Take the string and change the host or sub-part of it, delimited by ':'
        /// resulting in a new string.
        /// This is used when the load balancer is changed from name to IP, or versa visa.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        private static string ChangeAddress(string source, string host)
        {
            string[] parts = source.Split(':');
            if (parts.Length == 2)
            {
                parts[0] = host;
                // The string array binds to the params object[] of string.Format, so each part
                // fills one placeholder.
                return string.Format("{0}:{1}", parts);
            }
            if (parts.Length == 3)
            {
                parts[1] = host;
                return string.Format("{0}://{1}:{2}", parts);
            }
            return source;
        }


        /// <summary>
        /// Replace all occurrences of load balancer and master host in list with given host
        /// </summary>
        /// <param name="serverParks">list of serverparklist</param>
        /// <param name="host"></param>
        private static void ReplaceMasterAndLoadBalancerByHost(IServerParkDefinition[] serverParks, string host)
        {
            // A null or empty host leaves every park untouched.
            if (!String.IsNullOrEmpty(host))
            {
                foreach (var sp in serverParks)
                {
                    if (sp is IHasLoadBalancer)
                    {
                        (sp as IHasLoadBalancer).LoadBalancer = ChangeAddress((sp as IHasLoadBalancer).LoadBalancer, host);
                    }

                    if (sp is IHasMasterAddress)
                    {
                        (sp as IHasMasterAddress).MasterAddress = ChangeAddress((sp as IHasMasterAddress).MasterAddress, host);
                    }

                    // Servers in Stand_Alone parks keep their external names. Only the park's load
                    // balancer and master address are rewritten.
                    if (sp is IHasRunMode && ((sp as IHasRunMode).RunMode != RunMode.Disconnected))
                    {
                        foreach (IServerDefinition server in sp.GetServers())
                            server.ExternalName = host;
                    }
                }

            }

        }


        /// <summary>
        /// Handle the response from the proxy if it could GetAllServerParkDefinitions.
        /// This means that this handler is only invoked in connected mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGetAllServerParkDefinitionsCompleted(object sender, GetAllServerParkDefinitionsCompletedEventArgs e)
        {
            // preserve in model/UI
            ServerParks = e.AllServerParkDefinitions;

            // make a copy in the local database if in connected mode
            UpdateDB(false);

            // handle event forwarding. UI is only aware of Controller and not which _serverManager is used
            if (OnGetAllServerParksready != null)
            {
                OnGetAllServerParksready(sender, e);
            }
        }


        /// <summary>
        /// Get a set of server park definitions given a particular server park name
        /// </summary>
        /// <param name="name">A particular server park name to search for</param>
        /// <returns></returns>
        public IServerParkDefinition GetServerParkDefinition(string name)
        {
            // The name match ignores case and returns the first park that matches. The result is
            // null when nothing matches or when no list is loaded.
            if (ServerParks != null)
            {
                foreach (IServerParkDefinition sp in ServerParks)
                {
                    // note the identifying feature
                    if (string.Compare(sp.Name, name, true) == 0)
                    {
                        return sp;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Open the ServerManagerImplementation database, optionally create new one
        /// </summary>
        /// <param name="createNew">Optional create new db</param>
        /// <param name="instrumentName">null if the current default instrument</param>
        /// <returns></returns>
        private StandaloneImplementation OpenServerManagerDB(bool createNew = false, string instrumentName = null)
        {
            // Returns null when the database cannot be initialised. With createNew, the file is
            // deleted before it is opened.
            StandaloneImplementation result = new StandaloneImplementation();

            // delete the local DB
            if (createNew)
            {
                string name = ServerConfigBase.Instance.GetServerManagerDatabaseFileName(instrumentName);
                if (File.Exists(name))
                    File.Delete(name);
            }
            if (result.Initialize(instrumentName) == ConnectionResult.Success)
            {
                return result;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Load the local server park definitions from the database
        /// Note that this method must be called after a call to LoadAllserverParkDefinitions
        /// or after a call to UpdateDB with createnew=true
        /// </summary>
        public void LoadLocalServerParkDefinitions(String instrumentName = null)
        {
            // This expects the local database to open. Existing ServerParks are kept when the
            // database holds no parks.
            StandaloneImplementation db = OpenServerManagerDB(false, instrumentName);
            IServerParkDefinition[] definitions;
            try
            {
                definitions = db.ReadServerGroups2();
            }
            finally
            {
                // manually disconnect - to unlock the local DB
                db.Disconnect();
            }
            if (definitions != null && definitions.Length > 0)
            {
                ServerParks = definitions;
            }
        }


        /// <summary>
        /// Update the local database with the contents of the list ServerParks.
        /// It first removes the local database file ServerManagerImplementation.db if exists
        /// and then creates a new local database file ServerManagerImplementation.db.
        /// </summary>
        /// <param name="createNew">Optional create new db</param>
        /// <param name="instrumentName">null if the current default instrument</param>
        public void UpdateDB(bool createNew, String instrumentName = null)
        {
            /// Now try to update the local ServerManager database
            /// Deployment service will retrieve server parks and services from there!
            StandaloneImplementation sm = null;
            try
            {
                // Passing true deletes the database file first, so each call rebuilds the local
                // store from ServerParks rather than merging into it.
                sm = OpenServerManagerDB(true, instrumentName);
                if (sm == null)
                {
                    throw new Exception("Could not open local ServerManager Component");
                }

                if (ServerParks != null)
                {
                    foreach (IServerParkDefinition serverPark in ServerParks)
                    {
                        // CreateSyncedServerPark rewrites the given park in place and returns the
                        // same object. The entries in ServerParks are therefore already altered
                        // before they are saved.
                        IServerParkDefinition sp = CreateSyncedServerPark(serverPark);
                        if (sp != null)
                        {
                            sm.SaveServerParkDefinition(sp);
                        }
                    }
                }
                // This reads the saved parks back into ServerParks, so the in-memory list matches
                // what the database holds. If nothing is read back, the list is left as it was.
                LoadLocalServerParkDefinitions(instrumentName);
                // manually disconnect - to unlock the local DB
                sm.Disconnect();
            }
            catch (Exception ex)
            {
                // The local database is released on failure too, so a later UpdateDB can delete
                // and recreate the file.
                if (sm != null)
                {
                    sm.Disconnect();
                }
                throw ex;
            }
        }


        /// <summary>
        /// Synchronized server definitions are created by eliminating unnecessary server definitions.
        /// This is done to limit the amount of elements of the serverpark to be largely proportional
        /// on the amount of existing roles.
        /// Why? This is done for the sake of Traffic Admin, which should have as few data URLs as possible,
        /// with all roles available for each URL. This allows for simple round robin DATA load balancing
        /// and the availability of all roles for each Data Server.
        /// <para/>
        /// Functioning of this method is dependent on the run-mode of the serverpark. When this method returns,
        /// the returned ServerPark is synchronized across the LAN.
        /// </summary>
        /// <See cref="IServerParkDefinition" />
        /// <See cref="IServerDefinition" />
        /// <param name="sp"></param>
        public IServerParkDefinition CreateSyncedServerPark(IServerParkDefinition sp)
        {
            // Every synced park gets this local server first, on port 8033 and the surveys root
            // folder. Its roles are filled in after the run-mode switch.
            ServerDefinition3 localhost = new ServerDefinition3()
            {
                Name = "localhost",
                IPAddressV4 = Shared.Util.NetworkImplementation.Android_GetLocalIpAddress(),
                IPAddressV6 = Shared.Util.NetworkImplementation.Android_GetLocalIp6Address(),
                Location = ServerConfigBase.Instance.GetSurveysRootFolder(),
                Port = 8033,
                LogicalRoot = "default"
            };

            IServerDefinition data = null;

            // Parks that do not expose session or audit-trail modes are treated as Local. The role
            // is then served by the local server and never by the data server.
            SessionMode sessionmode = SessionMode.Local;
            AuditTrailMode audittrailmode = AuditTrailMode.Local;
            List<string> mainRoles = new List<string>();
            List<string> dataRoles = new List<string>();


            RunMode rm = RunMode.Disconnected;
            IHasRunMode sp1 = sp as IHasRunMode;
            if (sp1 != null)
                rm = sp1.RunMode;
            // A park without a run mode is handled as Stand_Alone. It ends up with only the local
            // server and an empty role list.
            switch (rm)
            {
                case RunMode.ThinClient:
                case RunMode.ThickClientWithFallback:
                    // This points the master address and load balancer at localhost and relocates
                    // the park to the surveys root folder.
                    ServerParkCorrectLoadBalancer(sp, ServerConfigBase.Instance.GetSurveysRootFolder());
                    mainRoles.Add("DATAENTRY");
                    mainRoles.Add("RESOURCE");
                    if (sp is IHasSessionMode)
                    {
                        sessionmode = (sp as IHasSessionMode).SessionMode;
                    }
                    else
                    {
                        sessionmode = SessionMode.Local;
                    }
                    if (sp is IHasAuditTrailMode)
                    {
                        audittrailmode = (sp as IHasAuditTrailMode).AuditTrailMode;
                    }
                    else
                    {
                        audittrailmode = AuditTrailMode.Local;
                    }

                    if (sessionmode == SessionMode.Local)
                    {
                        mainRoles.Add("SESSION");
                    }
                    if (audittrailmode == AuditTrailMode.Local)
                    {
                        mainRoles.Add("AUDITTRAIL");
                    }

                    foreach (IServerDefinition server in sp.GetServers())
                    {
                        if (server.Roles != null)
                        {
                            foreach (string role in server.Roles)
                            {
                                if (string.Compare(role, "DATA", true) == 0)
                                {
                                    if (data == null)
                                    {
                                        // The first matching server is copied, then renamed and
                                        // re-addressed to this device's host address and external
                                        // port. Its original roles are dropped, so only the roles
                                        // gathered below are kept.
                                        data = new ServerDefinition3(server);
                                        data.Name = ConfigurationManager.HostAddress;
                                        data.Port = ConfigurationManager.ExternalCommunicationPort;
                                        data.ExternalName = ConfigurationManager.HostAddress;
                                        data.Roles = null;
                                    }
                                    dataRoles.Add("DATA");
                                }
                                else if (string.Compare(role, "SESSION", true) == 0)
                                {
                                    // Remote or Centralized. DATA role has preference.
                                    if (sessionmode == SessionMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Name = ConfigurationManager.HostAddress;
                                            data.Port = ConfigurationManager.ExternalCommunicationPort;
                                            data.ExternalName = ConfigurationManager.HostAddress;
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("SESSION");
                                    }
                                }
                                else if (string.Compare(role, "AUDITTRAIL", true) == 0)
                                {
                                    // Remote or Centralized
                                    if (audittrailmode == AuditTrailMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Name = ConfigurationManager.HostAddress;
                                            data.Port = ConfigurationManager.ExternalCommunicationPort;
                                            data.ExternalName = ConfigurationManager.HostAddress;
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("AUDITTRAIL");
                                    }
                                }
                            }
                        }
                    }
                    break;
                case RunMode.ThickClient:
                    // In this mode the local server also takes DATA, so DATA roles on remote
                    // servers are ignored. Only Remote SESSION or AUDITTRAIL roles can create a
                    // data server.
                    ServerParkCorrectLoadBalancer(sp, ServerConfigBase.Instance.GetSurveysRootFolder());
                    mainRoles.Add("DATAENTRY");
                    mainRoles.Add("RESOURCE");
                    mainRoles.Add("DATA");
                    if (sp is IHasSessionMode)
                    {
                        sessionmode = (sp as IHasSessionMode).SessionMode;
                    }
                    else
                    {
                        sessionmode = SessionMode.Local;
                    }
                    if (sp is IHasAuditTrailMode)
                    {
                        audittrailmode = (sp as IHasAuditTrailMode).AuditTrailMode;
                    }
                    else
                    {
                        audittrailmode = AuditTrailMode.Local;
                    }

                    if (sessionmode == SessionMode.Local)
                    {
                        mainRoles.Add("SESSION");
                    }
                    if (audittrailmode == AuditTrailMode.Local)
                    {
                        mainRoles.Add("AUDITTRAIL");
                    }

                    foreach (IServerDefinition server in sp.GetServers())
                    {
                        if (server.Roles != null)
                        {
                            foreach (string role in server.Roles)
                            {
                                if (string.Compare(role, "SESSION", true) == 0)
                                {
                                    // Remote or Centralized. DATA role has preference.
                                    if (sessionmode == SessionMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Name = ConfigurationManager.HostAddress;
                                            data.Port = ConfigurationManager.ExternalCommunicationPort;
                                            data.ExternalName = ConfigurationManager.HostAddress;
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("SESSION");
                                    }
                                }
                                else if (string.Compare(role, "AUDITTRAIL", true) == 0)
                                {
                                    // Remote or Centralized
                                    if (audittrailmode == AuditTrailMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Name = ConfigurationManager.HostAddress;
                                            data.Port = ConfigurationManager.ExternalCommunicationPort;
                                            data.ExternalName = ConfigurationManager.HostAddress;
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("AUDITTRAIL");
                                    }
                                }
                            }
                        }
                    }
                    break;
                case RunMode.Disconnected:
                default:
                    // only the local server
                    break;
            }

            // The result holds at most two servers: the local server and one combined data server.
            localhost.Roles = mainRoles.ToArray();

            List<IServerDefinition> serverlist = new List<IServerDefinition>();
            serverlist.Add(localhost);

            if (data != null)
            {
                data.Roles = dataRoles.ToArray();
                serverlist.Add(data);
            }

            // This replaces the park's whole server list.
            sp.SetServers(serverlist);

            return sp;
        }


        /// <summary>
        /// Applies cloning to the server park as specified in CreateSyncedServerPark
        /// </summary>
        /// <param name="source">source server park to be cloned</param>
        /// <param name="target">cloned server park</param>
        public void CloneServerPark(IServerParkDefinition source, IServerParkDefinition target)
        {
            // This builds the same local server as CreateSyncedServerPark. Here the mode settings
            // are written to target, and the data server keeps the copied server's name, port and
            // external name.
            ServerDefinition3 localhost = new ServerDefinition3()
            {
                Name = "localhost",
                IPAddressV4 = Shared.Util.NetworkImplementation.Android_GetLocalIpAddress(),
                IPAddressV6 = Shared.Util.NetworkImplementation.Android_GetLocalIp6Address(),
                Location = ServerConfigBase.Instance.GetSurveysRootFolder(),
                Port = 8033,
                LogicalRoot = "default"
            };

            IServerDefinition data = null;

            SessionMode sessionmode = SessionMode.Local;
            AuditTrailMode audittrailmode = AuditTrailMode.Local;
            List<string> mainRoles = new List<string>();
            List<string> dataRoles = new List<string>();


            RunMode rm = RunMode.Disconnected;
            IHasRunMode sp1 = source as IHasRunMode;
            if (sp1 != null)
                rm = sp1.RunMode;
            switch (rm)
            {
                case RunMode.ThinClient:
                case RunMode.ThickClientWithFallback:
                    ServerParkCorrectLoadBalancer(target, ServerConfigBase.Instance.GetSurveysRootFolder());
                    mainRoles.Add("DATAENTRY");
                    mainRoles.Add("RESOURCE");
                    if (source is IHasSessionMode)
                    {
                        sessionmode = (source as IHasSessionMode).SessionMode;
                    }
                    else
                    {
                        sessionmode = SessionMode.Local;
                    }
                    if (source is IHasAuditTrailMode)
                    {
                        audittrailmode = (source as IHasAuditTrailMode).AuditTrailMode;
                    }
                    else
                    {
                        audittrailmode = AuditTrailMode.Local;
                    }

                    if (sessionmode == SessionMode.Local)
                    {
                        mainRoles.Add("SESSION");
                    }
                    if (audittrailmode == AuditTrailMode.Local)
                    {
                        mainRoles.Add("AUDITTRAIL");
                    }

                    // The upload and sync flags are copied only when both parks expose them.
                    if (source is IHasDeleteDataAfterUpload && target is IHasDeleteDataAfterUpload)
                    {
                        (target as IHasDeleteDataAfterUpload).DeleteDataAfterUpload = (source as IHasDeleteDataAfterUpload).DeleteDataAfterUpload;
                    }

                    if (source is IHasSyncDataWhenConnected && target is IHasSyncDataWhenConnected)
                    {
                        (target as IHasSyncDataWhenConnected).SyncDataWhenConnected = (source as IHasSyncDataWhenConnected).SyncDataWhenConnected;
                    }

                    if (source is IHasSyncSurveysWhenConnected && target is IHasSyncSurveysWhenConnected)
                    {
                        (target as IHasSyncSurveysWhenConnected).SyncSurveysWhenConnected = (source as IHasSyncSurveysWhenConnected).SyncSurveysWhenConnected;
                    }

                    if (source is IHasSessionMode && target is IHasSessionMode)
                    {
                        (target as IHasSessionMode).SessionMode = (source as IHasSessionMode).SessionMode;
                    }
                    else if (target is IHasSessionMode)
                    {
                        (target as IHasSessionMode).SessionMode = SessionMode.Local;
                    }

                    if (source is IHasAuditTrailMode && target is IHasAuditTrailMode)
                    {
                        (target as IHasAuditTrailMode).AuditTrailMode = (source as IHasAuditTrailMode).AuditTrailMode;
                    }
                    else if (target is IHasAuditTrailMode)
                    {
                        (target as IHasAuditTrailMode).AuditTrailMode = AuditTrailMode.Local;
                    }

                    foreach (IServerDefinition server in source.GetServers())
                    {
                        if (server.Roles != null)
                        {
                            foreach (string role in server.Roles)
                            {
                                if (string.Compare(role, "DATA", true) == 0)
                                {
                                    if (data == null)
                                    {
                                        data = new ServerDefinition3(server);
                                        data.Roles = null;
                                    }
                                    dataRoles.Add("DATA");
                                }
                                else if (string.Compare(role, "SESSION", true) == 0)
                                {
                                    // Remote or Centralized. DATA role has preference.
                                    if (sessionmode == SessionMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("SESSION");
                                    }
                                }
                                else if (string.Compare(role, "AUDITTRAIL", true) == 0)
                                {
                                    // Remote or Centralized
                                    if (audittrailmode == AuditTrailMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("AUDITTRAIL");
                                    }
                                }
                            }
                        }
                    }
                    break;
                case RunMode.ThickClient:
                    ServerParkCorrectLoadBalancer(target, ServerConfigBase.Instance.GetSurveysRootFolder());
                    mainRoles.Add("DATAENTRY");
                    mainRoles.Add("RESOURCE");
                    mainRoles.Add("DATA");
                    if (source is IHasSessionMode)
                    {
                        sessionmode = (source as IHasSessionMode).SessionMode;
                    }
                    else
                    {
                        sessionmode = SessionMode.Local;
                    }
                    if (source is IHasAuditTrailMode)
                    {
                        audittrailmode = (source as IHasAuditTrailMode).AuditTrailMode;
                    }
                    else
                    {
                        audittrailmode = AuditTrailMode.Local;
                    }

                    if (sessionmode == SessionMode.Local)
                    {
                        mainRoles.Add("SESSION");
                    }
                    if (audittrailmode == AuditTrailMode.Local)
                    {
                        mainRoles.Add("AUDITTRAIL");
                    }

                    if (source is IHasDeleteDataAfterUpload && target is IHasDeleteDataAfterUpload)
                    {
                        (target as IHasDeleteDataAfterUpload).DeleteDataAfterUpload = (source as IHasDeleteDataAfterUpload).DeleteDataAfterUpload;
                    }

                    if (source is IHasSyncDataWhenConnected && target is IHasSyncDataWhenConnected)
                    {
                        (target as IHasSyncDataWhenConnected).SyncDataWhenConnected = (source as IHasSyncDataWhenConnected).SyncDataWhenConnected;
                    }

                    if (source is IHasSyncSurveysWhenConnected && target is IHasSyncSurveysWhenConnected)
                    {
                        (target as IHasSyncSurveysWhenConnected).SyncSurveysWhenConnected = (source as IHasSyncSurveysWhenConnected).SyncSurveysWhenConnected;
                    }

                    if (source is IHasSessionMode && target is IHasSessionMode)
                    {
                        (target as IHasSessionMode).SessionMode = (source as IHasSessionMode).SessionMode;
                    }
                    else if (target is IHasSessionMode)
                    {
                        (target as IHasSessionMode).SessionMode = SessionMode.Local;
                    }

                    if (source is IHasAuditTrailMode && target is IHasAuditTrailMode)
                    {
                        (target as IHasAuditTrailMode).AuditTrailMode = (source as IHasAuditTrailMode).AuditTrailMode;
                    }
                    else if (target is IHasAuditTrailMode)
                    {
                        (target as IHasAuditTrailMode).AuditTrailMode = AuditTrailMode.Local;
                    }

                    foreach (IServerDefinition server in source.GetServers())
                    {
                        if (server.Roles != null)
                        {
                            foreach (string role in server.Roles)
                            {
                                if (string.Compare(role, "SESSION", true) == 0)
                                {
                                    // Remote or Centralized. DATA role has preference.
                                    if (sessionmode == SessionMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("SESSION");
                                    }
                                }
                                else if (string.Compare(role, "AUDITTRAIL", true) == 0)
                                {
                                    // Remote or Centralized
                                    if (audittrailmode == AuditTrailMode.Server)
                                    {
                                        if (data == null)
                                        {
                                            data = new ServerDefinition3(server);
                                            data.Roles = null;
                                        }
                                        dataRoles.Add("AUDITTRAIL");
                                    }
                                }
                            }
                        }
                    }
                    break;
                case RunMode.Disconnected:
                default:
                    // only the local server
                    break;
            }

            localhost.Roles = mainRoles.ToArray();

            List<IServerDefinition> serverlist = new List<IServerDefinition>();
            serverlist.Add(localhost);

            if (data != null)
            {
                data.Roles = dataRoles.ToArray();
                serverlist.Add(data);
            }

            target.SetServers(serverlist);
        }


        /// <summary>
        /// In a synchronized / cloned server park default host is going to be null.
        /// When the server parks are saved and reloaded locally, the default host will be "0.0.0.0".
        /// <para/>
        /// This method sets the default host to "localhost". 
        /// </summary>
        /// <param name="sp">The serverpark to be corrected</param>
        /// <param name="surveyrootFolder">The survey root folder applicable for this serverpark</param>
        private void ServerParkCorrectLoadBalancer(IServerParkDefinition sp, string surveyrootFolder)
        {
            // Parks lacking either interface keep those fields. Location is always set.
            IHasMasterAddress sph = sp as IHasMasterAddress;
            if (sph != null)
            {
                sph.MasterAddress = "localhost";
            }

            IHasLoadBalancer slb = sp as IHasLoadBalancer;
            if (slb != null)
            {
                slb.LoadBalancer = "http://localhost:" + ConfigurationManager.ExternalCommunicationPort.ToString();
            }
            sp.Location = surveyrootFolder;
        }
        #endregion
        #endregion
    }
}
