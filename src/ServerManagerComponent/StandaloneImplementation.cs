using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Notify.BusinessLogic;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Configuration.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Configuration;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Management.BusinessLogic;
using PritaNor.Blaise.Security.Management.ClientProxy;
using PritaNor.Blaise.Security.Management.IServiceContract;
using PritaNor.Blaise.Security.Tokens.ClientProxy;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Shared.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Claims;
using InstrumentConfiguration = PritaNor.Blaise.Runtime.Configuration.BusinessLogic.InstrumentConfiguration;
using IInstrumentConfiguration = PritaNor.Blaise.Runtime.Configuration.BusinessLogic.IInstrumentConfiguration;
using Role = PritaNor.Blaise.Security.DataContract.Management.Role;

namespace PritaNor.Blaise.ServerManagerComponent
{
    public class StandaloneImplementation : IManageable
    {

        public StandaloneImplementation()
        {
            this.DeployVersion = SupportVersion.June2015;
            this.ConfigurationVersion = SupportVersion.June2016;
        }

        #region Explicit Latebound protection methods for UT

        [ExcludeFromCodeCoverage]
        internal virtual IInstrumentConfigurationLogic GetConfigurationLogic()
        {
            return new ConfigurationLogic();
        }

        [ExcludeFromCodeCoverage]
        internal virtual IConfigurationService GetConfigurationService()
        {
            return null;
        }

        [ExcludeFromCodeCoverage]
        internal virtual IServerParkDefinitionLogic GetServerParkDefinitionLogic()
        {
            return new StandaloneLogic();
        }

        [ExcludeFromCodeCoverage]
        internal virtual IDeployLogic GetDeployLogic()
        {
            return new DeployLogic();
        }

        [ExcludeFromCodeCoverage]
        internal virtual IInstrumentDeployPackageManager GetDeployPackageManager()
        {
            return new InstrumentDeployPackageManager();
        }

        [ExcludeFromCodeCoverage]
        internal virtual IConfigurationFileReader GetConfigurationFileReader(string path)
        {
            return new ConfigurationFileReader(path);
        }

        [ExcludeFromCodeCoverage]
        internal virtual CredentialLogic GetCredentialLogic() {
            return new CredentialLogic();
        }

        [ExcludeFromCodeCoverage]
        internal virtual bool IsLocalMachine(string machineName) {
            return !Network.UseWCF(machineName);
        }

        [ExcludeFromCodeCoverage]
        internal virtual ServerDefinition2 GetFirstWebRoleOrDefault(ServerParkDefinition2 park)
        {
            ServerDefinition2 webrole = null;
            if (park != null && park.Servers != null)
                webrole = park.Servers.Where(x => x.Roles.Contains(ServerParkRoles.WebRole)).FirstOrDefault();
            if (webrole == null)
            {
                // Nothing really bad. Just a dev environment without webroles so an installed survey is not accessible thru web
                webrole = new ServerDefinition2() { Name = "localhost", Port = 80, Roles = new string[] { ServerParkRoles.WebRole } };
            }
            return webrole;
        }

        [ExcludeFromCodeCoverage]
        internal virtual ServerDefinition2 GetFirstWebAdminOrDefault(ServerParkDefinition2 park, ServerDefinition2 web)
        {
            if (park == null || park.Servers == null)
            {
                // Nothing really bad. Just a dev environment without admin update websites
                return null;
            }
            var admin = park.Servers.Where(x => x.Name.Equals(web.Name) && x.Roles.Contains(ServerParkRoles.AdminRole)).FirstOrDefault();
            if (admin == null)
                admin = park.Servers.Where(x => x.Roles.Contains(ServerParkRoles.AdminRole)).FirstOrDefault();
            return admin;
        }

        [ExcludeFromCodeCoverage]
        internal virtual bool DeleteVirtualDirectory(string instrumentName, int websiteId = 1)
        {
            return true;
        }


        [ExcludeFromCodeCoverage]
        internal virtual string CreateVirtualDirectory(string instrumentName, string physicalPathOfVirtualDirectory, string defaultDocument, int websiteId = 1)
        {
            return null;
        }

        [ExcludeFromCodeCoverage]
        internal virtual InstrumentConfiguration CreateInstrumentConfiguration(Manifest manifest, InstrumentMeta meta, ServerParkDefinition2 park)
        {
            var folder = GetInstrumentFolder(park, meta.InstrumentName);
            return (new NotifyLogic()).CreateInstrumentConfiguration(manifest, meta, folder);
        }

        [ExcludeFromCodeCoverage]
        public virtual string GetInstrumentFolder(IServerParkDefinition serverpark, string instrumentName)
        {
            return (new NotifyLogic()).GetInstrumentFolder(serverpark, instrumentName);
        }

        #endregion

        #region Implementation of IManageable

        public event EventHandler<ProgressReportEventArgs> ProgressChanged;

        public string Server { get; set; }
        public int Port { get; set; }
        public string Binding { get; set; }
        public string UserName
        {
            get;set;
        }
        public SecureString Password {
            get; set;
        }
        public ClaimsPrincipal ClaimsPrincipal { get; set; }

        public bool MonoHost { get; private set; }
        public event EventHandler<EventArgs> RequireReconnect;


        private void RetrieveStsTokens(string username, SecureString password)
        {
            bool loginFailed = false;

            string configFile = Path.Combine(this.Server, @"PritaNor.Blaise.Runtime.ServicesHost.exe");
            IConfigurationFileReader reader = GetConfigurationFileReader(configFile);

            try
            {
                SecurityTokenServiceClientProxy proxy = new SecurityTokenServiceClientProxy("localhost", int.Parse(reader.GetAppSettingsValue("ManagementCommunicationPort")));
                TokenResponse response = null;
                //if we have a username, request the access token, else request a anonymous one
                if (!string.IsNullOrEmpty(username))
                {
                    string masterPassword = reader.GetAppSettingsValue("MasterPassword");

                    response = proxy.RequestToken(
                        new AccessTokenRequest() { Username = UserName, Password = Security.Security.Crypt(masterPassword, false) });
                }
                else
                {
                    response = proxy.GetAnonymousToken();
                }


                if (response.AccessToken != null)
                {
                    BlaiseTokens.Current.UpdateTokens(response.AccessToken, response.RefreshToken);
                    ApplySecurityTokens(BlaiseTokens.Current);
                    //One of the tokens changed (ie had to renewed), so the stored useraccess token is not correct anymore. Obtain a new one.
                    BlaiseTokens.Current.TokensChanged += Proxy_TokensChanged;
                }
                else
                {
                    loginFailed = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning("Could not retrieve tokens from STS." + ex.ToString());
                throw new Exception(ex.Message);
            }

            if (loginFailed)
            {
                throw new Exception("Invalid username/password combination");
            }
        }

        private void Proxy_TokensChanged(object sender, Security.Shared.TokensChangedEventArgs e)
        {
            ApplySecurityTokens(BlaiseTokens.Current);
        }

        private void ApplySecurityTokens(BlaiseTokens tokens)
        {
        }

        public virtual ConnectionResult Connect(string server, int port, string username, SecureString password) {
            return Connect(server, port, username, password, false);
        }

        public virtual ConnectionResult Connect(string server, int port, string username, SecureString password, bool rethrow) {
            return Connect(server, port, username, password, rethrow, false);
        }

        public virtual ConnectionResult Connect(string server, int port, string username, SecureString password, bool rethrow, bool monoHost)
        {
            Server = server;
            Port = port;
            UserName = username;
            Password = password;
            MonoHost = monoHost;
            try
            {
                return Initialize();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Connect failed: {0}{1}{2}", ex.Message, 
                                 Environment.NewLine, ex);
                if (rethrow)
                {
                    throw;
                }
                return ConnectionResult.Failure;
            }
        }

        public virtual ConnectionResult Initialize(string instrumentName = null)
        {
            ServerConfig config = ServerConfig.Instance;
            return Initialize(config.GetAppRootFolder(), config.GetServerManagerDatabaseFileName(instrumentName), config.GetRuntimeConfigurationFileName());
        }

        public virtual ConnectionResult Initialize(IConfigurationFileReader config)
        {
            string deployFolder = Path.Combine(config.GetAppSettingsValue("DeployFolder"), "Settings");
            string serverManagerConnectionString = config.GetAppSettingsValue("ServerManagerDatabase");
            string configurationConnectionString = config.GetAppSettingsValue("ConfigurationDatabase");


            return Initialize(deployFolder, serverManagerConnectionString, configurationConnectionString);
        }

        public virtual ConnectionResult Initialize(string deploySettingsFolder, string serverManagerDatabase, string configurationDatabase)
        {
            ServerParkDefinitionLogic.DatabaseFile = Path.Combine(deploySettingsFolder, serverManagerDatabase);
            ConfigurationLogic.ConfigurationDataFileName = Path.Combine(deploySettingsFolder, configurationDatabase);
            Dictionary<string, Tuple<string, int>> root =
               new Dictionary<string, Tuple<string, int>>();
            root.Add("LocalDevelopment".ToUpper(), Tuple.Create(deploySettingsFolder, 1));
            NotifyLogic.RootFolder = root;
            InstrumentDeployPackageManager.RootFolder = root;

            return ConnectionResult.Success;
        }

        public virtual bool Disconnect()
        {
            return true;
        }

        #region Instrument configuration related methods

        public virtual PritaNor.Blaise.Runtime.DataContract.Configuration.InstrumentConfiguration ReadInstrumentConfigurationSettings(InstrumentMeta instrument)
        {
            return GetConfigurationService().GetInstrumentConfiguration(instrument.InstrumentId);
        }

        public virtual InstrumentConfiguration3 ReadInstrumentConfigurationSettings3(InstrumentMeta instrument)
        {
            return GetConfigurationService().GetInstrumentConfiguration3(instrument.InstrumentId);
        }

        public virtual InstrumentConfiguration201603 ReadInstrumentConfigurationSettings201603(InstrumentMeta instrument)
        {
            return GetConfigurationService().GetInstrumentConfiguration201603(instrument.InstrumentId);
        }

        public virtual InstrumentConfiguration201606 ReadInstrumentConfigurationSettings201606(InstrumentMeta instrument)
        {
            return GetConfigurationService().GetInstrumentConfiguration201606(instrument.InstrumentId);
        }

        public virtual ServerParkInstrumentConfiguration2 ReadInstrumentConfigurationSettingsForPark2(InstrumentMeta instrument)
        {
            ServerParkInstrumentConfiguration2 results = new ServerParkInstrumentConfiguration2()
            {
                ServerParkName = instrument.ServerPark,
                Configuration = new InstrumentConfigurationStringDictionary()
            };

            foreach (var server in ReadServerGroup(results.ServerParkName).Servers.Where(x => x.Roles.Contains(ServerParkRoles.AdminRole))) {
                results.Configuration[server.Name] = ReadInstrumentConfigurationSettings(instrument);
                if (!IsLocalMachine(server.Name))
                {
                    results.Configuration[server.Name].Status = "unknown";
                }
            }

            return results;
        }

        public virtual ServerParkInstrumentConfiguration3 ReadInstrumentConfigurationSettingsForPark3(InstrumentMeta instrument)
        {
            ServerParkInstrumentConfiguration3 results = new ServerParkInstrumentConfiguration3()
            {
                ServerParkName = instrument.ServerPark,
                Configuration = new PritaNor.Blaise.Runtime.DataContract.Configuration.InstrumentConfigurationStringDictionary3()
            };

            foreach (var server in ReadServerGroup(results.ServerParkName).Servers.Where(x => x.Roles.Contains(ServerParkRoles.AdminRole))) {
                results.Configuration[server.Name] = ReadInstrumentConfigurationSettings3(instrument);
                if (!IsLocalMachine(server.Name))
                {
                    results.Configuration[server.Name].Status = "unknown";
                }
            }

            return results;
        }

        public virtual ServerParkInstrumentConfiguration201603 ReadInstrumentConfigurationSettingsForPark201603(InstrumentMeta instrument)
        {
            ServerParkInstrumentConfiguration201603 results = new ServerParkInstrumentConfiguration201603()
            {
                ServerParkName = instrument.ServerPark,
                Configuration = new InstrumentConfigurationStringDictionary201603()
            };

            foreach (var server in ReadServerGroup(results.ServerParkName).Servers.Where(x => x.Roles.Contains(ServerParkRoles.AdminRole))) {
                results.Configuration[server.Name] = ReadInstrumentConfigurationSettings201603(instrument);
                if (!IsLocalMachine(server.Name))
                {
                    results.Configuration[server.Name].Status = "unknown";
                }
            }

            return results;
        }

        public virtual ServerParkInstrumentConfiguration201606 ReadInstrumentConfigurationSettingsForPark201606(InstrumentMeta instrument)
        {
            ServerParkInstrumentConfiguration201606 results = new ServerParkInstrumentConfiguration201606()
            {
                ServerParkName = instrument.ServerPark,
                Configuration = new InstrumentConfigurationStringDictionary201606()
            };

            foreach (var server in ReadServerGroup(results.ServerParkName).Servers.Where(x => x.Roles.Contains(ServerParkRoles.AdminRole)))
            {
                results.Configuration[server.Name] = ReadInstrumentConfigurationSettings201606(instrument);
                if (!IsLocalMachine(server.Name))
                {
                    results.Configuration[server.Name].Status = "unknown";
                }
            }

            return results;
        }

        public virtual ServerParkInstrumentConfiguration ReadInstrumentConfigurationSettingsForPark(InstrumentMeta instrument)
        {
            ServerParkInstrumentConfiguration results = new ServerParkInstrumentConfiguration()
            {
                ServerParkName = instrument.ServerPark,
                Configuration = new Dictionary<string, InstrumentConfigurationMarch>()
            };

            foreach (var server in ReadServerGroup(results.ServerParkName).Servers.Where(x => x.Roles.Contains(ServerParkRoles.AdminRole)))
            {
                results.Configuration[server.Name] = ReadInstrumentConfigurationSettings(instrument);
                if (!IsLocalMachine(server.Name))
                {
                    results.Configuration[server.Name].Status = "unknown";
                }
            }

            return results;
        }

        #endregion


        public virtual string ReadSurveyPath(string serverparkname)
        {
            return ReadServerGroup(serverparkname).Location;
        }

        public virtual void UpdateDefinedRoles(string[] roles)
        {
            GetServerParkDefinitionLogic().UpdateDefinedRoles(roles);
        }

        public virtual string ReadCommercialWebServer(string serverpark)
        {
            return GetServerParkDefinitionLogic().ReadCommercialWebServer(serverpark);
        }

        public virtual InstrumentRuntimeParameterValues ReadInstrumentRuntimeParameterValues(string instrument)
        {
            return  GetConfigurationService().GetInstrumentRuntimeParameterValues(instrument);
        }

        public virtual string[] ReadIpAddresses(string machinename)
        {
            return new[] {
                Network.GetIPv4Address(machinename), 
                Network.GetIPv6Address(machinename)
            };
        }

        public virtual RoleInfo[] ReadDefinedRoles()
        {
            return GetServerParkDefinitionLogic().ReadDefinedRoles().Select(x => new RoleInfo(x)).ToArray();
        }

        public virtual RoleInfo[] ReadRemoteDefinedRoles(string remoteServer, int remotePort)
        {
           return ReadDefinedRoles();
        }

        public virtual PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2[] ReadServerGroups()
        {
            return GetServerParkDefinitionLogic().ReadAllServerParkDefinitions2();
        }

        public virtual PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2 ReadServerGroup(string nameOfServerPark)
        {
            return ReadServerGroup(nameOfServerPark, true);
        }

        public virtual PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2 ReadServerGroup(string nameOfServerPark, bool includeStatus = true)
        {
            return GetServerParkDefinitionLogic().ReadServerParkDefinition2(nameOfServerPark);
        }

        public virtual string[] ReadServerGroupNames()
        {
            return ReadServerGroups().Select(x => x.Name).ToArray();
        }

        public virtual void SaveServerParkDefinition(PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2 park)
        {
            SaveServerParkDefinition2(park);
        }

        public void SaveServerParkDefinition(IServerParkDefinition park)
        {
            SaveServerParkDefinition2(park);
        }

        public virtual void DeleteServerParkDefinition(ServerParkDefinition2 park)
        {
            throw new NotImplementedException();
        }

        public virtual InstrumentMeta[] ReadInstruments()
        {
            return GetDeployLogic().GetListOfInstruments().ToArray();
        }

        public virtual void UploadAndInstallSurvey(string package, ServerParkDefinition2 park, Manifest manifest)
        {
            if (manifest == null)
            {
                manifest = IO.GetManifest(package);
            }

            InstrumentMeta meta = new InstrumentMeta()
            {
                ServerPark = park.Name,
                InstrumentName = manifest.Name,
                InstrumentId = manifest.Id,
                InstallDate = DateTime.Now,
                DownloadType = "Web"
            };

            var sur = manifest.RuntimeConfiguration.SurveyRoot;
            if (string.IsNullOrEmpty(sur)) {
                sur = meta.InstrumentName; // register packageproject has surveyroot = null;
            }
           string extractedAt = GetDeployPackageManager().Save(meta, package,
                sur
               , false);

          IO.UpdateManifest(extractedAt, manifest);

            ServerDefinition2 webrole = GetFirstWebRoleOrDefault(park);
            ServerDefinition2 web = GetFirstWebAdminOrDefault(park, webrole);

            // For remote access support
            // a) In IIS applicaton name is hardcoded aspstartpage
            // b) In URL application name is hardcoded in starpage
            string appname = manifest.RuntimeConfiguration.AspStartPageFile != null ? manifest.RuntimeConfiguration.AspStartPageFile.OriginalName : string.Empty;

            // First reset the paths to forwarding URLS of NLB + installed survey. 
            var loadbalancer = park.LoadBalancer;
            Int32 port = 8033;
            if (string.IsNullOrEmpty(loadbalancer) && web != null)
            {
                loadbalancer = "http://" + (string.IsNullOrEmpty(web.ExternalName) ? web.Name : web.ExternalName) + ":" + web.Port;
                port = web.Port;
            }
            if (!string.IsNullOrEmpty(appname))
            {
                if (appname.Equals("index.html")) // hardcoded default from framework
                {
                    IO.ChangeAddresses(extractedAt, manifest.Id, park.Name, port, loadbalancer);
                }
                else
                {
                    IO.ChangeAddresses(extractedAt, appname, string.Empty, string.Empty, string.Empty,
                            manifest.Id, park.Name, loadbalancer);
                }
            }

            string folder = GetInstrumentFolder(park, meta.InstrumentName);
            IO.ExtractContents(extractedAt, folder);


            // Create instrumentconfiguration
            InstrumentConfiguration conf = CreateInstrumentConfiguration(manifest, meta, park);
            IInstrumentConfigurationLogic confLogic = GetConfigurationLogic();
            confLogic.SetInstrumentConfiguration(conf);


            // webrole can theoretically be null
            if (webrole != null && !string.IsNullOrEmpty(appname))
            {
                string commercialWebserver = GetServerParkDefinitionLogic().ReadCommercialWebServer( park.Name);

                if (!string.IsNullOrEmpty(commercialWebserver) && commercialWebserver.Length > 1)
                {
                    string error = string.Empty;
                    int siteid = GetWebsiteIdForLocalMachine(park.Name);

                    if (siteid > 0)
                    {
                        error = CreateVirtualDirectory(meta.InstrumentName, folder, appname, siteid);
                    }
                    else
                        error = CreateVirtualDirectory(meta.InstrumentName, folder, appname);

                    if (!string.IsNullOrEmpty(error))
                    {
                        conf.Status = "Failed";
                        conf.StatusInfo = error;
                        confLogic.SetInstrumentConfiguration(conf);
                    }
                }
            }


            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressReportEventArgs(100));
            }
        }

        public virtual void UploadAndInstallSurvey(string package, IServerParkDefinition park, Manifest manifest)
        {
             
            UploadAndInstallSurvey(package, new ServerParkDefinition2(park), manifest);
        }
 


        public virtual void DeleteSurvey(string instrumentName, string instrumentId, string park)
        {
            InstrumentMeta meta = new InstrumentMeta()
            {
                InstrumentName = instrumentName,
                InstrumentId = instrumentId,
                ServerPark = park
            };

            GetDeployPackageManager().Delete(meta);
            GetConfigurationLogic().DeleteInstrumentConfiguration(instrumentId);


            if (!string.IsNullOrEmpty(GetServerParkDefinitionLogic().ReadCommercialWebServer(park)))
            {
                int siteid = GetWebsiteIdForLocalMachine(park);
                if (siteid > 0)
                    DeleteVirtualDirectory(meta.InstrumentName, siteid);
                else
                    DeleteVirtualDirectory(meta.InstrumentName);
            }
        }

        protected virtual int GetWebsiteIdForLocalMachine(string serverpark)
        {
            var result = -1;
            var logic = GetServerParkDefinitionLogic();
            var localmachine = logic.ReadServerParkDefinition(serverpark).GetServers().FirstOrDefault(x => x.Roles.Contains(ServerParkRoles.AdminRole) /* There should always be an admin */
                                        && Network.IsLocalmachine(x.Name));

            if (localmachine != null && localmachine is IHasLogicalRoot)
            {
                string rootName = (localmachine as IHasLogicalRoot).LogicalRoot;
                var root = logic.ReadAllLogicalRoots().FirstOrDefault(x => StringComparer.InvariantCultureIgnoreCase.Equals(x.Name, rootName));
                if (root != null)
                    result = root.WebsiteId;
            }
            return result;
        }

        public virtual void ReinstallSurvey(string server, string survey, string park)
        {
            var sd = ReadServerGroup(park).Servers.Where(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, server) && x.Roles.Contains(ServerParkRoles.AdminRole)).FirstOrDefault();
            var instance = ReadInstruments().Where(x => StringComparer.OrdinalIgnoreCase.Equals(x.InstrumentId, survey) || StringComparer.OrdinalIgnoreCase.Equals(x.InstrumentName, survey)).FirstOrDefault();
            GetDeployLogic().DeployInstrument(instance, sd);
        }

        public virtual void DeactivateInstrument(InstrumentMeta instrument)
        {
            // Hides entry in instrument list
            GetDeployLogic().DeactivateInstrument(instrument);
        }

        public virtual void ActivateInstrument(InstrumentMeta instrument)
        {
            //Shows entry in instrument list
            GetDeployLogic().ActivateInstrument(instrument);
        }

        #region [SCA] Descoped

        public User2[] ReadAllUsers2()
        {
            return new User2[0];
        }

        public User[] ReadAllUsers()
        {
            return new User[0];
        }

        public void CreateUser2(User2 userToCreate)
        {
            throw new NotImplementedException();
        }

        public void CreateUser(User userToCreate)
        {
            throw new NotImplementedException();
        }

        public void UpdateUser2(User2 userToUpdate)
        {
            throw new NotImplementedException();
        }


        public void UpdateUser(User userToUpdate)
        {
            throw new NotImplementedException();
        }

        public void DeleteUser2(User2 userToDelete)
        {
            throw new NotImplementedException();
        }

        public void DeleteUser(User userToDelete)
        {
            throw new NotImplementedException();
        }

        public void ChangePassword(string username, string oldpassword, string newpassword)
        {
        }


        public void ChangeInternalBinding(string binding)
        {
            ChangeBinding(binding, "InternalBinding");
        }

        public void ChangeExternalBinding(string binding)
        {
            ChangeBinding(binding, "ExternalBinding");
        }
        public virtual void ChangeBinding(string binding, string setting)
        {
        }

        #endregion
        public string[] ReadActionClaimsForUser()
        {
            string[] actionClaims = new string[] { };
            if (ClaimsPrincipal != null)
            {
                var claims = ClaimsPrincipal.Claims.Where(cl => cl.Type == BlaiseClaim.Action).ToList();
                if (claims.Any())
                {
                    actionClaims = claims.Select(cl => cl.Value).ToArray();
                }
            }
            return actionClaims;
        }

        #region Port synchronization

        public string SyncPorts()
        {
            var logic = GetServerParkDefinitionLogic();
            return logic.VerifyAndCorrectPorts( (p) =>
                { logic.UpdateServerParkDefinition(p); }  );
        }
        public string RemoteSyncPorts(string remoteServer, int remotePort)
        {
            throw new NotImplementedException();
        }

        #endregion

        public PritaNor.Blaise.Administer.DataContract.Deploy.Root[] ReadLogicalRoots()
        {
            return GetServerParkDefinitionLogic().ReadAllLogicalRoots();
        }

        public void CreateLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root rootToCreate)
        {
            GetServerParkDefinitionLogic().CreateLogicalRoot(rootToCreate);
        }
        public void UpdateLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root rootToUpdate)
        {
            throw new NotImplementedException();
        }
        public void DeleteLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root rootToDelete)
        {
            GetServerParkDefinitionLogic().DeleteLogicalRoot(rootToDelete);
        }


        public Website[] ReadWebsites() {
            return GetServerParkDefinitionLogic().ReadAllWebsites();
        }


        public PritaNor.Blaise.Administer.DataContract.Deploy.Root[] ReadRemoteLogicalRoots(string remoteServer, int remotePort)
        {
            if (Network.IsLocalmachine(remoteServer))
            {
                return ReadLogicalRoots();
            }
            else {
                throw new NotSupportedException("Only local machine is supported in standalone modus");
            }
        }

        #endregion

#if ! BACKWARDSCOMPATIBLE_2014

        #region SCA

        public PritaNor.Blaise.Administer.DataContract.Deploy.IServerParkDefinition[] ReadServerGroups2()
        {
            return GetServerParkDefinitionLogic().ReadAllServerParkDefinitions<PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition201603>();
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.IServerParkDefinition ReadServerGroup2(string nameOfServerPark)
        {
            return GetServerParkDefinitionLogic().ReadServerParkDefinition(nameOfServerPark);
        }


        public PritaNor.Blaise.Administer.DataContract.Deploy.IServerParkDefinition ReadServerGroup2(string nameOfServerPark, bool includeStatus)
        {
            return GetServerParkDefinitionLogic().ReadServerParkDefinition(nameOfServerPark);
        }


        public PritaNor.Blaise.Administer.DataContract.Deploy.IRoleInfo[] ReadDefinedRoles2()
        {
            return GetServerParkDefinitionLogic().ReadDefinedRoles();
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.IRoleInfo[] ReadRemoteDefinedRoles2(string remoteServer, int remotePort, string binding)
        {
            if (Network.IsLocalmachine(remoteServer))
            {
                return ReadDefinedRoles2();
            }
            else {
                throw new NotSupportedException("Only local machine is supported in standalone modus");
            }
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkOperationResult SaveServerParkDefinition2(PritaNor.Blaise.Administer.DataContract.Deploy.IServerParkDefinition park)
        {
            GetServerParkDefinitionLogic().CreateServerParkDefinition(park);
            return ServerParkOperationResult.OperationSuccess;
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkOperationResult DeleteServerParkDefinition2(PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2 park)
        {
            throw new NotImplementedException();
        }


        public PritaNor.Blaise.Administer.DataContract.Reporting.ReportingInfo GetReportingInfoForSurvey(Guid instrumentId, string serverpark)
        {
            throw new NotImplementedException();
        }
   
        #endregion

        #endif

        # region Unimplemented interface members

        public ServermanagerMode Mode { get; set; }
       
        #endregion

        #region SCA

        public SupportVersion DeployVersion
        {
            get;
            set;
        }

        public SupportVersion ConfigurationVersion
        {
            get;
            set;
        }

        public IInstrumentConfiguration201603[] ReadAllConfigurationSettings()
        {
            return GetConfigurationService().GetAllConfigurations201606();
        }

        public IMachineConfigurations201603[] GetMachineConfigurationsForPark(string serverparkname)
        {
            return GetConfigurationService().GetMachineConfigurationsForPark201606(serverparkname);
        }

        public string CanAddSurvey(PritaNor.Blaise.Administer.Package.Manifest manifest, string serverPark)
        {
            var surveyRoot = manifest.RuntimeConfiguration.SurveyRoot;
            if (string.IsNullOrEmpty(surveyRoot)) // register packageproject has surveyroot = null;
            {
                surveyRoot = manifest.Name;
            }
            var conf = GetConfigurationLogic();
            IInstrumentConfiguration cf = null;

            //null if instrument doest not exist;
            try
            {
                cf = conf.GetInstrumentConfiguration(manifest.Id);
            }
            catch
            {

            }

            if (cf != null)
            {
                if (String.Compare(cf.ServerParkName, serverPark, true) != 0)
                {
                    return string.Format("This survey already exists in another serverpark {0}", cf.ServerParkName);
                }

                if (String.Compare(cf.SurveyRoot, surveyRoot, true) != 0)
                {
                    return string.Format("This survey already exists in another root {0}", surveyRoot);
                }
            }

            return null;
        }
        #endregion

        # region Authorization methods
        public PritaNor.Blaise.Security.DataContract.Management.Role[] GetRoles(bool onlyAllowedRoles = false)
        {
            return GetCredentialLogic().GetRoles().ToArray();
        }

        public PritaNor.Blaise.Security.DataContract.Management.Role GetRole(long roleId) {
            return GetCredentialLogic().GetRole(roleId);
        }

        public long CreateRole(PritaNor.Blaise.Security.DataContract.Management.Role role) {
            return GetCredentialLogic().CreateRole(role);
        }

        public void UpdateRole(PritaNor.Blaise.Security.DataContract.Management.Role role) {
            GetCredentialLogic().UpdateRole(role);
        }

        public void UpdateRolePermissions(long roleId, PritaNor.Blaise.Security.DataContract.Management.ActionPermission[] permissions) {
            // should not be used anymore
        }

        public void UpdateUserPermissions(long userId, PritaNor.Blaise.Security.DataContract.Management.ActionPermission[] permissions)
        {
            // should not be used anymore
        }


        public void DeleteRole(PritaNor.Blaise.Security.DataContract.Management.Role role)
        {
            GetCredentialLogic().DeleteRole(role.Id);
        }

        public void DeleteRole(long roleId)
        {
            GetCredentialLogic().DeleteRole(roleId);
        }
        #endregion


        #region Support of SCT 2.3

        public IUser201606[] ReadAllUsers201606()
        {
            return GetCredentialLogic().GetAllUsers201606();

        }

        public IUser201606 ReadUser201606(string userName)
        {
            return GetCredentialLogic().GetUser201606(userName);
        }

        public void CreateUser201606(User201606 userToCreate)
        {
            GetCredentialLogic().CreateUser(userToCreate);
        }

        public void UpdateUser201606(User201606 userToUpdate)
        {
            GetCredentialLogic().UpdateUser(userToUpdate);
        }

        public void DeleteUser201606(IUser201606 userToDelete)
        {
            GetCredentialLogic().DeleteUser(userToDelete);

        }
        #endregion

    }
}
