/*
 * Tests the two server manager implementations. StandaloneImplementation keeps server park
 * definitions in a local settings database and gives its roles fixed ports.
 * ServerManagerImplementation logs on at a running park's token service and records the deploy
 * version it finds. The standalone test puts back the static ConfigurationDataFileName and
 * RootFolder in finally, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.ServerManagerComponent;
using Xunit;

namespace PritaNor.Blaise.Tests.ServerManager
{
    public class Part122_ServerManagerComponentTests
    {
        /// <summary>
        /// Connect takes the password as a SecureString, so the text is appended one character at a
        /// time.
        /// </summary>
        static SecureString Secure(string text)
        {
            var result = new SecureString();
            foreach (char c in text) result.AppendChar(c);
            return result;
        }

        [Fact]
        public void StandaloneKeepsItsParksInTheLocalDatabaseAndUsesTheFixedPorts()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Settings");
            var manager = new StandaloneImplementation();
            var roots = InstrumentDeployPackageManager.RootFolder;
            try
            {
                // Initialize creates the folder's database file, as the File.Exists check below
                // confirms.
                Assert.Equal(ConnectionResult.Success, manager.Initialize(folder, "ServerManager.db", "RuntimeConfiguration.db"));
                manager.UpdateDefinedRoles(new[] { "ADMIN", "DATA" });
                manager.SaveServerParkDefinition(new ServerParkDefinition2 { Name = "North", Location = folder, MasterAddress = "", LoadBalancer = "http://localhost:8033", Servers = new[] { new ServerDefinition2 { Name = "localhost", IPAddressV4 = "", IPAddressV6 = "", Port = 8031, Roles = new[] { "ADMIN", "DATA" } } } });

                Assert.True(File.Exists(Path.Combine(folder, "ServerManager.db")));
                Assert.Equal(new[] { "North" }, manager.ReadServerGroupNames());
                // ADMIN gets 8031 and DATA gets 8033, whatever port the server definition holds. A
                // CATI role is listed though not defined here, so it is left out of the
                // comparison.
                Assert.Equal(new[] { "ADMIN:8031", "DATA:8033" }, manager.ReadDefinedRoles().Where(r => r.Name != "CATI").Select(r => r.Name + ":" + r.Port));
            }
            finally
            {
                ConfigurationLogic.ConfigurationDataFileName = null;
                InstrumentDeployPackageManager.RootFolder = roots;
            }
        }

        [Fact]
        public void ConnectLogsOnAtTheTokenServiceAndAsksTheDeployServiceForItsVersion()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var manager = new ServerManagerImplementation();

            // A wrong password makes Connect return Failure.
            Assert.Equal(ConnectionResult.Failure, manager.Connect("localhost", park.ManagementPort, ServerParkDomain.User, Secure("wrong"), false, false, false));
            Assert.Equal(ConnectionResult.Success, manager.Connect("localhost", park.ManagementPort, ServerParkDomain.User, Secure(ServerParkDomain.Password), false, false, false));
            // The right password makes Connect succeed and set DeployVersion from the deploy
            // service.
            Assert.Equal(SupportVersion.March201603, manager.DeployVersion);
        }
    }
}
