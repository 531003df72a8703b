/*
 * Tests the server park definition logic against a fake notify service hosted on a free port. Park
 * definitions are stored in a fresh database file, and the notify proxy then tells every server in
 * the park that has the ADMIN role, gathering the machines it failed to reach into one exception.
 * Validation reports the first fault it finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Constants;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part012_DeployBusinessLogicTests
    {
        /// <summary>
        /// A notify service that records what it is told.
        /// </summary>
        private class NotifyService : INotifyService
        {
            /// <summary>
            /// What the fake was told, in the order it was called.
            /// </summary>
            public readonly List<string> Told = new List<string>();

            public string GetMachineId() { return "machine-1"; }
            public void NotifyInstrumentDeployed(InstrumentMeta meta) { Told.Add("Deployed " + meta.InstrumentName); }
            public void NotifyInstrumentRemoved(InstrumentMeta meta) { Told.Add("Removed " + meta.InstrumentName); }
            public void NotifyInstrumentActivated(InstrumentMeta meta) { Told.Add("Activated " + meta.InstrumentName); }
            public void NotifyInstrumentDeactivated(InstrumentMeta meta) { Told.Add("Deactivated " + meta.InstrumentName); }
            public void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port) { }
        }

        /// <summary>
        /// DatabaseFile is static, so it must be set before the logic is built. A random folder
        /// name gives each test its own database, and the proxies used later read that same file.
        /// </summary>
        static ServerParkDefinitionLogic NewLogic()
        {
            ServerParkDefinitionLogic.DatabaseFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "ServerManager.db");
            return new ServerParkDefinitionLogic();
        }

        static ServerDefinition2 Server(int port, params string[] roles)
        {
            // Servers are named localhost with empty IP addresses, so the port alone tells one
            // from another.
            return new ServerDefinition2 { Name = "localhost", IPAddressV4 = "", IPAddressV6 = "", Port = port, Roles = roles };
        }

        static ServerParkDefinition3 Park(string name, params ServerDefinition2[] servers)
        {
            return new ServerParkDefinition3 { Name = name, Location = "/tmp/BlaiseTests/Surveys", RunMode = RunMode.ThinClient, LoadBalancer = "http://localhost:8033", MasterAddress = "", Servers = servers };
        }

        [Fact]
        public void AParkDefinitionIsStoredAndItsAdminServersAreToldOfADeploy()
        {
            var service = new NotifyService();
            int port;
            using (ServiceHosting.Open<INotifyService>(service, ServiceNames.NotifyAddress, out port))
            {
                var logic = NewLogic();
                // Only the first server has the ADMIN role and listens on the hosted port; the
                // DATA server gets a free port that nothing serves.
                logic.CreateServerParkDefinition(Park("North", Server(port, "ADMIN"), Server(TestPorts.Free(), "DATA")));

                Assert.Equal(new[] { "North" }, logic.ReadAllServerParkDefinitions().Select(p => p.Name));
                Assert.Equal(2, logic.ReadServerParkDefinition("North").GetServers().Count());

                // The proxy is built without a park list and finds the servers of North through
                // the database file set in NewLogic.
                new NotifyServiceServerParkClientProxy().NotifyInstrumentDeployed(new InstrumentMeta { InstrumentName = "Survey1", ServerPark = "North" });

                // Only the ADMIN server is told, once.
                Assert.Equal(new[] { "Deployed Survey1" }, service.Told);
            }
        }

        [Fact]
        public void AnUnreachableAdminServerIsReportedAfterTheOthersAreTold()
        {
            var service = new NotifyService();
            int port;
            using (ServiceHosting.Open<INotifyService>(service, ServiceNames.NotifyAddress, out port))
            {
                // The first ADMIN server points at a free port that nothing listens on, and the
                // second at the hosted fake.
                NewLogic().CreateServerParkDefinition(Park("North", new ServerDefinition2 { Name = "127.0.0.1", IPAddressV4 = "", IPAddressV6 = "", Port = TestPorts.Free(), Roles = new[] { "ADMIN" } }, Server(port, "ADMIN")));

                var error = Assert.Throws<ApplicationException>(() => new NotifyServiceServerParkClientProxy().NotifyInstrumentRemoved(new InstrumentMeta { InstrumentName = "Survey1", ServerPark = "North" }));

                // The exception names the machine that failed by its Name, and it comes only after
                // the reachable server has been told.
                Assert.Equal("Removed failed for machine(s) 127.0.0.1", error.Message);
                Assert.Equal(new[] { "Removed Survey1" }, service.Told);
            }
        }

        [Theory]
        [InlineData("", "Supply the definition name")]
        [InlineData("North", "Found unknown role NOSUCHROLE for localhost\n")]
        public void AnInvalidDefinitionIsNamedByItsFirstFault(string name, string error)
        {
            // With an empty name, the missing name is reported before the unknown role. With a
            // name given, the role fault is reported, ending in a newline.
            Assert.Equal(error, NewLogic().IsValid(Park(name, Server(8031, "ADMIN", "NOSUCHROLE"))));
        }
    }
}
