using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using File = System.IO.File;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Stubs.ServerPark;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// The server park stand-in (stubs/ServerPark) started in a domain of its own, as a park on another machine:
    /// its own deploy folder and free ports, the tests' other settings; the survey below is deployed to it.
    /// </summary>
    internal sealed class ServerParkDomain : IDisposable
    {
        public const string ParkName = "Park1", User = "anna", Password = "pw", SurveyId = "5d0c3b1e-2f6a-4c1b-9a57-3e2f1d4c6b01";

        public readonly int ExternalPort = TestPorts.Free(), ManagementPort = TestPorts.Free();
        public readonly string DeployFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public readonly ServerPark Park;

        public ServerParkDomain()
        {
            var settings = new Dictionary<string, string>
            {
                { "DeployFolder", DeployFolder }, { "ExternalCommunicationPort", ExternalPort.ToString() }, { "ManagementCommunicationPort", ManagementPort.ToString() },
                { "ServerParkName", ParkName }, { "ServerParkUser", User }, { "ServerParkPassword", Password }
            };
            AppDomain domain = CreateDomain("ServerPark", settings);
            domain.DoCallBack(SurveyPackage);
            Park = (ServerPark)domain.CreateInstanceAndUnwrap(typeof(ServerPark).Assembly.FullName, typeof(ServerPark).FullName);
            Park.Open(Path.Combine(DeployFolder, "Packages"));
        }

        /// <summary>
        /// Runs a test's client code in a domain of its own, configured as a machine of this park: its
        /// ManagementCommunicationPort and ExternalCommunicationPort are the park's, so 008 finds the park's
        /// deploy service on this machine's management port. (Mono rereads no configuration while the tests run.)
        /// </summary>
        public void RunClient(CrossAppDomainDelegate client)
        {
            CreateDomain("Client", new Dictionary<string, string> { { "ManagementCommunicationPort", ManagementPort.ToString() }, { "ExternalCommunicationPort", ExternalPort.ToString() } }).DoCallBack(new ClientCall { Client = client }.Run);
        }

        /// <summary>
        /// Reports what fails in the client's domain with an exception that crosses domains (xunit's do not).
        /// </summary>
        [Serializable]
        private class ClientCall
        {
            public CrossAppDomainDelegate Client;

            public void Run()
            {
                try
                {
                    Client();
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException(e.GetType().Name + ": " + e.Message);
                }
            }
        }

        private AppDomain CreateDomain(string name, Dictionary<string, string> settings)
        {
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement appSettings = config.Root.Element("appSettings");
            foreach (XElement setting in appSettings.Elements("add"))
            {
                string value;
                if (settings.TryGetValue((string)setting.Attribute("key"), out value))
                {
                    setting.SetAttributeValue("value", value);
                    settings.Remove((string)setting.Attribute("key"));
                }
            }
            foreach (KeyValuePair<string, string> setting in settings)
            {
                appSettings.Add(new XElement("add", new XAttribute("key", setting.Key), new XAttribute("value", setting.Value)));
            }
            Directory.CreateDirectory(DeployFolder);
            string configFile = Path.Combine(DeployFolder, name + ".config");
            config.Save(configFile);
            return AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile });
        }

        /// <summary>
        /// A survey package built from a folder (Survey: Id, its primary key, then Name and City, over a SQLite
        /// data file), written by the park's domain as Packages/Survey.bpkg in its deploy folder.
        /// </summary>
        private static void SurveyPackage()
        {
            string folder = Path.Combine(System.Configuration.ConfigurationManager.AppSettings["DeployFolder"], "Packages");
            string source = Path.Combine(folder, "Survey");
            Directory.CreateDirectory(source);
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            M.IStatementCollection statements = model.GetStatements(true);
            foreach (string field in new[] { "Id", "Name", "City" })
            {
                ((M.IFieldDefinition)model.Definitions.Add(field, M.DefinitionStructure.Field)).BlaiseType = field == "Id" ? M.MetaFactory.CreateRangeType(1, 9999) : M.MetaFactory.CreateStringType(20);
                ((M.IRouteStatement)statements.Add(M.StatementStructure.Route)).MainField = Name(model, field);
            }
            model.KeyDefinitions.Add(M.KeyStructure.Primary).FieldNames.Add(Name(model, "Id"));
            var compressed = new MemoryStream();
            ((IBasePreparedMetaEntity)PreparedDatamodelCreator.Convert(model)).WriteCompressedToStream(compressed);
            var factory = new DataLayer.ManagerFactory(Path.Combine(source, "Survey.bmix"), true, true, false);
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = 20 });
            factory.CommitWrite();
            DataInterfaceFactory.CreateBlaiseDatabase(DataInterfaceFactory.CreateBlaiseDataInterface(Path.Combine(source, "Survey.bmix"), Path.Combine(source, "Survey.bdbx"), Path.Combine(source, "Survey.bdix")));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources.blrd"), Path.Combine(source, "Survey.blrd"));
            Manifest manifest = Manifest.Construct("Survey", SurveyId).WithFiles(Directory.GetFiles(source).Select(Path.GetFileName))
                .WithMetaFile("Survey.bmix").WithDataFile("Survey.bdix").WithResourceFile("Survey.blrd");
            manifest.RuntimeConfiguration.InitialLayoutSetGroupName = manifest.RuntimeConfiguration.InitialDataEntrySettingsName = "Default";
            manifest.GenerateXml().Save(Path.Combine(source, "Survey.manifest"));
            IO.PackageFolder(Path.Combine(folder, "Survey.bpkg"), source);
            Directory.Delete(source, true);
        }

        private static M.IAtomicNameExpression Name(M.IDataModel model, string name)
        {
            var result = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            result.Name = name;
            return result;
        }

        public string ExternalAddress { get { return "http://localhost:" + ExternalPort; } }

        /// <summary>
        /// The park's hosts close; its domain stays, as Mono crashes when a domain whose WCF hosts have run is
        /// unloaded.
        /// </summary>
        public void Dispose()
        {
            Park.Dispose();
            Directory.Delete(DeployFolder, true);
        }
    }
}
