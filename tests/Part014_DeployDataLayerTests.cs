/*
 * Tests the SQLite data layer of deployment. It covers park definitions, server settings, defined
 * roles and logical roots, including upgrading an older Park table, picking the token server
 * address, and storing instrument packages under a park's root folder. Each test opens a new
 * database file at a random path, and reopening that file through a new factory shows what was
 * kept.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part014_DeployDataLayerTests
    {
        static string NewDatabaseFile()
        {
            // The random folder name keeps each test's database apart.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "ServerManager.db");
        }

        static ServerParkDefinition3 Park(string name, params string[] roles)
        {
            // Each park has one server, remotehost on port 8031, with the roles given.
            return new ServerParkDefinition3 { Name = name, RunMode = RunMode.ThickClient, LoadBalancer = "http://lb:80", MasterAddress = "", Servers = new[] { new ServerDefinition2 { Name = "remotehost", IPAddressV4 = "", IPAddressV6 = "", Port = 8031, Roles = roles } } };
        }

        [Fact]
        public void ParkDefinitionsAreStoredReadUpdatedAndDeleted()
        {
            IServerParkDefinitionManager manager = new DeployManagerFactory(NewDatabaseFile()).ServerParkDefinitionManager;
            manager.InsertServerParkDefinition(Park("North", "ADMIN", "NOSUCHROLE"));
            manager.InsertServerParkDefinition(Park("South", "DATA"));
            // A second park with an existing name is refused.
            Assert.Throws<ApplicationException>(() => manager.InsertServerParkDefinition(Park("North")));

            ServerParkDefinition3 north = manager.GetServerParkDefinition3("North");
            Assert.Equal(RunMode.ThickClient, north.RunMode);
            Assert.Equal("http://lb:80", north.LoadBalancer);
            // NOSUCHROLE was stored with North but only ADMIN reads back, so unknown roles are
            // dropped on insert.
            Assert.Equal(new[] { "ADMIN" }, north.Servers.Single().Roles);

            // An update replaces the server's roles, and the order they read back in is not fixed,
            // hence the sort.
            manager.UpdateServerParkDefinition(Park("North", "DATA", "RESOURCE"));
            Assert.Equal(new[] { "DATA", "RESOURCE" }, manager.GetServerParkDefinition3("North").Servers.Single().Roles.OrderBy(r => r));
            // Deleting needs only a definition with the park's name.
            manager.DeleteServerParkDefinition(Park("South"));
            Assert.Equal(new[] { "North" }, manager.GetAllServerParkDefinitions().Select(p => p.Name));
        }

        [Fact]
        public void SettingsAndLogicalRootsAreKept()
        {
            string file = NewDatabaseFile();
            IServerParkDefinitionManager manager = new DeployManagerFactory(file).ServerParkDefinitionManager;
            manager.SetServerType(ServerType.Slave, "master:8031");
            manager.SetDefinedRoles(new[] { "ADMIN", "DATA" });
            manager.InsertLogicalRoot(new Root { Name = "default", Location = "/tmp/root", WebsiteId = 1 });

            // A second factory on the same file shows that these values are kept on disk.
            IServerParkDefinitionManager reopened = new DeployManagerFactory(file).ServerParkDefinitionManager;
            Assert.Equal(ServerType.Slave, reopened.GetServerType());
            Assert.Equal("master:8031", reopened.GetMasterAddress());
            // A new file has no version yet, so its first reopening upgrades it, adding CATI to the defined roles.
            Assert.Equal(new[] { "ADMIN", "DATA", "CATI" }, reopened.GetDefinedRoles());
            Assert.Equal("/tmp/root", reopened.GetAllLogicalRoots().Single(r => r.Name == "default").Location);
        }

        [Fact]
        public void AnOldParkTableWithItsLocationIsUpgradedWithItsParks()
        {
            string file = NewDatabaseFile();
            // The first factory creates the current schema, which the SQL below then partly
            // replaces.
            new DeployManagerFactory(file);
            using (var connection = new PritaNor.Blaise.Data.DAL.SQLiteConnection("data source=" + file))
            {
                connection.OpenConnection();
                var cmd = connection.CreateCommand();
                // The Park table is replaced by an older shape holding a Location column, with one
                // park at /tmp/old.
                cmd.CommandText = "DROP TABLE Park; CREATE TABLE Park (Id integer primary key autoincrement, Name nvarchar(256), Location nvarchar(256), WebsiteName nvarchar(256));" +
                    "INSERT INTO Park (Name, Location) VALUES ('North', '/tmp/old')";
                connection.ExecuteNonQuery(cmd);
            }

            // Reopening upgrades the table: the park is kept, and its old location becomes the
            // location of the default logical root.
            IServerParkDefinitionManager reopened = new DeployManagerFactory(file).ServerParkDefinitionManager;

            Assert.Equal(new[] { "North" }, reopened.GetAllServerParkDefinitions().Select(p => p.Name));
            Assert.Equal("/tmp/old", reopened.GetAllLogicalRoots().Single(r => r.Name == "default").Location);
        }

        [Theory]
        [InlineData("master:8031", "master", 8031)]
        [InlineData("", "lb-master", 9000)]
        [InlineData("fe80::1:8031", null, -1)]
        public void TheTokenServerIsTheMasterAddressOrElseThatOfTheFirstParkWithOne(string master, string host, int port)
        {
            string file = NewDatabaseFile();
            IServerParkDefinitionManager manager = new DeployManagerFactory(file).ServerParkDefinitionManager;
            // The theory's master address is stored first, while the park below carries its own
            // master address.
            manager.SetServerType(ServerType.Master, master);
            ServerParkDefinition3 park = Park("North");
            // This address is used only when the stored master address is empty, as in the second
            // case, which gives host lb-master and port 9000.
            park.MasterAddress = "lb-master:9000";
            manager.InsertServerParkDefinition(park);
            // ServerParkReadLogic reads its file from a static field, so it is pointed at this
            // test's file before it is constructed.
            ServerParkReadLogic.DatabaseFile = file;

            // "master:8031" gives host master and port 8031, and "fe80::1:8031", with several
            // colons, gives a null host and port -1.
            Assert.Equal(host, new ServerParkReadLogic().GetSTSServerName(out int got));
            Assert.Equal(port, got);
            Assert.Equal(new[] { "North" }, new ServerParkReadLogic().ReadAllServerParkDefinitions().Select(p => p.Name));
        }

        [Fact]
        public void InstrumentPackagesAreSavedInTheParkRootReadAndDeleted()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The root folder is registered under the upper-case park name, while the meta below
            // says PackagePark.
            InstrumentDeployPackageManager.RootFolder["PACKAGEPARK"] = Tuple.Create(root, 1);
            string upload = Path.GetTempFileName();
            File.WriteAllBytes(upload, new byte[] { 1, 2, 3 });
            // The instrument is registered in the runtime configuration under the same id that the
            // package is later looked up by.
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Census", InstrumentId = "id-package", ServerParkName = "PackagePark", SurveyRoot = "Census",
                MetaFileName = "Census.bmix", DataFileName = "Census.bdix", ResourceFileName = "Census.blrd",
                InitialLayoutSetGroupName = "Default", StartPageFileName = "Start.html"
            });
            var manager = new InstrumentDeployPackageManager();
            var meta = new InstrumentMeta { InstrumentName = "Census", InstrumentId = "id-package", ServerPark = "PackagePark" };

            // The third argument names the folder under the park root, and the package file is
            // named after the instrument with .bpkg.
            Assert.Equal(Path.Combine(root, "Census", "Census.bpkg"), manager.Save(meta, upload, "Census"));
            // A folder name that climbs out of the root with ".." is refused.
            Assert.Throws<ArgumentException>(() => manager.Save(meta, upload, "../elsewhere"));
            using (Stream stream = manager.GetByInstrumentId("id-package").FileByteStream)
                Assert.Equal(3, stream.Length);
            manager.Delete(meta);
            // Deleting by meta removes the package file.
            Assert.False(File.Exists(Path.Combine(root, "Census", "Census.bpkg")));
        }
    }
}
