using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using PritaNor.Blaise.Stubs.ServerPark;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// The server park stand-in (stubs/ServerPark) started in a domain of its own, as a park on another machine:
    /// its own deploy folder and free ports, the tests' other settings; the sample survey (samples/Sample.bpkg) is
    /// deployed to it.
    /// </summary>
    internal sealed class ServerParkDomain
    {
        public const string ParkName = "Park1", User = "anna", Password = "pw", SurveyId = "8f3b6c2e-1d4a-4b7e-9c5f-2a6e0d9b1f47";

        public readonly int ExternalPort = TestPorts.Free(), ManagementPort = TestPorts.Free();
        public readonly string DeployFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public readonly ServerPark Park;

        static readonly Lazy<ServerParkDomain> _started = new Lazy<ServerParkDomain>(() => new ServerParkDomain());

        /// <summary>
        /// The park of this test run: one, started on first use, as building the data entry service's host takes
        /// a domain many seconds.
        /// </summary>
        public static ServerParkDomain Started { get { return _started.Value; } }

        private ServerParkDomain()
        {
            var settings = new Dictionary<string, string>
            {
                { "DeployFolder", DeployFolder }, { "ExternalCommunicationPort", ExternalPort.ToString() }, { "ManagementCommunicationPort", ManagementPort.ToString() },
                { "ServerParkName", ParkName }, { "ServerParkUser", User }, { "ServerParkPassword", Password }
            };
            Park = (ServerPark)CreateDomain("ServerPark", settings).CreateInstanceAndUnwrap(typeof(ServerPark).Assembly.FullName, typeof(ServerPark).FullName);
            Park.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples"));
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

        public string ExternalAddress { get { return "http://localhost:" + ExternalPort; } }
    }
}
