/*
 * Checks that the server and client settings are read from the test configuration, that a file is
 * found first in a base folder and then in its search subfolders, and that a host counts as this
 * machine by its name, by its own address or by a supplied IPv4 address.
 */
using System;
using System.IO;
using PritaNor.Blaise.Shared.Util;
using Xunit;

namespace PritaNor.Blaise.Tests.Shared.Util
{
    public class SharedUtilTests
    {
        [Fact]
        public void ServerFoldersComeFromTheAppSettings()
        {
            var config = ServerConfigBase.Instance;
            // The expected root is the full path of BlaiseTests/Deploy/Settings under the current
            // folder; every database path asserted below is built from it.
            string root = Path.GetFullPath(Path.Combine("BlaiseTests/Deploy", "Settings"));

            Assert.Equal(root, config.GetAppRootFolder());
            Assert.Equal(Path.Combine(root, "ServerManager.db"), config.GetServerManagerDatabaseFileName());
            // Naming a survey puts its database one folder deeper, in a subfolder of that name
            // under the root.
            Assert.Equal(Path.Combine(root, "Survey1", "ServerManager.db"), config.GetServerManagerDatabaseFileName("Survey1"));
            Assert.Equal(Path.Combine(root, "RuntimeConfiguration.db"), config.GetRuntimeConfigurationFileName());
        }

        [Fact]
        public void ClientConnectionStartsFromTheAppSettings()
        {
            Assert.Equal("localhost", ConfigurationManager.HostAddress);
            Assert.Equal(8033, ConfigurationManager.ExternalCommunicationPort);
        }

        [Theory]
        [InlineData("Main.bmix", "Main.bmix")]
        [InlineData("Lib.blix", "Libraries/Lib.blix")]
        [InlineData("Missing.blix", null)]
        public void SearchFileLooksInBaseFolderThenSearchPaths(string fileName, string expected)
        {
            // The "N" format gives 32 hex digits with no hyphens, so every run works in a folder
            // of its own.
            string basePath = Path.Combine(Path.GetTempPath(), "SearchPath" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(basePath, "Libraries"));
            File.WriteAllText(Path.Combine(basePath, "Main.bmix"), "");
            File.WriteAllText(Path.Combine(basePath, "Libraries", "Lib.blix"), "");
            try
            {
                string found = SearchPath.SearchFile(fileName, basePath, new[] { "Libraries" });
                // A null expectation means the search finds nothing; any other is read relative to
                // the base folder, for example Libraries/Lib.blix.
                Assert.Equal(expected == null ? null : Path.Combine(basePath, expected), found);
            }
            finally
            {
                // Runs even when the assertion fails, and removes the folder with both files in
                // it.
                Directory.Delete(basePath, true);
            }
        }

        [Theory]
        [InlineData("localhost", null, true)]
        [InlineData("127.0.0.1", null, true)]
        [InlineData("192.0.2.1", null, false)]
        [InlineData("192.0.2.1", "127.0.0.1", true)]
        public void LocalMachineByNameOrAddress(string name, string ipAddressV4, bool expected)
        {
            Assert.Equal(expected, Network.IsLocalMachine(name, ipAddressV4, null));
        }
    }
}
