/*
 * Deploys, configures, activates and removes instruments on a server park node.
 * DownloadExtractAndConfigureInstrument fetches a package over HTTP from the park's master address
 * into a temp file. ExtractAndConfigureInstrument then reads the package manifest and compares the
 * packaged data interface checksum with any existing data file, backing up and clearing sessions
 * before an overwrite. It unpacks the files into a folder under the park's root folder and stores
 * an InstrumentConfiguration built from the manifest and the meta. The static RootFolder map and
 * the static ServiceDeployed/ServiceRemoved events are shared by all instances, while the
 * constructor supplies a per-instance fallback root. Most steps are virtual factories or hooks
 * that a subclass can override, such as configuration storage, the deploy service proxy and
 * session deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Shared.Util;
using File = System.IO.File;

namespace PritaNor.Blaise.Administer.Notify.BusinessLogic
{
    public class NotifyLogic
    {
        /// <summary>
        /// Fallback root folder read from the server configuration at construction; GetRootFolder
        /// returns it when neither the park name nor the local development key is found in
        /// RootFolder.
        /// </summary>
        internal string _deployPathKey;

        public NotifyLogic()
        {
            var config = ServerConfig.Instance;
            _deployPathKey = config.GetSurveysRootFolder();
        }

        /// <summary>
        /// Runs before any static or instance use, so RootFolder is never null unless a caller
        /// later assigns null through the public setter.
        /// </summary>
        static NotifyLogic()
        {
            RootFolder = new Dictionary<string, Tuple<string, int>>();
        }

        public delegate void NotifyServiceDeployedDelegate(InstrumentMeta meta);

        public delegate void NotifyServiceRemovedDelegate(InstrumentMeta meta);

        /// <summary>
        /// Keyed by upper-cased server park name; only Item1, the folder path, is read in this
        /// class.
        /// </summary>
        public static Dictionary<string, Tuple<string, int>> RootFolder { get; set; }

        /// <summary>
        /// Static, so handlers attached anywhere receive notifications raised by every NotifyLogic
        /// instance.
        /// </summary>
        public static event NotifyServiceDeployedDelegate ServiceDeployed;

        public static event NotifyServiceRemovedDelegate ServiceRemoved;

        /// <summary>
        /// Lookup order is the park's own entry, then the development entry, then the configured
        /// fallback, e.g. "park1" is looked up as "PARK1". With the dictionary built by the static
        /// constructor keys compare case-sensitively, so entries must be stored upper-cased to be
        /// found. A null serverPark throws at ToUpper.
        /// </summary>
        public virtual string GetRootFolder(string serverPark)
        {
            var upperPark = serverPark.ToUpper();
            if (RootFolder.ContainsKey(upperPark))
            {
                return RootFolder[upperPark].Item1;
            }

            // Only reached when the park has no entry of its own.
            upperPark = "LocalDevelopment".ToUpper();
            if (RootFolder.ContainsKey(upperPark))
            {
                return RootFolder[upperPark].Item1;
            }

            return _deployPathKey;
        }

        /// <summary>
        ///     Creates an instance of IConfigurationFileReader.
        /// </summary>
        /// <returns></returns>
        public virtual IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader("RuntimeConfiguration.db");
        }

        /// <summary>
        ///     Creates an instance of InstrumentConfiguration.
        /// </summary>
        /// <returns></returns>
        public virtual InstrumentConfiguration CreateInstrumentConfiguration()
        {
            return new InstrumentConfiguration();
        }

        /// <summary>
        /// Builds the final configuration once the package is unpacked; every file name from the
        /// manifest is combined with instrumentFolder. The status starts from meta.Status, becomes
        /// "Active" when empty, and becomes "Invalid" for each missing meta, data or resource file.
        /// When several are missing, the last one checked (resource file) leaves its message in
        /// StatusInfo.
        /// </summary>
        public virtual InstrumentConfiguration CreateInstrumentConfiguration(Package.Manifest manifest,
            InstrumentMeta meta, string instrumentFolder)
        {
            var config = CreateInstrumentConfiguration();

            config.InstrumentName = meta.InstrumentName;
            config.InstrumentId = meta.InstrumentId;
            config.InstallDate = meta.InstallDate;
            config.InitialLayoutSetGroupName = manifest.RuntimeConfiguration.InitialLayoutSetGroupName;
            config.InitialLayoutSetName = manifest.RuntimeConfiguration.InitialLayoutSetName;
            config.InitialDataEntrySettingsName = manifest.RuntimeConfiguration.InitialDataEntrySettingsName;
            config.SurveyRoot = meta.InstrumentName;
            config.ServerParkName = meta.ServerPark;

            // A missing old meta file yields an empty name rather than a path under the folder.
            if (manifest.RuntimeConfiguration.OldMetaFile == null)
            {
                config.OldMetaFileName = string.Empty;
            }
            else
            {
                config.OldMetaFileName = Path.Combine(instrumentFolder, manifest.RuntimeConfiguration.OldMetaFile.Name);
            }

            config.Status = meta.Status;
            if (string.IsNullOrEmpty(config.Status))
            {
                config.Status = "Active";
            }

            if (manifest.RuntimeConfiguration.MetaFile != null)
            {
                config.MetaFileName = Path.Combine(instrumentFolder, manifest.RuntimeConfiguration.MetaFile.Name);
            }
            else
            {
                config.Status = "Invalid";
                config.StatusInfo = "Unable to read metafile from manifest";
            }

            if (manifest.RuntimeConfiguration.DataFile != null)
            {
                config.DataFileName = Path.Combine(instrumentFolder, manifest.RuntimeConfiguration.DataFile.Name);
            }
            else
            {
                config.Status = "Invalid";
                config.StatusInfo = "Unable to read datafile from manifest";
            }

            if (manifest.RuntimeConfiguration.ResourceFile != null)
            {
                config.ResourceFileName = Path.Combine(instrumentFolder, manifest.RuntimeConfiguration.ResourceFile.Name);
            }
            else
            {
                config.Status = "Invalid";
                config.StatusInfo = "Unable to read resourcefile from manifest";
            }

            // Both a non-null entry and a non-empty name are required; otherwise the literal
            // placeholder "Dummy" is stored.
            if (manifest.RuntimeConfiguration.AspStartPageFile != null &&
                !string.IsNullOrEmpty(manifest.RuntimeConfiguration.AspStartPageFile.Name))
            {
                config.StartPageFileName = Path.Combine(instrumentFolder, manifest.RuntimeConfiguration.AspStartPageFile.Name);
            }
            else
            {
                config.StartPageFileName = "Dummy";
            }

            return config;
        }

        /// <summary>
        /// Placeholder configuration used while installation runs; every layout and file field
        /// holds the same marker text. It is replaced by the manifest-based overload only after a
        /// successful extraction, so a failed install is saved with these markers.
        /// </summary>
        public virtual InstrumentConfiguration CreateInstrumentConfiguration(InstrumentMeta meta)
        {
            var config = CreateInstrumentConfiguration();
            config.InstrumentName = meta.InstrumentName;
            config.InstrumentId = meta.InstrumentId;
            config.InstallDate = meta.InstallDate;
            config.SurveyRoot = meta.InstrumentName;
            config.ServerParkName = meta.ServerPark;
            config.Status = meta.Status;
            config.InitialLayoutSetGroupName = "INSTALLATION IN PROGRESS";
            config.InitialLayoutSetName = "INSTALLATION IN PROGRESS";
            config.InitialDataEntrySettingsName = "INSTALLATION IN PROGRESS";
            config.MetaFileName = "INSTALLATION IN PROGRESS";
            config.DataFileName = "INSTALLATION IN PROGRESS";
            config.OldMetaFileName = "INSTALLATION IN PROGRESS";
            config.ResourceFileName = "INSTALLATION IN PROGRESS";
            config.StartPageFileName = "INSTALLATION IN PROGRESS";
            config.SilverlightApplicationFileName = "INSTALLATION IN PROGRESS";
            return config;
        }

        /// <summary>
        ///     Saves the instrument configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public virtual void SaveConfiguration(InstrumentConfiguration config)
        {
            // A new ConfigurationLogic is created on each call; exceptions from storage are
            // rethrown unchanged.
            IInstrumentConfigurationLogic logic = new ConfigurationLogic();

            try
            {
                logic.SetInstrumentConfiguration(config);
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///     Reads the instrument configuration.
        /// </summary>
        /// <param name="meta">The metadata.</param>
        /// <returns></returns>
        public virtual InstrumentConfiguration ReadConfiguration(InstrumentMeta meta)
        {
            // Returns null when nothing is stored for meta.InstrumentId, otherwise a copy built
            // with the copy constructor; ActivateInstrument and DeactivateInstrument use the
            // result directly and so require an existing configuration.
            InstrumentConfiguration result = null;
            IInstrumentConfigurationLogic logic = new ConfigurationLogic();
            try
            {
                var config = logic.GetInstrumentConfiguration(meta.InstrumentId);
                if (config != null)
                {
                    result = new InstrumentConfiguration(config);
                }
            }

            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        ///     Removes the instrument configuration.
        /// </summary>
        /// <param name="meta">The metadata.</param>
        public virtual void RemoveInstrumentConfiguration(InstrumentMeta meta)
        {
            IInstrumentConfigurationLogic logic = new ConfigurationLogic();

            try
            {
                logic.DeleteInstrumentConfiguration(meta.InstrumentId);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///     Notify that a service has been deployed
        /// </summary>
        /// <param name="meta"></param>
        public void OnNotifyServiceDeployed(InstrumentMeta meta)
        {
            // The null check skips raising when there are no subscribers; handlers run
            // synchronously on the caller's thread and an exception from one propagates to the
            // caller.
            if (ServiceDeployed != null)
            {
                ServiceDeployed(meta);
            }
        }

        /// <summary>
        ///     Notify that a service has been removed.
        /// </summary>
        /// <param name="meta"></param>
        public void OnNotifyServiceRemoved(InstrumentMeta meta)
        {
            if (ServiceRemoved != null)
            {
                ServiceRemoved(meta);
            }
        }

        /// <summary>
        ///     Downloads the extract and configure instrument.
        /// </summary>
        /// <param name="meta">The metadata.</param>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="Exception"></exception>
        public virtual void DownloadExtractAndConfigureInstrument(InstrumentMeta meta)
        {
            // The status set here is set again by ExtractAndConfigureInstrument, which also raises
            // ServiceDeployed, so on this path handlers receive it twice: before the download and
            // again before extraction.
            InstrumentConfiguration config = CreateInstrumentConfiguration(meta);
            config.Status = "Installing";
            OnNotifyServiceDeployed(meta);
            // An empty string signals a failed download; it is passed on so the configuration is
            // saved as "Failed" instead of an exception being thrown.
            string packageFile = DownloadInstrument(meta);
            ExtractAndConfigureInstrument(config, meta, packageFile);
        }

        /// <summary>
        ///     Extracts the and configure instrument.
        /// </summary>
        /// <param name="config">The configuration null to create new configuration</param>
        /// <param name="meta">The metadata.</param>
        /// <param name="packageFile">The package file.</param>
        /// <exception cref="System.IO.IOException"></exception>
        public virtual void ExtractAndConfigureInstrument(InstrumentConfiguration config, InstrumentMeta meta,
            string packageFile)
        {
            // A null config lets callers that already hold a package file start from the
            // placeholder configuration.
            if(config == null)
            {
                config = CreateInstrumentConfiguration(meta);
            }

            config.Status = "Installing";
            OnNotifyServiceDeployed(meta);
            // Download failure is recorded and saved at the end without throwing.
            if (string.IsNullOrEmpty(packageFile))
            {
                config.StatusInfo = "Failed to download the package";
                config.Status = "Failed";
            }
            else
            {
                // StatusInfo is updated before each step so that the configuration saved by the
                // catch blocks shows which step was running when an exception occurred.
                config.StatusInfo = "Package downloaded";
                var serverPark = new ServerParkDefinition() { Name = meta.ServerPark };
                if (serverPark != null)
                {
                    // Throws ArgumentException when the name resolves outside the root; this call
                    // sits outside the try, so that exception propagates without a "Failed"
                    // configuration being saved.
                    string instrumentFolder = this.GetInstrumentFolder(serverPark, meta.InstrumentName);

                    try
                    {
                        config.StatusInfo = "Reading manifest from package";
                        var manifest = IO.GetManifest(packageFile);

                        config.StatusInfo = "Getting datainterface from package";
                        // The packaged data interface must load: a null result makes
                        // IsDatabaseCompatible throw ArgumentNullException or the overwrite setup
                        // below fail, and either lands in the general catch.
                        string interfaceFile = IO.GetFile(packageFile, manifest.RuntimeConfiguration.DataFile.Name);
                        config.StatusInfo = $"Constructing datainterface from {interfaceFile}";
                        var interfaceFromPackage = GetDataInterface(interfaceFile);

                        // check if new data is compatible
                        var compatible = true;
                        Func<string, bool> doOverwrite;

                        // An existing folder means an earlier install; compatibility is only
                        // tested when that folder also holds the manifest's data file, otherwise
                        // compatible stays true.
                        if (Directory.Exists(instrumentFolder))
                        {
                            // instrument is already installed, we need to do some security checks
                            var existingDataFile = Path.Combine(instrumentFolder,
                                manifest.RuntimeConfiguration.DataFile.Name);
                            if (File.Exists(existingDataFile))
                            {
                                var existingDataInterface = GetDataInterface(existingDataFile);
                                compatible = IsDatabaseCompatible(existingDataInterface, interfaceFromPackage);

                                // Mode Never with an incompatible checksum aborts; the general
                                // catch saves the configuration as "Failed" with this explanatory
                                // StatusInfo.
                                if (!compatible &&
                                    manifest.DeploymentConfiguration.OverwriteDataFile == DataOverwriteMode.Never)
                                {
                                    config.StatusInfo =
                                        "Data interface is incompatible with existing data. Please remove existing survey first or allow overwrite of datafile.";
                                    throw new ApplicationException("Data interface is incompatible.");
                                }

                                // Backup and session clearing happen when data is incompatible
                                // (any mode other than Never reaches here) or when the mode is
                                // Always even if compatible. For example, compatible plus Always
                                // backs up, while compatible plus any other mode does neither.
                                if (!compatible ||
                                    manifest.DeploymentConfiguration.OverwriteDataFile == DataOverwriteMode.Always)
                                {
                                    // do a backup in all cases before we do the overwriting
                                    config.StatusInfo = "Backing up the database";
                                    // existingDataInterface is non-null here because the data file
                                    // was just found on disk.
                                    BackupDatabase(existingDataInterface, instrumentFolder);
                                    config.StatusInfo = "Clearing session for instrument";
                                    DeleteInstrumentSessions(manifest.Id, meta.ServerPark);
                                }
                            }
                        }
                        else
                        {
                            config.StatusInfo = "Creating folder for deployment";
                            // A fresh folder has no data to compare or back up.
                            Directory.CreateDirectory(instrumentFolder);
                        }

                        // With Always the predicate stays null. For other modes it returns false
                        // only for the packaged data file name when the data is compatible. For
                        // example, with data file "x.db" and compatible data, "x.db" gives false
                        // and every other name gives true; with incompatible data every name gives
                        // true. The comparison is case-sensitive on bare file names.
                        doOverwrite = null;
                        if (manifest.DeploymentConfiguration.OverwriteDataFile != DataOverwriteMode.Always)
                        {
                            var dataFile = Path.GetFileName(interfaceFromPackage.ConnectionInfo.GetDatabaseFileName());
                            doOverwrite = filename => !(filename.Equals(dataFile) && compatible);
                        }

                        config.StatusInfo = "Unpacking files";
                        IO.ExtractContents(packageFile, instrumentFolder, doOverwrite, null);
                        // The placeholder configuration is replaced by one built from the
                        // manifest, then marked "Active" with StatusInfo cleared.
                        config = CreateInstrumentConfiguration(manifest, meta, instrumentFolder);
                        config.StatusInfo = string.Empty;
                        config.Status = "Active";
                    }
                    catch (IOException ex)
                    {
                        // The exception message is appended to the step text, e.g. "Unpacking
                        // files - <message>", before saving and rethrowing.
                        config.Status = "Failed";
                        config.StatusInfo = config.StatusInfo + " - " + ex.Message;
                        SaveConfiguration(config);
                        throw;
                    }
                    catch (Exception)
                    {
                        // Other exceptions keep the step text as StatusInfo, save, and rethrow.
                        config.Status = "Failed";
                        SaveConfiguration(config);
                        throw;
                    }
                }
            }

            // Reached after a successful install and after a failed download; both outcomes are
            // stored.
            SaveConfiguration(config);
        }

        /// <summary>
        ///     Gets installation folder for the instrument with the specified name.
        /// </summary>
        /// <param name="serverpark">The serverpark.</param>
        /// <param name="instrumentName">Name of the instrument.</param>
        /// <returns></returns>
        public virtual string GetInstrumentFolder(IServerParkDefinition serverpark, string instrumentName)
        {
            // Resolves the root and the combined path to absolute form and requires the combined
            // path to start with the root plus a trailing separator. For example, with root
            // "C:\S", name "A" gives "C:\S\A" and passes, while "..\A" resolves to "C:\A" and
            // throws. The trailing separator stops a sibling like "C:\S2\A" from passing, and an
            // empty name also throws because "C:\S" lacks it.
            var rootFolder = GetRootFolder(serverpark.Name);
            var instrumentFolder = Path.Combine(rootFolder, instrumentName);

            // An empty root is treated as the current directory so GetFullPath receives a valid
            // argument.
            var fullRoot = Path.GetFullPath(string.IsNullOrEmpty(rootFolder) ? "." : rootFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullFolder = Path.GetFullPath(instrumentFolder);

            if (!fullFolder.StartsWith(fullRoot, StringComparison.Ordinal))
            {
                throw new ArgumentException("Instrument name does not denote a folder inside the root folder.",
                    nameof(instrumentName));
            }

            // The combined, unnormalised path is returned, not the resolved full path.
            return instrumentFolder;
        }

        /// <summary>
        /// These web server hooks return false in this class and take effect only when overridden.
        /// </summary>
        public virtual bool ConfigureCommercialWebServer(InstrumentMeta meta)
        {
            return false;
        }

        public virtual bool ConfigureCommercialWebServer(InstrumentMeta meta, InstrumentConfiguration config)
        {
            return false;
        }

        public virtual bool UpdateWebserverInSurveys(InstrumentMeta meta, string servername, string port)
        {
            return false;
        }

        /// <summary>
        ///     Downloads the package.
        /// </summary>
        /// <returns></returns>
        public virtual string DownloadInstrument(InstrumentMeta meta)
        {
            // GetTempFileName creates the empty target file before the download starts; on success
            // its path is returned.
            var tempFile = Path.GetTempFileName();

            try
            {
                IDeployService deployService = CreateDeployServiceServerParkClientProxy();
                // The park's master address becomes the host of the REST URL, with instrument name
                // and id as the last path segments.
                var masterIp = deployService.GetMasterAddress2(meta.ServerPark);
 
                var request =
                    System.Net.WebRequest.Create(
                        $"http://{masterIp}/Blaise/Administer/Services/REST/downloadpackage/{meta.InstrumentName}/{meta.InstrumentId}") as
                        System.Net.HttpWebRequest;
                // Credentials are registered for exactly this request URI under the Basic scheme.
                var credentials = new System.Net.CredentialCache();
                credentials.Add(
                    request.RequestUri,
                    "Basic",
                    new System.Net.NetworkCredential("InternalUser", "InternalPassword"));
                request.Credentials = credentials;

                // GetResponse throws a WebException for HTTP error statuses; that exception and
                // any other failure are caught below and turned into an empty string.
                using (var response = request.GetResponse() as System.Net.HttpWebResponse)
                {
                    try
                    {
                        using (var ms = response.GetResponseStream())
                        {
                            IO.SaveStreamToDisk(ms, tempFile);
                        }
                    }
                    finally
                    {
                        response.Close();
                    }
                }
            }

            catch (Exception)
            {
                return string.Empty;
            }

            return tempFile;
        }

        public virtual bool IsCommercialWebServerUsed(string serverpark)
        {
            return false;
        }

        /// <summary>
        /// Returns this machine's roles in the park definition. It matches servers whose IPv4
        /// address equals one of the host's or localhost's addresses, or whose name equals the host
        /// name ignoring case, then unions their role arrays. For example, matches with ["A","B"]
        /// and ["B","C"] give ["A","B","C"].
        /// </summary>
        public virtual string[] GetMyRoles(string serverpark)
        {
            var roles = new string[0];
            IDeployService deployService = CreateDeployServiceServerParkClientProxy();
            var result = deployService.GetServerParkDefinition(new ServerParkDefinition() { Name = serverpark });
            if (result != null && result.Servers != null && result.Servers.Length > 0)
            {
                var machineName = System.Net.Dns.GetHostName();

                var myIps = GetIpAddresses(machineName);

                // When the host name resolves to no IPv4 address, even the name match is skipped
                // and the empty array is returned.
                if (myIps != null && myIps.Length > 0)
                {
                    var localhostIp = GetIpAddresses("localhost");

                    if (localhostIp != null && localhostIp.Length > 0)
                    {
                        myIps = myIps.Union(localhostIp).ToArray();
                    }

                    var role = from x in myIps
                               join y in result.Servers
                                   on x equals y.IPAddressV4
                               select y.Roles;

                    role = role.Union(from x in result.Servers
                                      where machineName.Equals(x.Name, StringComparison.OrdinalIgnoreCase)
                                      select x.Roles);

                    if (role.Count() > 0)
                    {
                        // Aggregate merges the matched arrays pairwise with set union, removing
                        // duplicate roles; the Count check guards Aggregate, which throws on an
                        // empty sequence.
                        roles = role.Aggregate((x, y) => x.Union(y).ToArray());
                    }
                }
            }

            return roles;
        }

        internal static string[] GetIpAddresses(string machineName)
        {
            return System.Net.Dns.GetHostEntry(machineName).AddressList
                .Where(x => x.AddressFamily.Equals(System.Net.Sockets.AddressFamily.InterNetwork))
                .Select(ip => string.Join(".", ip.GetAddressBytes()))
                .ToArray();
        }

        /// <summary>
        /// Relative database names are resolved against the interface file's directory. Null is
        /// returned for non-file-based connections and for any exception while loading.
        /// </summary>
        public static string GetDataFileName(string interfaceFileName)
        {
            try
            {
                DataInterface dataInterface = DataInterfaceFactory.LoadFromFile(interfaceFileName, null, true);

                if (dataInterface.ConnectionInfo.IsFileBased)
                {
                    string datafilename = dataInterface.ConnectionInfo.GetDatabaseFileName();

                    if (!Path.IsPathRooted(datafilename))
                    {
                        datafilename = Path.Combine(Path.GetDirectoryName(interfaceFileName), datafilename);
                    }

                    return datafilename;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        ///     Gets the data interface.
        /// </summary>
        /// <param name="interfaceFile">The interface file.</param>
        /// <returns></returns>
        public virtual DataInterface GetDataInterface(string interfaceFile)
        {
            // Returns null when the file is missing; loading errors from the factory propagate.
            DataInterface result = null;

            if (File.Exists(interfaceFile))
            {
                result = DataInterfaceFactory.LoadFromFile(interfaceFile, null, false);
            }

            return result;
        }

        /// <summary>
        ///     Backups the physical database when file-based (file is copied and renamed)
        /// </summary>
        /// <param name="interfaceFile">The interface file.</param>
        /// <param name="rootfolder">The rootfolder.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public virtual void BackupDatabase(DataInterface interfaceFile, string rootfolder)
        {
            // A relative database name is resolved against rootfolder. The copy is named file +
            // "." + GUID text from index 5 (31 of 36 characters) + "." + a 14-digit timestamp +
            // ".bak", e.g. "d.db" becomes "d.db.<31 chars>.<14 digits>.bak". Nothing happens for
            // non-file-based connections or a missing file.
            if (interfaceFile == null)
            {
                throw new ArgumentNullException(nameof(interfaceFile));
            }

            if (interfaceFile.ConnectionInfo.IsFileBased)
            {
                var filename = interfaceFile.ConnectionInfo.GetDatabaseFileName();

                if (!Path.IsPathRooted(filename))
                {
                    filename = Path.Combine(rootfolder, filename);
                }

                if (File.Exists(filename))
                {
                    var backupfilename = string.Format("{0}.{1}.{2}.bak", filename, Guid.NewGuid().ToString().Substring(5),
                        DateTime.Now.ToString("yyyyMMddhhmmss"));
                    File.Copy(filename, backupfilename);
                }
            }
        }

        /// <summary>
        /// Does nothing in this class; it is called before removal and before a data overwrite, so
        /// an override supplies the actual session cleanup.
        /// </summary>
        internal virtual void DeleteInstrumentSessions(string instrumentId, string serverPark)
        {
        }
        /// <summary>
        ///     Compares the data checksums of both data interfaces.
        /// </summary>
        /// <param name="interfaceFile">The interface file 1.</param>
        /// <param name="interfaceFile2">The interface file 2.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public virtual bool IsDatabaseCompatible(DataInterface interfaceFile, DataInterface interfaceFile2)
        {
            if (interfaceFile == null)
            {
                throw new ArgumentNullException(nameof(interfaceFile));
            }

            if (interfaceFile2 == null)
            {
                throw new ArgumentNullException(nameof(interfaceFile2));
            }

            // Compatibility is decided only by equality of the two data checksums.
            return interfaceFile.DataCheckSum.Equals(interfaceFile2.DataCheckSum);
        }

        /// <summary>
        ///     Removes the files and configuration.
        /// </summary>
        /// <param name="meta">The metadata.</param>
        public virtual void RemoveFilesAndConfiguration(InstrumentMeta meta)
        {
            // Subscribers are notified first, then sessions are cleared, then the stored
            // configuration is deleted.
            OnNotifyServiceRemoved(meta);
            DeleteInstrumentSessions(meta.InstrumentId, meta.ServerPark);
            RemoveInstrumentConfiguration(meta);
        }

        /// <summary>
        ///     Activates the instrument.
        /// </summary>
        public virtual void ActivateInstrument(InstrumentMeta meta)
        {
            var config = ReadConfiguration(meta);
            config.Status = "Active";
            SaveConfiguration(config);
        }

        /// <summary>
        ///     Deactivates the instrument.
        /// </summary>
        public virtual void DeactivateInstrument(InstrumentMeta meta)
        {
            var config = ReadConfiguration(meta);
            config.Status = "Inactive";
            SaveConfiguration(config);
        }

        /// <summary>
        /// A new proxy is created per call; DownloadInstrument and GetMyRoles each obtain their
        /// own.
        /// </summary>
        public virtual IDeployService CreateDeployServiceServerParkClientProxy()
        {
            return new PritaNor.Blaise.Administer.Deploy.ClientProxy.DeployServiceClient();
        }
    }
}
