using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel.Channels;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.ClientProxy.Async;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Notify.BusinessLogic;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.ServerManagerComponent;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Session.BusinessLogic;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using File = System.IO.File;

#if __IOS__
using CoreFoundation;
#endif

namespace PritaNor.Blaise.Shared.App
{
    public class AdminLogic
    {
        private AdminLogic()
        {
        }

        private static readonly AdminLogic _instance = new AdminLogic();
        public static AdminLogic Instance => _instance;

        public event EventHandler<AdminLogicLoadEventArgs> OnAdminLogicLoaded;
        public event EventHandler<ProgressMessageEventArgs> OnDisplayProgress;

        public event EventHandler OnDeleteCompleted;

        public RemoteServer RemoteServer;
        public List<SurveyInfo> Surveys = new List<SurveyInfo>();
        static ServerManagerController _servermanager;
        public Exception LoadError;

        private LoadStatusEnum _loadStatus;
        private void AddLoadStatus(LoadStatusEnum loadStatus) { _loadStatus = _loadStatus | loadStatus; }
        private void RemoveLoadStatus(LoadStatusEnum loadStatus) { _loadStatus = _loadStatus ^ loadStatus; }
        public LoadStatusEnum LoadStatus { get { return _loadStatus; } }
        public bool IsLoaded => _loadStatus == LoadStatusEnum.All;
        private bool _useServer=true;
        public static ServerManagerController ServerManager
        {
            get
            {
                if (_servermanager == null)
                    _servermanager = new ServerManagerController();

                return _servermanager;
            }
        }

        public void Clear()
        {
            _loadStatus = LoadStatusEnum.None;
            RemoteServer = null;
            Surveys.Clear();
        }

        public void Load(string hostAddress, int port, int adminPort, int connectionTimeout, bool useHostAddress = true)
        {
            Logger.Log("Admin -> Admin Start Loading");
            _loadStatus = LoadStatusEnum.None;
            _useServer = useHostAddress;
            LoadError = null;
            Surveys.Clear();
          
            if (string.IsNullOrEmpty(hostAddress) || !_useServer )
            {
                RemoteServer = null;
                _useServer = false;
            }
            else
            {
                Exception exception=null;
                if (ProbeConnection(hostAddress, port, connectionTimeout, out exception))
                {
                    RemoteServer = new RemoteServer(hostAddress, port, adminPort);
                }
                else
                {
                    _useServer = false;
                    RemoteServer = null;
                    if (exception != null)
                        DisplayMessage(String.Format("Failed to connect to server {0} using port {1}. The following error occured: {2}",
                                          hostAddress, port, exception.Message), null, null, MessageDisplayKind.Dialog);
                    else
                        DisplayMessage(String.Format("Failed to connect to server {0} using port {1}. Check whether the host and port as specified in Dep Settings are correct.",
                                          hostAddress, port), null, null, MessageDisplayKind.Dialog);
                }
                 
            }
            DisplayMessage(string.Empty, 1);
            ThreadStart threadStart = new ThreadStart(() => LoadStep1_ReadLocalServerParks());
            Thread t1 = new Thread(threadStart);
            t1.Start();
        }

        public static bool ProbeConnection(string host, int port, int connectionTimeout, out Exception exception)
        {
            bool success=false;
            exception = null;
            if (string.IsNullOrEmpty(host))
                return false;

            using (TcpClient tcpClient = new TcpClient())
            {
                try
                {
                    var result = tcpClient.BeginConnect(host, port, null, null);
                    var waitSucceeded = result.AsyncWaitHandle.WaitOne(connectionTimeout*1000, false);
                    if (waitSucceeded)
                    {
                        try
                        {
                            tcpClient.EndConnect(result);
                            success = true;
                        }
                        catch(Exception innerexception)
                        {
                            exception = innerexception;
                            success = false;
                        }

                    }
                }
                catch (Exception connectexception)
                {
                    exception = connectexception;
                    success = false;
                }
            }
            return success;

        }

        // Step 1- Read the local SM park files
        private void LoadStep1_ReadLocalServerParks()
        {
            Logger.Log("Admin -> LoadStep1_ReadLocalServerParks");
            try
            {
                ServerManager.LoadLocalServerParkDefinitions(null);
            }
            catch
            {
                Logger.Log("AdminLogic -> Error in LoadStep1_ReadLocalServerParks");
            }
            DisplayMessage(string.Empty, 25);
            LoadStep2_SynchronizeServerParks();
        }

         // Step 2- Synchronize ServerPark Definitions
        private void LoadStep2_SynchronizeServerParks()
        {
            Logger.Log("Admin -> LoadStep2_SynchronizeServerParks");
            if (_useServer && RemoteServer != null)
            {
                try
                {
                    string serverparkpath = ServerConfigBase.Instance.GetServerManagerDatabaseFileName() + ".central";
                    if (File.Exists(serverparkpath))
                        File.Delete(serverparkpath);

                    ServerManager.LoadServerParks(RemoteServer.Address, RemoteServer.AdminPort);
                }
                catch (Exception e)
                {
                    Logger.Log("Error while synchronizing server parks.\r" + e.Message);
                    DisplayMessage("Error while synchronizing server parks.", null, e, MessageDisplayKind.Dialog);
                }
            }
            DisplayMessage(string.Empty, 50);
            LoadStep3_LoadRemoteSurveys();
        }

        // Step 4 - List the surveys that are DEPLOYED in this device.
        public void LoadStep4_LoadLocallyInstalledSurveys()
        {
            Logger.Log("Admin -> LoadStep4_LoadLocallyInstalledSurveys");

            RemoveLoadStatus(LoadStatusEnum.LocalInstalledSurveys);

            // Find out whether there are any surveys installed
            string libraryPath = new PritaNor.Blaise.Shared.Util.ServerConfig(null).GetRuntimeConfigurationFileName();

            if (File.Exists(libraryPath))
            {
                ConfigurationLogic configuration = new ConfigurationLogic();
                configuration.CreateConfigurationFileReader();

                foreach (IInstrumentConfiguration instrument in configuration.GetAllInstruments())
                {
                    SurveyInfo surveyInfo = new SurveyInfo(SurveyState.InstalledOnClient);
                    surveyInfo.Name = instrument.InstrumentName;
                    surveyInfo.Id = instrument.InstrumentId;
                    surveyInfo.ServerPark = instrument.ServerParkName;
                    surveyInfo.InstallDate = instrument.InstallDate;

                    surveyInfo.Host = null; // local

                    ServerManagerController localServerManager = new ServerManagerController();
                    // A survey without parks of its own (deployed here by a park on this machine) keeps the device's.
                    localServerManager.ServerParks = ServerManager.ServerParks;
                    localServerManager.LoadLocalServerParkDefinitions(surveyInfo.Name);
                    IServerParkDefinition serverparkmeta = localServerManager.GetServerParkDefinition(instrument.ServerParkName);
                    
                    // Update Remote Settings
                    if (serverparkmeta != null)
                    {
                        if (RemoteServer != null)
                        {
                            // update surveyinfo from instrument remote.config2(legacy remote.config, which was updated to remote.config2 due to new binding field)
                            IServerParkDefinition centralserverpark = ServerManager.GetServerParkDefinition(instrument.ServerParkName);
                            if (centralserverpark != null)
                            {
                                AddRemoteSettings(surveyInfo, Path.GetDirectoryName(instrument.DataFileName));

                                // replace local servermanager items with central server items
                                if (surveyInfo.RemoteHost == RemoteServer.Address)
                                {
                                    localServerManager.CloneServerPark(centralserverpark, serverparkmeta);
                                    localServerManager.UpdateDB(false, surveyInfo.Name);
                                }
                            }
                        }

                        if (!surveyInfo.SetRunMode(serverparkmeta))
                            surveyInfo.RunMode = PritaNor.Blaise.Administer.DataContract.Deploy.RunMode.Disconnected;
                        if (!surveyInfo.SetSessionMode(serverparkmeta))
                            surveyInfo.SessionMode = SessionMode.Server;
                        if (!surveyInfo.SetAuditTrailMode(serverparkmeta))
                            surveyInfo.AuditTrailMode = AuditTrailMode.Server;
                        if (!surveyInfo.SetDeleteDataAfterUpload(serverparkmeta))
                            surveyInfo.DeleteDataAfterUpload = false;
                        if (!surveyInfo.SetSyncDataWhenConnected(serverparkmeta))
                            surveyInfo.SyncDataWhenConnected = false;
                        if (!surveyInfo.SetSyncSurveysWhenConnected(serverparkmeta))
                            surveyInfo.SyncSurveysWhenConnected = false;

                        AddOrReplaceSurvey(surveyInfo);

                        IHasSyncDataWhenConnected syncSettings = serverparkmeta as IHasSyncDataWhenConnected;
                        if (syncSettings != null && syncSettings.SyncDataWhenConnected)
                            Task.Factory.StartNew(() => UploadData(surveyInfo));
                    }
                }
            }

            AddLoadStatus(LoadStatusEnum.LocalInstalledSurveys);

            DisplayMessage(string.Empty, 100);

            CheckAllLoaded();

        }


        public SurveyInfo GetSurveyInfo(string id)
        {
            foreach (SurveyInfo surveyInfo in Surveys)
                if (surveyInfo.Id == id)
                    return surveyInfo;
            return null;
        }

        public void AddOrReplaceSurvey(SurveyInfo surveyInfo)
        {
            SurveyInfo previousSurveyInfo = GetSurveyInfo(surveyInfo.Id);
            if (previousSurveyInfo != null)
            {
                lock (Surveys)
                {
                    Surveys.Remove(previousSurveyInfo);

                    SurveyInfo surveyInfoUpdated = null;
                    if (surveyInfo.SurveyState == SurveyState.InstalledOnClient && 
                        previousSurveyInfo.SurveyState == SurveyState.InstalledOnServer)
                    {
                        if (surveyInfo.RunMode == RunMode.ThinClient)
                        {
                            previousSurveyInfo.InstallDate = surveyInfo.InstallDate;
                            previousSurveyInfo.ServerPark = surveyInfo.ServerPark;
                            surveyInfoUpdated = previousSurveyInfo;
                        }
                        else
                        {
                            surveyInfo.ServerInstallDate = previousSurveyInfo.ServerInstallDate;
                            surveyInfo.ServerPark = previousSurveyInfo.ServerPark;
                            surveyInfoUpdated = surveyInfo;
                        }
                    }
                    else if (surveyInfo.SurveyState == SurveyState.InstalledOnServer && 
                        previousSurveyInfo.SurveyState == SurveyState.InstalledOnClient)
                    {
                        previousSurveyInfo.ServerInstallDate = surveyInfo.ServerInstallDate;
                        previousSurveyInfo.ServerPark = surveyInfo.ServerPark;
                        if (surveyInfo.RunMode == RunMode.ThinClient)
                        {
                            previousSurveyInfo.Port = surveyInfo.Port;
                            previousSurveyInfo.Host = surveyInfo.Host;
                        }
                        surveyInfoUpdated = previousSurveyInfo;

                    }
                    else
                        surveyInfoUpdated = surveyInfo;

                    if (surveyInfoUpdated != null)
                        Surveys.Add(surveyInfoUpdated);
                }

                
            }
            else
                lock (Surveys)
                    Surveys.Add(surveyInfo);

        }
        private void LoadStep3_LoadRemoteSurveys()
        {
            Logger.Log("Admin -> LoadStep3_LoadRemoteSurveys");

            if( !_useServer)
            {
                AddLoadStatus(LoadStatusEnum.RemoteInstalledSurveys);
                DisplayMessage(string.Empty, 75);
                LoadStep4_LoadLocallyInstalledSurveys();
            }
            else
            {
                RemoveLoadStatus(LoadStatusEnum.RemoteInstalledSurveys);
                GetSurveysInstalledOnServer();
            }
            
        }

        public virtual Binding CreateBinding()
        {
            LargeMessageBasicHttpBinding binding = new LargeMessageBasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.None);
            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            return binding;
        }

        public virtual System.ServiceModel.EndpointAddress CreateEndpoint(String address)
        {
            System.ServiceModel.EndpointAddress endpoint = new System.ServiceModel.EndpointAddress(address);

            return endpoint;
        }


        private void GetSurveysInstalledOnServer()
        {
            if (RemoteServer != null)
            {
                try
                {
                    Func<DeployServiceClientSuperProxy> createProxyMethod = () =>
                    {
                        DeployServiceClientSuperProxy proxy = _servermanager.CreateDeployProxyAsync();
                        proxy.GetListOfInstrumentsCompleted += HandleGetListOfInstrumentsCompleted;
                        return proxy;
                    };
                   
                    RetryPattern.RetryAsyncAction<DeployServiceClientSuperProxy>((proxy) => proxy.GetListOfInstrumentsAsync(null), createProxyMethod, BlaiseTokens.Current);
                }
                catch (Exception e)
                {
                    DisplayMessage("Retrieval of Remote Surveys failed !", 75, e);
                    Logger.Log("AdminLogic -> GetSurveysInstalledOnServer FAILED with: " + e.Message);
                    LoadStep4_LoadLocallyInstalledSurveys();
                }
            }
            else
            {
                DisplayMessage(string.Empty, 75);
                LoadStep4_LoadLocallyInstalledSurveys();
            }
        }

        public void SyncData(bool forceSync)
        {
            ThreadPool.QueueUserWorkItem(o =>
                {
                    List<SurveyInfo> surveys;
                    lock (Surveys)
                        surveys = Surveys.ToList();
                    foreach (SurveyInfo surveyInfo in surveys)
                    {
                        RunMode runMode = surveyInfo.RunMode;
                        if ((runMode == RunMode.ThickClientWithFallback || runMode == RunMode.Disconnected) &&
                            (forceSync || surveyInfo.SyncDataWhenConnected) && 
                             surveyInfo.SurveyState == SurveyState.InstalledOnClient)
                        {
                            try
                            {
                                UploadData(surveyInfo);
                            }
                            catch (Exception e)
                            {
                                DisplayMessage("Error while synchronizing data.", null, e, MessageDisplayKind.Dialog);
                            }
                        }
                    }
                });
        }

        public void SyncSurveys()
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                List<SurveyInfo> surveys;
                lock (Surveys)
                    surveys = Surveys.ToList();
                foreach (SurveyInfo surveyInfo in surveys)
                {
                    RunMode runMode = surveyInfo.RunMode;
                    if ((runMode == RunMode.ThickClientWithFallback || runMode == RunMode.Disconnected) &&
                        surveyInfo.SyncSurveysWhenConnected && 
                        surveyInfo.SurveyState == SurveyState.InstalledOnClient)
                    {
                        // download and deploy
                        try
                        {
                            DownloadPackageTask surveyPackageTask = new DownloadPackageTask(surveyInfo);
                            surveyPackageTask.Execute(HandlePackageDownloadComplete, true, false, false);
                        }
                        catch
                        {
                        }
                    }
                }

            });
        }

        private void HandlePackageDownloadComplete(bool result, bool overwriteExisting, bool calledFromOutside, string fileName, bool getAppPackage, Exception exception, SurveyInfo surveyInfo)
        {
            try
            {
                InstallSurvey(surveyInfo, fileName);
            }
            catch 
            {
            }
        }


        void HandleGetListOfInstrumentsCompleted(object sender, GetListOfInstrumentsCompletedEventArgs e)
        {
            if (e != null && !e.Cancelled)
            {
                if (e.Error != null)
                    LoadError = e.Error;
                else if (e.Instruments != null)
                {
                    foreach (InstrumentMeta instrumentMeta in e.Instruments)
                    {
                        SurveyInfo surveyInfo = new SurveyInfo(SurveyState.InstalledOnServer);
                        surveyInfo.Name = instrumentMeta.InstrumentName;
                        surveyInfo.Id = instrumentMeta.InstrumentId;
                        surveyInfo.RunMode = RunMode.ThinClient;//ClientType.Remote
                        surveyInfo.ServerPark = instrumentMeta.ServerPark;
                        surveyInfo.Host = RemoteServer.Address;
                        surveyInfo.Port = RemoteServer.Port;
                        surveyInfo.RemoteHost = RemoteServer.Address;
                        surveyInfo.Binding = ServerManager.Binding;
                        surveyInfo.ServerInstallDate= instrumentMeta.InstallDate;

                        IServerParkDefinition serverParkDefinition = ServerManager.GetServerParkDefinition(surveyInfo.ServerPark);
                        if (!surveyInfo.SetRunMode(serverParkDefinition))
                            surveyInfo.RunMode = RunMode.ThinClient;

                        if (!surveyInfo.SetSessionMode(serverParkDefinition))
                            surveyInfo.SessionMode = SessionMode.Server;

                        if (!surveyInfo.SetAuditTrailMode(serverParkDefinition))
                            surveyInfo.AuditTrailMode = AuditTrailMode.Server;

                        if (!surveyInfo.SetDeleteDataAfterUpload(serverParkDefinition))
                            surveyInfo.DeleteDataAfterUpload = false;

                        if (!surveyInfo.SetSyncDataWhenConnected(serverParkDefinition))
                            surveyInfo.SyncDataWhenConnected = false;

                        if (!surveyInfo.SetSyncSurveysWhenConnected(serverParkDefinition))
                            surveyInfo.SyncSurveysWhenConnected = false;

                        AddOrReplaceSurvey(surveyInfo);
                    }
                }
            }
            DisplayMessage(string.Empty, 75);
            LoadStep4_LoadLocallyInstalledSurveys();
        }

        public IList<SurveyInfo> GetInstalledSurveyList()
        {
            return Surveys.FindAll(x => x.SurveyState == SurveyState.InstalledOnClient);
        }

        public static Manifest ReadManifest(string packageFile)
        {
            return IO.GetManifest(packageFile);
        }

        /// <summary>
        /// Install the given package to the appropriate folder and configure it for BLAISE to open
        /// </summary>
        /// <param name="surveyInfo"></param>
        /// <param name="packageFilename"></param>
       public string InstallSurvey(SurveyInfo surveyInfo, string packageFilename)
        {
            NotifyLogic notifyLogic = null;
            Manifest manifest = null;

            if (string.IsNullOrEmpty(surveyInfo.ServerPark))
                surveyInfo.ServerPark = "LocalDevelopment";
            if (string.IsNullOrEmpty(surveyInfo.RemoteHost))
                surveyInfo.RemoteHost = surveyInfo.Host;

            string step = "";
            try
            {
                step = "Read manifest";
                manifest = ReadManifest(packageFilename);
                if (manifest == null)
                    throw new ArgumentNullException("Could not read manifest file");

                if (manifest.WithoutPages)
                    throw new ApplicationException("Cannot install instrument, because the meta file doesn't contain pre-generated interview pages. Be sure to build your project before deploying it to the server.");

                step = "Init logic";
                notifyLogic = new NotifyLogic();
                step = "Prepare Instrumentmeta";
                InstrumentMeta instrumentData = new InstrumentMeta()
                {
                    InstrumentName = manifest.Name,
                    InstrumentId = manifest.Id,
                    ServerPark = surveyInfo.ServerPark,
                    InstallDate = DateTime.Now
                };
                step = "Initiate Config";
                IServerParkDefinition serverParkMeta = ServerManager.GetServerParkDefinition(instrumentData.ServerPark);
                if (serverParkMeta != null)
                {
                    string instrumentFolder = notifyLogic.GetInstrumentFolder(serverParkMeta, instrumentData.InstrumentName);

                    InstrumentConfiguration config = notifyLogic.CreateInstrumentConfiguration(manifest, instrumentData, instrumentFolder);

                    Logger.Log(String.Format("Installing survey {0}", manifest.Name));

                    step = "Extract And Configure Instrument";

                    notifyLogic.ExtractAndConfigureInstrument(config, instrumentData, packageFilename);

                    // save some information in the SurveyInfo for this specific survey
                    surveyInfo.Id = manifest.Id;
                    surveyInfo.Name = manifest.Name;
                    surveyInfo.Host = null; // local

                    RemoteConfig2 instrumentremotesettings = new RemoteConfig2();
                    instrumentremotesettings.Binding = surveyInfo.Binding;
                    instrumentremotesettings.RemoteHost = surveyInfo.RemoteHost;
                    instrumentremotesettings.ServerPark = surveyInfo.ServerPark;
                    instrumentremotesettings.Port = surveyInfo.Port;
                    
                    var platform28settingsfile=Path.Combine(instrumentFolder, "remote.config2");
                    RemoteConfigFactory.SaveToFile2(instrumentremotesettings, platform28settingsfile);
                    
                    string sourceServerPark = ServerConfigBase.Instance.GetServerManagerDatabaseFileName();
                    string destServerPark = Path.Combine(instrumentFolder, ServerConfigBase.Instance.Config["ServerManagerDatabase"]);
                    File.Copy(sourceServerPark, destServerPark, true);
                    Instance.LoadStep4_LoadLocallyInstalledSurveys();
                }
            }
            catch (Exception e)
            {
                string exceptionstring = " Installing Survey FAILED with exception in step : " + step + "\n -> " + e.GetType().Name + " -" + e.Message;
                Logger.Log("Admin -> InstallSurvey " + exceptionstring);
                throw e;
            }
            finally
            {
                if (File.Exists(packageFilename))
                    File.Delete(packageFilename);

            }
            return null;
        }

       
        void CheckAllLoaded()
        {
            if (OnAdminLogicLoaded != null)
            {
                AdminLogicLoadEventArgs args = new AdminLogicLoadEventArgs();
                args.Surveys = Surveys;
                args.RemoteServer = RemoteServer;
                args.Error = LoadError;
                OnAdminLogicLoaded(this, args);

            }
        }


        public static bool IsClientTypeLocal(RunMode clientType)
        {
            return clientType == RunMode.Disconnected ||
                   clientType == RunMode.ThickClient ||
                   clientType == RunMode.ThickClientWithFallback;
        }

        public static string GetDataFileName(string instrumentID)
        {
            ConfigurationLogic configLogic = new ConfigurationLogic();
            return NotifyLogic.GetDataFileName(configLogic.GetInstrumentConfiguration(instrumentID).DataFileName);
        }


        #region Survey/Data operations

        public bool RemoveLocalSurvey(SurveyInfo survey, bool removeAllFiles = true)
        {
            if (survey == null || survey.SurveyState == SurveyState.InstalledOnServer)
                return true;

            NotifyLogic notifyLogic = null;

            notifyLogic = new NotifyLogic();
            try
            {
                //Prepare data
                InstrumentMeta instrumentData = new InstrumentMeta()
                {
                   InstrumentName = survey.Name,
                   InstrumentId = survey.Id, 
                   ServerPark = survey.ServerPark != null ? survey.ServerPark : string.Empty
                };
                ConfigurationLogic configLogic = new ConfigurationLogic();
                try
                {
                    new Runtime.Session.BusinessLogic.SessionLogic().RemoveInstrument(instrumentData.InstrumentId);
                }
                catch
                {
                }

                IInstrumentConfiguration instrumentConfig = configLogic.GetInstrumentConfiguration(instrumentData.InstrumentId);
                try
                {
                    if (instrumentConfig != null)
                    {
                        //remove reference from BLAISE config file
                        notifyLogic.DeactivateInstrument(instrumentData);
                        //remove the data directory
                        notifyLogic.RemoveFilesAndConfiguration(instrumentData);
                    }
                }
                catch
                {
                }

                InstrumentDeployPackageManager packageManager = new InstrumentDeployPackageManager();
                try
                {
                    packageManager.Delete(instrumentData);
                }
                catch{}

                try
                {
                    if (removeAllFiles)
                        DeleteInstrumentFiles(packageManager.GetRootFolder(instrumentData.ServerPark), instrumentConfig);
                }
                catch 
                {
                }

                PageCache.Instance.Clear();

                //force to reload
                LoadStep4_LoadLocallyInstalledSurveys();
            }
            catch (Exception e)
            {
                throw new ApplicationException("Removal of Survey failed\n" + e.Message);
            }

            return true;
        }
        

        public static void DeleteInstrumentFiles(string rootFolder, IInstrumentConfiguration instrumentConfig)
        {

            if (string.IsNullOrEmpty(rootFolder) || instrumentConfig == null)
                return;
            string surveyFolder = Path.Combine(rootFolder, instrumentConfig.SurveyRoot);

            DeleteFolderContent(surveyFolder);

            try
            {
                DirectoryInfo surveyFolderinfo = new DirectoryInfo(surveyFolder);
                if (surveyFolderinfo.Exists)
                {
                    if ((surveyFolderinfo.Attributes & FileAttributes.ReadOnly) > 0)
                        surveyFolderinfo.Attributes &= ~FileAttributes.ReadOnly;

                    surveyFolderinfo.Delete();
                }
            }
            catch
            {
            }
        }

        public static void DeleteFolderContent(string folder)
        {

            DirectoryInfo instrumentDataFolderInfo = new DirectoryInfo(folder);
            if (instrumentDataFolderInfo.Exists)
            {
                foreach (FileInfo file in instrumentDataFolderInfo.EnumerateFiles())
                {
                    try
                    {
                        if ((file.Attributes & FileAttributes.ReadOnly) > 0)
                            file.Attributes &= ~FileAttributes.ReadOnly;

                        file.Delete();
                    }
                    catch 
                    {
                    }
                }
                foreach (var directory in instrumentDataFolderInfo.GetDirectories())
                {
                    try
                    {
                        if ((directory.Attributes & FileAttributes.ReadOnly) > 0)
                            directory.Attributes &= ~FileAttributes.ReadOnly;

                        DeleteFolderContent(directory.FullName);
                        directory.Delete();
                    }
                    catch
                    {
                    }
                }
            }
        }


        private void AddRemoteSettings(SurveyInfo surveyInfo, string path)
        {
            // there might be a remote.config2 file in which settings for this survey exist
            string remoteconfigFile = Path.Combine(path, "remote.config2");
            if (File.Exists(remoteconfigFile))
            {
                RemoteConfig2 remoteconfig = RemoteConfigFactory.LoadFromFile2(remoteconfigFile);
                if (remoteconfig != null)
                {
                    surveyInfo.RemoteHost = remoteconfig.RemoteHost;
                    if (string.IsNullOrEmpty(surveyInfo.RemoteHost)) // if host empty then sett the host from the connected server
                    {
                        surveyInfo.Binding = ConfigurationManager.ExternalBinding;
                        surveyInfo.RemoteHost = RemoteServer.Address; // set from connected server
                        surveyInfo.Port = RemoteServer.Port;
                    }
                    else
                    { 
                        surveyInfo.Binding = remoteconfig.Binding;
                        surveyInfo.ServerPark = remoteconfig.ServerPark;
                        surveyInfo.Port = remoteconfig.Port;
                    }
                    remoteconfig = null;
                }
                else
                {
                    surveyInfo.Binding = ConfigurationManager.ExternalBinding;
                    surveyInfo.RemoteHost = RemoteServer.Address; // set from connected server
                    surveyInfo.Port = RemoteServer.Port;
                }
            }
            else
            { // see if we have a legacy remote.config file
                remoteconfigFile = Path.Combine(path, "remote.config");
                if (File.Exists(remoteconfigFile))
                {
                    RemoteConfig remoteconfig = RemoteConfigFactory.LoadFromFile(remoteconfigFile);
                    if (remoteconfig != null)
                    {
                        surveyInfo.RemoteHost = remoteconfig.RemoteHost;
                        if (string.IsNullOrEmpty(surveyInfo.RemoteHost)) // if host empty then sett the host from the connected server
                        {
                            surveyInfo.RemoteHost = RemoteServer.Address; // set from connected server
                            surveyInfo.Port = RemoteServer.Port;
                        }
                        else
                        {
                            surveyInfo.ServerPark = remoteconfig.ServerPark;
                            surveyInfo.Port = remoteconfig.Port;
                        }
                        remoteconfig = null;
                    }
                    else
                    {
                        surveyInfo.RemoteHost = RemoteServer.Address; // set from connected server
                        surveyInfo.Port = RemoteServer.Port;
                    }
                }
                else
                {
                    surveyInfo.RemoteHost = RemoteServer.Address; // set from connected server
                    surveyInfo.Port = RemoteServer.Port;
                }

            }
        }


        public int DownloadCases(SurveyInfo surveyInfo, string recordFilter, bool overwriteExistingData, out int recordsAffected)
        {
            recordsAffected = 0;
            try
            {
                Logger.Log(string.Format("Begin download cases {0}", surveyInfo.Name));
                if (surveyInfo == null)
                    throw new OperationCanceledException("Error while downloading cases. SurveyInfo is not assigned");

                InstrumentMeta instrumentData = new InstrumentMeta() { InstrumentName = surveyInfo.Name, InstrumentId = surveyInfo.Id, ServerPark = surveyInfo.ServerPark };
                var configlogic = new NotifyLogic();
                InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);

                if (config == null)
                    throw new ApplicationException("Error while downloading cases. No configuration found for this survey on device");

                string dataFileName = config.DataFileName;

                AddRemoteSettings(surveyInfo, Path.GetDirectoryName(dataFileName));
                if (surveyInfo.Port < 1 || string.IsNullOrEmpty(surveyInfo.RemoteHost))
                    throw new OperationCanceledException("Error while downloading cases. Remote Server unknown");

                return Download.DownloadCases(instrumentData, surveyInfo.Binding, surveyInfo.RemoteHost, surveyInfo.Port, dataFileName, recordFilter, overwriteExistingData, out recordsAffected);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Download of cases for survey" + surveyInfo.Name + "failed \n" + e.Message);
            }
        }


        public string GetMetaFileName(SurveyInfo surveyInfo)
        {
            InstrumentMeta instrumentData = new InstrumentMeta() { InstrumentName = surveyInfo.Name, InstrumentId = surveyInfo.Id, ServerPark = surveyInfo.ServerPark };
            var configlogic = new NotifyLogic();
            InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);

            if (config == null)
                throw new ApplicationException("Error while retrieving data file name. No configuration found for this survey on device");

            return config.MetaFileName;
        }

        public string GetDataFileName(SurveyInfo surveyInfo)
        {
            InstrumentMeta instrumentData = new InstrumentMeta() { InstrumentName = surveyInfo.Name, InstrumentId = surveyInfo.Id, ServerPark = surveyInfo.ServerPark };
            var configlogic = new NotifyLogic();
            InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);

            if (config == null)
                throw new ApplicationException("Error while retrieving data file name. No configuration found for this survey on device");

            return config.DataFileName;
        }


        public DataTable GetData(SurveyInfo surveyInfo, string[] selectedFields, string recordFilter, string keyName, bool includeRecordStream, int maxFieldCount = -1)
        {
            try
            {
                Logger.Log(string.Format("Begin GetData {0}", surveyInfo.Name));
                if (surveyInfo == null)
                    throw new OperationCanceledException("Error while getting data. SurveyInfo is not assigned");
                
                InstrumentMeta instrumentData = new InstrumentMeta() { InstrumentName = surveyInfo.Name, InstrumentId = surveyInfo.Id, ServerPark = surveyInfo.ServerPark };
                var configlogic = new NotifyLogic();
                InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);

                if (config == null)
                    throw new ApplicationException("Error while getting data. No configuration found for this survey on device");

                string dataFileName = config.DataFileName;

                if (surveyInfo.SurveyState == SurveyState.InstalledOnClient)
                    return DataManager.GetLocallyStoredData(instrumentData, dataFileName, selectedFields, recordFilter, keyName, includeRecordStream, maxFieldCount);// get from locally installed files

                AddRemoteSettings(surveyInfo, Path.GetDirectoryName(dataFileName));
                if (surveyInfo.Port <1 || string.IsNullOrEmpty(surveyInfo.RemoteHost))
                    throw new OperationCanceledException("Error while getting data. Remote Server unknown");
               
                // get from server
                return DataManager.GetData(instrumentData, surveyInfo.Binding, surveyInfo.RemoteHost, surveyInfo.Port, dataFileName, selectedFields, recordFilter, keyName, includeRecordStream, maxFieldCount);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Gettting data for survey" + surveyInfo.Name + "failed \n" + e.Message);
            }
        }

        public bool DeleteLocalData(SurveyInfo surveyInfo, string primaryKeyValue = null, bool notifyIsCompleted = true)
        {
            bool deleted = false;
            Logger.Log(string.Format("Begin Delete of data survey {0}", surveyInfo.Name));
            try
            {
                if (surveyInfo == null)
                    throw new OperationCanceledException("Error while deleting data. SurveyInfo is not assigned");

                InstrumentMeta instrumentData = new InstrumentMeta() { InstrumentName = surveyInfo.Name, InstrumentId = surveyInfo.Id, ServerPark = surveyInfo.ServerPark };
                var configlogic = new NotifyLogic();
                InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);
                if (config == null)
                    throw new ApplicationException("Error while deleting data. No configuration found for this survey on device");

                string dataFileName = config.DataFileName;

                deleted = Upload.DeleteLocalData(instrumentData, dataFileName, primaryKeyValue);

                if (notifyIsCompleted && OnDeleteCompleted != null)
                    OnDeleteCompleted(this, EventArgs.Empty);
            }
            catch
            {
                deleted = false;
            }
            return deleted;
        }
        public int UploadData(SurveyInfo surveyInfo, string primaryKeyValue=null)
        {
            try
            {
                Logger.Log(string.Format("Begin upload data {0}", surveyInfo.Name));
                if (surveyInfo == null)
                    throw new OperationCanceledException("Error while downloading cases. Remote Server not set");

                InstrumentMeta instrumentData = new InstrumentMeta() { InstrumentName = surveyInfo.Name, InstrumentId = surveyInfo.Id, ServerPark = surveyInfo.ServerPark };
                var configlogic = new NotifyLogic();
                InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);
                if (config == null)
                    throw new ApplicationException("Error while uploading data. No configuration found for this survey on device");

                string dataFileName = config.DataFileName;

                AddRemoteSettings(surveyInfo, Path.GetDirectoryName(dataFileName));
                if (surveyInfo.Port < 1 || string.IsNullOrEmpty(surveyInfo.RemoteHost))
                    throw new OperationCanceledException("Error while uploading cases. Remote Server unknown");

                int uploadcount = Upload.UploadData(instrumentData, dataFileName, surveyInfo.Binding, surveyInfo.RemoteHost, surveyInfo.Port, primaryKeyValue);
                if (surveyInfo.DeleteDataAfterUpload)
                    DeleteLocalData(surveyInfo, primaryKeyValue);

                return uploadcount;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error while uploading data " + surveyInfo.Name + "\n" + e.Message);
            }
        }


        public static long?GetLocalDataCount(SurveyInfo surveyInfo)
        {
            try
            {

                InstrumentMeta instrumentData = surveyInfo.CreateInstrumentData();
                var configlogic = new NotifyLogic();
                InstrumentConfiguration config = configlogic.ReadConfiguration(instrumentData);
                if (config == null)
                    return null;

                string dataFileName = config.DataFileName;

                return Upload.GetLocalDataCount(instrumentData, dataFileName);
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region Message displaying

        void DisplayMessage(string message, int? progress = null, Exception exception=null, MessageDisplayKind displaykind=MessageDisplayKind.Short)
        {
            if (OnDisplayProgress != null)
            {
                OnDisplayProgress(this,new ProgressMessageEventArgs () { Message = message, Progress = progress, Exception = exception, DisplayKind=displaykind});
            }
        }
        #endregion

    }
}
