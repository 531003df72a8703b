/*
 * Integration tests of the shared app logic, run against a started server park and the device's
 * local store. Each test instance captures the process-wide configuration file, server manager
 * database and root folder settings, and Dispose restores them because the tests change them.
 * ConnectAndLoad logs AdminLogic on at the park and waits for its load event. InstallSurvey runs
 * the install task with the park's management port swapped in, InstallSample installs the bundled
 * sample package locally, StoreCase writes a case through a RecordAccessor, and Names reads the
 * Name answers back with a query. The tests cover log-on, install, upload, filtered download, sync
 * failure reporting, browsing and deleting local data, the offered survey actions, remote config
 * files, record XML, session data decoding and key splitting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using PritaNor.Blaise.ServerManagerComponent;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.InstrumentDefinition.XmlSerializers;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Notify.BusinessLogic;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using Xunit;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;
using File = System.IO.File;
using IDataField = PritaNor.Blaise.Data.DataStructure.IDataField;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Tests.Shared.App
{
    public class Part123_SharedAppTests : IDisposable
    {
        // The server manager and configuration files the app's logic sets for the whole process.
        readonly string _configurationFile = ConfigurationLogic.ConfigurationDataFileName, _serverManagerFile = ServerParkDefinitionLogic.DatabaseFile;
        /// <summary>
        /// xUnit creates a new instance for each test, so these fields capture the statics before
        /// every test. The dictionaries are kept by reference: Dispose puts the same objects back,
        /// not their contents at capture time.
        /// </summary>
        readonly Dictionary<string, Tuple<string, int>> _roots = NotifyLogic.RootFolder, _packageRoots = InstrumentDeployPackageManager.RootFolder;

        /// <summary>
        /// Runs after each test and puts back the four static settings captured when the instance
        /// was made.
        /// </summary>
        public void Dispose()
        {
            ConfigurationLogic.ConfigurationDataFileName = _configurationFile;
            ServerParkDefinitionLogic.DatabaseFile = _serverManagerFile;
            NotifyLogic.RootFolder = _roots;
            InstrumentDeployPackageManager.RootFolder = _packageRoots;
        }

        static System.Security.SecureString Secure(string text)
        {
            var result = new System.Security.SecureString();
            // Each character is appended so the text reaches Connect as a SecureString; an empty
            // text gives an empty one.
            foreach (char c in text) result.AppendChar(c);
            return result;
        }

        /// <summary>
        /// A park with the survey deployed, the app logged on at it and its surveys loaded, as MainActivity
        /// connects.
        /// </summary>
        static ServerParkDomain ConnectAndLoad(out AdminLogicLoadEventArgs loaded)
        {
            // The started park supplies the external port for log-on and the management port for
            // the load.
            ServerParkDomain park = ServerParkDomain.Started;
            Assert.Equal(ConnectionResult.Success, AdminLogic.ServerManager.Connect("http", "localhost", park.ExternalPort, ServerParkDomain.User, Secure(ServerParkDomain.Password)));
            // Load reports back through the OnAdminLogicLoaded event. The handler keeps the
            // arguments and signals, and the test fails if no event arrives within 30 seconds.
            var done = new ManualResetEvent(false);
            AdminLogicLoadEventArgs result = null;
            EventHandler<AdminLogicLoadEventArgs> handler = (sender, e) => { result = e; done.Set(); };
            AdminLogic.Instance.OnAdminLogicLoaded += handler;
            AdminLogic.Instance.Load("localhost", park.ExternalPort, park.ManagementPort, 5);
            Assert.True(done.WaitOne(30000));
            // The handler is removed so later loads cannot overwrite this result.
            AdminLogic.Instance.OnAdminLogicLoaded -= handler;
            loaded = result;
            return park;
        }

        /// <summary>
        /// Downloads the survey's package from the park (the management port of the app's settings) and installs
        /// it with the app's InstallSurveyTask; gives the messages it shows.
        /// </summary>
        static string[] InstallSurvey(ServerParkDomain park, SurveyInfo survey)
        {
            // The install task takes the management port from ConfigurationManager. It is swapped
            // to the park's port and restored in finally, even if the install throws.
            int managementPort = ConfigurationManager.ManagementCommunicationPort;
            ConfigurationManager.ManagementCommunicationPort = park.ManagementPort;
            try
            {
                var messages = new List<string>();
                var task = new PritaNor.Blaise.Runtime.DepAndroid2.InstallSurveyTask(new Android.App.Activity(), survey);
                // Each message is kept as "DisplayKind: Message", e.g. "Success: Survey Sample
                // installed".
                task.OnDisplayProgressMessage += (sender, e) => messages.Add(e.DisplayKind + ": " + e.Message);
                task.Execute();
                // Messages starting with "Install" are dropped, leaving the outcome lines the
                // tests assert on.
                return messages.Where(message => !message.StartsWith("Install")).ToArray();
            }
            finally
            {
                ConfigurationManager.ManagementCommunicationPort = managementPort;
            }
        }

        [Fact]
        public void ConnectAndLoad_LogsOnAtTheParkAndListsItsSurveys()
        {
            AdminLogicLoadEventArgs loaded;
            ServerParkDomain park = ConnectAndLoad(out loaded);
            var trace = new StringWriter();
            // The listener is attached only around the refused log-on, so the trace text checked
            // below holds its reason.
            var listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            ConnectionResult refused = AdminLogic.ServerManager.Connect("http", "localhost", park.ExternalPort, ServerParkDomain.User, Secure("wrong"));
            Trace.Listeners.Remove(listener);

            Assert.Equal(ConnectionResult.Failure, refused);
            Assert.Contains("Invalid username/password combination", trace.ToString());
            Assert.Null(loaded.Error);
            // The server manager lists exactly the one park the log-on reached.
            Assert.Equal(new[] { ServerParkDomain.ParkName }, AdminLogic.ServerManager.ServerParks.Select(p => p.Name));
            // (listed from the server: only the server gives an install date there, also for a survey this device installed)
            Assert.Equal(new[] { "Sample" }, loaded.Surveys.Where(s => s.ServerInstallDate != default(DateTime)).Select(s => s.Name));
        }

        // The app logs on again when it reloads (after Remove survey): the list call of the earlier load is not
        // repeated, since its answer reached an AdminLogic cleared for the new load and ended the app.
        [Fact]
        public void ConnectAgain_DoesNotRepeatTheEarlierLoadsListCall()
        {
            AdminLogicLoadEventArgs loaded;
            ServerParkDomain park = ConnectAndLoad(out loaded);
            var listedAgain = new ManualResetEvent(false);
            EventHandler<AdminLogicLoadEventArgs> handler = (sender, e) => listedAgain.Set();
            AdminLogic.Instance.OnAdminLogicLoaded += handler;
            // A second successful Connect must not raise another load event within 3 seconds.
            Assert.Equal(ConnectionResult.Success, AdminLogic.ServerManager.Connect("http", "localhost", park.ExternalPort, ServerParkDomain.User, Secure(ServerParkDomain.Password)));
            // WaitOne returns false on timeout, which is the outcome the test expects.
            bool repeated = listedAgain.WaitOne(3000);
            AdminLogic.Instance.OnAdminLogicLoaded -= handler;

            Assert.False(repeated);
        }

        [Fact]
        public void InstallSurvey_DownloadsThePackageFromTheParkAndInstallsIt()
        {
            AdminLogicLoadEventArgs loaded;
            ServerParkDomain park = ConnectAndLoad(out loaded);
            SurveyInfo survey = loaded.Surveys.Single(s => s.Name == "Sample");

            // The success message and the local data file both show the install went through. The
            // survey is then removed so later tests start without it.
            Assert.Contains("Success: Survey Sample installed", InstallSurvey(park, survey));
            Assert.True(File.Exists(AdminLogic.Instance.GetDataFileName(survey)));
            AdminLogic.Instance.RemoveLocalSurvey(survey);
        }

        [Fact]
        public void UploadData_SendsTheCasesEnteredOnTheDeviceToTheParksDataFile()
        {
            AdminLogicLoadEventArgs loaded;
            ServerParkDomain park = ConnectAndLoad(out loaded);
            SurveyInfo survey = loaded.Surveys.Single(s => s.Name == "Sample");
            InstallSurvey(park, survey);
            try
            {
                // Local data is cleared first so only the two new cases are uploaded and the count
                // can be exactly 2.
                AdminLogic.Instance.DeleteLocalData(survey);
                var device = new RecordAccessor { DataFileName = AdminLogic.Instance.GetDataFileName(survey) };
                // GUID suffixes keep the names unique in the park's data file, which may already
                // hold other tests' cases. This is why the check is a subset, not equality.
                string ann = "Ann " + Guid.NewGuid().ToString("N"), bob = "Bob " + Guid.NewGuid().ToString("N");
                // The name is given as a quoted string literal; the text read back has no quotes.
                StoreCase(device, "'" + ann + "'");
                StoreCase(device, "'" + bob + "'");

                Assert.Equal(2, AdminLogic.Instance.UploadData(survey));
                Assert.Subset(new HashSet<string>(Names(park.Park.GetDataFileName("Sample"))), new HashSet<string> { ann, bob });
            }
            finally
            {
                AdminLogic.Instance.RemoveLocalSurvey(survey);
            }
        }

        // The app's sync on a new connection (NetworkStatusBroadcastReceiver): a survey whose upload fails, here
        // one with no configuration on the device, is shown to the app as a failed sync, and the app goes on.
        [Fact]
        public void SyncData_ASurveyWhoseUploadFails_IsShownAsAFailedSync()
        {
            // A random id gives a survey the device holds no configuration for, and
            // SyncDataWhenConnected marks it for the sync.
            var survey = new SurveyInfo(SurveyState.InstalledOnClient) { Id = Guid.NewGuid().ToString(), Name = "Unconfigured", RunMode = RunMode.Disconnected, SyncDataWhenConnected = true };
            List<SurveyInfo> surveys = AdminLogic.Instance.Surveys;
            var shown = new ManualResetEvent(false);
            ProgressMessageEventArgs failure = null;
            // Only messages that carry an exception count as the failure; other progress messages
            // are ignored.
            EventHandler<ProgressMessageEventArgs> handler = (sender, e) => { if (e.Exception != null) { failure = e; shown.Set(); } };
            AdminLogic.Instance.OnDisplayProgress += handler;
            // (a list of its own, which the sync goes through)
            AdminLogic.Instance.Surveys = new List<SurveyInfo> { survey };
            try
            {
                // The failure arrives through OnDisplayProgress, so the test waits up to 30
                // seconds for it.
                AdminLogic.Instance.SyncData(false);

                Assert.True(shown.WaitOne(30000));
                Assert.Equal(MessageDisplayKind.Dialog, failure.DisplayKind);
                Assert.Contains("Unconfigured", failure.Exception.Message);
            }
            finally
            {
                AdminLogic.Instance.OnDisplayProgress -= handler;
                // The handler and the app's own survey list are restored even when an assertion
                // fails.
                AdminLogic.Instance.Surveys = surveys;
            }
        }

        [Fact]
        public void DownloadCases_WithARecordFilterBringsOnlyTheMatchingCasesToTheDevice()
        {
            AdminLogicLoadEventArgs loaded;
            ServerParkDomain park = ConnectAndLoad(out loaded);
            SurveyInfo survey = loaded.Surveys.Single(s => s.Name == "Sample");
            InstallSurvey(park, survey);
            try
            {
                AdminLogic.Instance.DeleteLocalData(survey);
                var server = new RecordAccessor { DataFileName = park.Park.GetDataFileName("Sample") };
                StoreCase(server, "'Ann'");
                // StoreCase returns the FormID, which the filter expression below picks.
                int bob = StoreCase(server, "'Bob'");
                int updated;

                // (the case picked by its form id)
                AdminLogic.Instance.DownloadCases(survey, "[FORMID] = " + bob, true, out updated);

                // Only Bob's case reached the device, although Ann's is also in the park's file.
                Assert.Equal(new[] { "Bob" }, Names(AdminLogic.Instance.GetDataFileName(survey)));
            }
            finally
            {
                AdminLogic.Instance.RemoveLocalSurvey(survey);
            }
        }

        /// <summary>The Name answers of the sample's cases in a data file, in order.</summary>
        static string[] Names(string dataFile)
        {
            var names = new List<string>();
            using (var connection = new BlaiseConnection(dataFile))
            {
                connection.Open();
                System.Data.IDbCommand command = connection.CreateCommand();
                // The table is named after the survey, Sample, and each row's Name is read as
                // text.
                command.CommandText = "SELECT Name FROM Sample";
                using (System.Data.IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(System.Convert.ToString(reader[0]));
                    }
                }
            }
            // The names are sorted so callers need not depend on file order; Bob then Ann reads
            // back as Ann, Bob.
            return names.OrderBy(name => name).ToArray();
        }

        [Fact]
        public void RemoteConfig2_TheSettingsAnInstalledSurveyKeepsReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config2");
            try
            {
                // Three strings and a numeric port are saved; all four must read back unchanged.
                RemoteConfigFactory.SaveToFile2(new RemoteConfig2 { Binding = "http", RemoteHost = "localhost", ServerPark = "LocalDevelopment", Port = 8031 }, file);

                RemoteConfig2 read = RemoteConfigFactory.LoadFromFile2(file);

                Assert.Equal(new object[] { "http", "localhost", "LocalDevelopment", 8031 }, new object[] { read.Binding, read.RemoteHost, read.ServerPark, read.Port });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void InstallSurvey_ReadsThePackagesManifestAndConsumesThePackage()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string package = folder + ".bpkg";
            Directory.CreateDirectory(folder);
            try
            {
                // The manifest lists one model file, Survey.bmix, also named as the meta file. It
                // is saved next to that file before the folder is packed.
                Manifest.Construct("Survey", "4c7a2c14-7c41-4d35-9f0e-3c1c7c2a1b01").WithFiles(new[] { "Survey.bmix" }).WithMetaFile("Survey.bmix")
                    .GenerateXml().Save(Path.Combine(folder, "Survey.manifest"));
                File.WriteAllText(Path.Combine(folder, "Survey.bmix"), "model");
                // The folder is packed into the .bpkg file beside it.
                PritaNor.Blaise.Administer.Package.IO.PackageFolder(package, folder);

                Assert.Equal("Survey", AdminLogic.ReadManifest(package).Name);
                var survey = new SurveyInfo(SurveyState.InstalledOnServer) { ServerPark = "NoSuchPark" };
                // For a park that does not exist the install returns null, and the package file is
                // still gone afterwards.
                Assert.Null(AdminLogic.Instance.InstallSurvey(survey, package));
                Assert.False(File.Exists(package));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The sample survey (samples/Sample.bpkg) installed as the app installs a package: the
        // instrument definition service reads its model and its first page, and its .bdbx keeps a case.
        [Fact]
        public void InstallSurvey_TheSampleSurveyIsReadByTheDefinitionServiceAndStoresACase()
        {
            SurveyInfo survey = InstallSample();
            try
            {
                // The id the install filled in parses as the instrument's Guid.
                var id = Guid.Parse(survey.Id);
                var service = new InstrumentDefinitionService();
                Assert.NotEmpty(service.GetStreamedDatamodel(id, "LocalDevelopment").MetaXml);
                // The initialized state is what GetStreamedInterviewPage takes to find the page
                // holding Name.
                var state = service.InitializeInstrumentDefinitionState(new InstrumentDefinitionState { InstrumentId = id, ParallelName = "" }, false, null, null);
                byte[] content = service.GetStreamedInterviewPage(state, "Name").Page;
                // The page arrives gzipped. It is unzipped and deserialised as a PageDefinition so
                // the question text of Name can be read.
                var page = (PageDefinition)PageDefinitionSerializer.GetXmlSerializer().Deserialize(new GZipStream(new MemoryStream(content), CompressionMode.Decompress));
                Assert.Equal("What is your name?", page.FindFieldDefinition("Name").GetRoleText("Question").Text);

                var accessor = new RecordAccessor { DataFileName = AdminLogic.Instance.GetDataFileName(survey) };
                int formID = StoreCase(accessor, "'Ann'");
                IDataRecord read = accessor.Connection.GetDataRecord();
                // The stored bytes are fetched by FormID and read into a fresh record from the
                // same connection.
                read.ReadCompressedData(new MemoryStream(accessor.ReadCompressedData(formID)));
                Assert.Equal("Ann", ((IDataValue<string>)((IDataField)read.GetField("Name")).Value).Value);
            }
            finally
            {
                AdminLogic.Instance.RemoveLocalSurvey(survey);
                // the install pointed the configuration at the park's settings folder
                PritaNor.Blaise.Runtime.Configuration.BusinessLogic.ConfigurationLogic.ConfigurationDataFileName = null;
            }
        }

        // The app's case browser lists the stored cases: answers kept only in the record stream are read from it.
        [Fact]
        public void GetData_OfTheSampleSurvey_ListsAStoredCasesAnswersFromItsRecordStream()
        {
            SurveyInfo survey = InstallSample();
            try
            {
                StoreCase(new RecordAccessor { DataFileName = AdminLogic.Instance.GetDataFileName(survey) }, "'Ann'", "33");

                // Name and Age are asked for with two null arguments. Exactly one row is expected,
                // since the survey was just installed with a single stored case.
                System.Data.DataRow row = AdminLogic.Instance.GetData(survey, new[] { "Name", "Age" }, null, null, true).Rows.Cast<System.Data.DataRow>().Single();

                // Both columns are converted to text, so Age compares as "33".
                Assert.Equal(new[] { "Ann", "33" }, new[] { row["Name"], row["Age"] }.Select(System.Convert.ToString));
            }
            finally
            {
                AdminLogic.Instance.RemoveLocalSurvey(survey);
            }
        }

        // The app's "Delete survey data": the stored cases go, and the count the app shows says so.
        [Fact]
        public void DeleteLocalData_OfTheSampleSurvey_LeavesNoCase()
        {
            SurveyInfo survey = InstallSample();
            try
            {
                StoreCase(new RecordAccessor { DataFileName = AdminLogic.Instance.GetDataFileName(survey) }, "'Ann'");
                // The count goes from 1 to 0 across the delete, and DeleteLocalData returns true.
                Assert.Equal(1, AdminLogic.GetLocalDataCount(survey));

                Assert.True(AdminLogic.Instance.DeleteLocalData(survey));

                Assert.Equal(0, AdminLogic.GetLocalDataCount(survey));
            }
            finally
            {
                AdminLogic.Instance.RemoveLocalSurvey(survey);
            }
        }

        // MainActivity on the park's own machine loads without connecting: a survey the park deployed in the
        // deploy folder holds no park definitions of its own and is listed with the device's park.
        [Fact]
        public void AdminLogicLoad_OnTheParksMachine_ListsASurveyWithoutParkDefinitionsOfItsOwn()
        {
            SurveyInfo survey = InstallSample();
            try
            {
                // The survey's own server manager database is deleted, so its park has to come
                // from the list InstallSample set for the device.
                File.Delete(PritaNor.Blaise.Shared.Util.ServerConfigBase.Instance.GetServerManagerDatabaseFileName(survey.Name));
                var done = new ManualResetEvent(false);
                EventHandler<AdminLogicLoadEventArgs> handler = (sender, e) => done.Set();
                AdminLogic.Instance.OnAdminLogicLoaded += handler;
                // As in ConnectAndLoad, the load is awaited through its event for up to 30
                // seconds.
                AdminLogic.Instance.Load("localhost", 0, 0, 2, false);
                Assert.True(done.WaitOne(30000));
                AdminLogic.Instance.OnAdminLogicLoaded -= handler;

                // LocalDevelopment is the one park InstallSample stored for the device.
                Assert.Equal("LocalDevelopment", AdminLogic.Instance.GetSurveyInfo(survey.Id).ServerPark);
            }
            finally
            {
                AdminLogic.Instance.RemoveLocalSurvey(survey);
            }
        }

        private static SurveyInfo InstallSample()
        {
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bpkg");
            // The package is copied to a temp file because installing consumes it, as the manifest
            // test shows.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", "Sample.bpkg"), package);
            // The device's park list is set to LocalDevelopment alone and written with UpdateDB
            // before the install.
            AdminLogic.ServerManager.ServerParks = new IServerParkDefinition[] { new ServerParkDefinition { Name = "LocalDevelopment" } };
            AdminLogic.ServerManager.UpdateDB(true);
            var survey = new SurveyInfo(SurveyState.InstalledOnClient);
            // InstallSurvey fills in the SurveyInfo passed to it, so the returned object carries
            // the id and name that later calls use.
            AdminLogic.Instance.InstallSurvey(survey, package);
            return survey;
        }

        /// <summary>Stores a case of the sample with these Name and Age answers; its FormID.</summary>
        private static int StoreCase(RecordAccessor accessor, string name, string age = null)
        {
            // A fresh record from the accessor's connection follows the data file's model, which
            // has the fields Name and Age.
            IDataRecord record = accessor.Connection.GetDataRecord();
            ((IDataField)record.GetField("Name")).Value.Assign(name);
            // Age stays unassigned when no value is given.
            if (age != null)
            {
                ((IDataField)record.GetField("Age")).Value.Assign(age);
            }
            var data = new MemoryStream();
            record.WriteCompressedData(data);
            // The record is stored compressed, marked Clean, with the fields of its first key; the
            // accessor returns the new case's FormID.
            return accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);
        }

        [Theory]
        [InlineData(SurveyState.InstalledOnClient, RunMode.ThickClient, true, 0,
            AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Start | AvailableSurveyActions.Install | AvailableSurveyActions.Remove
            | AvailableSurveyActions.UploadData | AvailableSurveyActions.DeleteData | AvailableSurveyActions.DownloadCases | AvailableSurveyActions.BrowseData)]
        [InlineData(SurveyState.InstalledOnClient, RunMode.ThickClient, false, 0,
            AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Remove | AvailableSurveyActions.UploadData | AvailableSurveyActions.DeleteData
            | AvailableSurveyActions.DownloadCases | AvailableSurveyActions.BrowseData)]
        [InlineData(SurveyState.InstalledOnClient, RunMode.ThickClient, false, 1,
            AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Install | AvailableSurveyActions.Remove | AvailableSurveyActions.UploadData
            | AvailableSurveyActions.DeleteData | AvailableSurveyActions.DownloadCases | AvailableSurveyActions.BrowseData)]
        [InlineData(SurveyState.InstalledOnServer, RunMode.ThinClient, false, 0, AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Start)]
        [InlineData(SurveyState.InstalledOnServer, RunMode.Disconnected, true, 0, AvailableSurveyActions.ShowDetails | AvailableSurveyActions.Install)]
        public void GetAvailableSurveyActions_OffersWhatTheInstallStateAndWifiAllow(SurveyState state, RunMode runMode, bool hasWifi, int serverNewerDays, AvailableSurveyActions expected)
        {
            // ServerInstallDate is InstallDate plus serverNewerDays, so 1 makes the server copy a
            // day newer. In the rows, a day-newer copy without wifi still offers Install, while a
            // same-day copy without wifi offers neither Start nor Install.
            var survey = new SurveyInfo(state) { RunMode = runMode, InstallDate = new DateTime(2020, 1, 1) };
            survey.ServerInstallDate = survey.InstallDate.AddDays(serverNewerDays);

            // The first argument is null, and the whole flag set is compared at once.
            Assert.Equal(expected, survey.GetAvailableSurveyActions(null, hasWifi));
        }

        [Fact]
        public void GetRecordData_WritesTheRecordAsXml()
        {
            // A record built from the Part105 survey model, with City set to Oslo.
            var record = PritaNor.Blaise.Runtime.Routing.DataFactory.CreateRecord(PritaNor.Blaise.Tests.Runtime.Part105_RoutingTests.CreateSurvey());
            ((PritaNor.Blaise.Data.DataStructure.IDataField)record.GetField("City")).Value.Assign("Oslo");

            string xml = DataRecordLogic.GetRecordData(record);

            Assert.Contains("Oslo", xml);
            // A null record gives an empty string, not an exception.
            Assert.Equal(string.Empty, DataRecordLogic.GetRecordData(null));
        }

        // A stored session is written as gzipped UTF-8 XML (DataValidatorFacade.StoreSessionData) and read back as such.
        [Fact]
        public void GetSessionDataByKeyValue_ReadsNonAsciiTextBack()
        {
            // The static deploy path is pointed at a temp folder and restored in finally. A
            // session file is written there directly through the data layer.
            string deployPath = PritaNor.Blaise.Runtime.Session.BusinessLogic.SessionDataFileHelper.DeployPath;
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            PritaNor.Blaise.Runtime.Session.BusinessLogic.SessionDataFileHelper.DeployPath = folder;
            try
            {
                var content = new MemoryStream();
                // The XML declaration is omitted so the text read back is just the element.
                // Disposing the writer and the zip stream flushes the gzip data into content
                // before ToArray.
                using (var zip = new GZipStream(content, CompressionMode.Compress))
                using (var writer = System.Xml.XmlWriter.Create(zip, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                    writer.WriteElementString("Name", "Åse Müller");
                new PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects.ManagerFactory(Path.Combine(folder, "RuntimeSessionData2.db")).SessionInfoManager.Add(new[] {
                    new PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects.SessionInfo3 { Id = Guid.NewGuid(), InstrumentName = "Census", PrimaryKeyValue = "1001",
                        Content = content.ToArray(), Creation = DateTime.Today, LastModification = DateTime.Today, DataEntryState = "Busy", Status = "Active" } });

                // Non-ASCII letters survive the round trip; XmlWriter writes UTF-8 by default, and
                // the text is read back the same.
                Assert.Equal("<Name>Åse Müller</Name>", SessionLogic.GetSessionDataByKeyValue("Census", "1001"));
            }
            finally
            {
                PritaNor.Blaise.Runtime.Session.BusinessLogic.SessionDataFileHelper.DeployPath = deployPath;
                Directory.Delete(folder, true);
            }
        }

        // Upload sets each row's key columns into the same key fields: an empty column, after a row that filled it, clears its field.
        [Fact]
        public void UploadSetValue_AnEmptyKeyColumnClearsTheField()
        {
            var field = (IDataField)PritaNor.Blaise.Runtime.Routing.DataFactory.CreateRecord(PritaNor.Blaise.Tests.Runtime.Part105_RoutingTests.CreateSurvey()).GetField("City");
            // SetValue is private and static, so it is reached by reflection with the Static and
            // NonPublic flags.
            var setValue = typeof(AdminLogic).Assembly.GetType("PritaNor.Blaise.Shared.App.Upload").GetMethod("SetValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

            setValue.Invoke(null, new object[] { field, "Oslo" });
            setValue.Invoke(null, new object[] { field, DBNull.Value });

            // After the DBNull call the field reports Empty instead of keeping Oslo.
            Assert.Equal(AnswerStatus.Empty, field.Value.AnswerStatus);
        }

        [Fact]
        public void GetIndividualKeyValues_SplitsACompositeKeyOutsideQuotes()
        {
            // Commas outside quotes split the text and surrounding spaces are trimmed. A comma
            // inside single quotes stays, and the quotes are kept: "12, 'a,b', x" gives 12, 'a,b'
            // and x.
            Assert.Equal(new[] { "12", "'a,b'", "x" }, PritaNor.Blaise.Shared.App.Util.GetIndividualKeyValues("12, 'a,b', x"));
        }
    }
}
