/*
 * Tests the data layer behind the configuration store directly: the instrument configuration
 * manager from ManagerFactory inserts, finds, updates and deletes rows in a SQLite file. Each test
 * uses a new database path, and reopening the file through a new factory shows what was actually
 * stored. One test changes the static ConfigurationLogic.ConfigurationDataFileName and restores
 * it; another replaces the table with a different layout and expects the manager to rebuild it.
 */
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part073_ConfigurationDataLayerTests
    {
        /// <summary>
        /// Neither the random folder nor its Settings subfolder exists yet; the tests rely on the
        /// factory creating what it needs.
        /// </summary>
        static string NewDatabaseFile()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Settings", "config.db");
        }

        [Fact]
        public void StoresFindsUpdatesAndDeletesInstrumentConfigurations()
        {
            string file = NewDatabaseFile();
            var manager = new ManagerFactory(file).InstrumentConfigurationInfoManager;
            manager.InsertInstrumentConfiguration(manager.ConstructInstrumentConfigurationInfo("Survey1", "id-1", "Park", "Start", "Root1", "<config/>"));
            manager.InsertInstrumentConfiguration(manager.ConstructInstrumentConfigurationInfo("Survey2", "id-2", "Other", "Start", "Root2", "<config/>"));

            // Lookup by id ignores case: "ID-1" finds the row stored as "id-1".
            Assert.Equal("Survey1", manager.GetInstrumentConfiguration("ID-1").InstrumentName);
            // Lookup by name ignores case as well.
            Assert.Equal("id-2", manager.GetInstrumentConfigurationByName("survey2").InstrumentId);
            Assert.Equal("id-1", manager.GetInstrumentConfigurationByLocation("Root1", "Start").InstrumentId);
            Assert.Equal(new[] { "Survey1" }, manager.GetServerParkInstruments("Park").Select(i => i.InstrumentName));
            // A second configuration with an id already stored is refused.
            Assert.Throws<System.ArgumentException>(() => manager.InsertInstrumentConfiguration(manager.ConstructInstrumentConfigurationInfo("Again", "id-1", "Park", "Start", "Root", "")));

            var changed = manager.GetInstrumentConfiguration("id-1");
            changed.Content = "<config changed='1'/>";
            manager.UpdateInstrumentConfiguration(changed);
            manager.DeleteInstrumentConfiguration("id-2");

            // A new factory over the same file shows the update and delete were written.
            var reopened = new ManagerFactory(file).InstrumentConfigurationInfoManager;
            Assert.Equal("<config changed='1'/>", reopened.GetInstrumentConfiguration("id-1").Content);
            Assert.Null(reopened.GetInstrumentConfiguration("id-2"));
            Assert.Equal(new[] { "Survey1" }, reopened.GetAllInstrumentNames());
        }

        [Fact]
        public void TheFactoryWithoutAFileNameOpensTheConfiguredDatabase()
        {
            // The static file name is saved here and restored in finally so later tests use the
            // configured database again.
            string file = NewDatabaseFile(), configured = ConfigurationLogic.ConfigurationDataFileName;
            ConfigurationLogic.ConfigurationDataFileName = file;
            try
            {
                var manager = new ManagerFactory().InstrumentConfigurationInfoManager;
                manager.InsertInstrumentConfiguration(manager.ConstructInstrumentConfigurationInfo("Survey1", "id-1", "Park", "Start", "Root1", "<config/>"));
                Assert.Equal("Survey1", new ManagerFactory(file).InstrumentConfigurationInfoManager.GetInstrumentConfiguration("id-1").InstrumentName);
            }
            finally
            {
                ConfigurationLogic.ConfigurationDataFileName = configured;
            }
        }

        [Fact]
        public void ATableWithAnOutdatedLayoutIsRebuilt()
        {
            string file = NewDatabaseFile();
            // The first insert creates the table in its normal layout.
            new ManagerFactory(file).InstrumentConfigurationInfoManager.InsertInstrumentConfiguration(new PritaNor.Blaise.Runtime.Configuration.DataLayer.Configuration { InstrumentId = "id-1", InstrumentName = "Survey1" });
            using (var connection = new SQLiteConnection("Data Source=" + file + ";", true))
            {
                // Replaces the table with one holding only an InstrumentId column, so the stored
                // layout no longer matches what the manager expects.
                DropTableStatementBase drop = connection.CommandBuilder.CreateDropTable();
                drop.ObjectName = "Configuration";
                connection.ExecuteNonQuery(drop);
                CreateTableStatementBase create = connection.CommandBuilder.CreateCreateTable();
                create.ObjectName = "Configuration";
                create.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.NVarchar, 40));
                connection.ExecuteNonQuery(create);
            }
            var manager = new ManagerFactory(file).InstrumentConfigurationInfoManager;
            // The manager rebuilds the table, so no rows remain and a full insert works again.
            Assert.Empty(manager.GetAllInstruments());
            manager.InsertInstrumentConfiguration(manager.ConstructInstrumentConfigurationInfo("Survey1", "id-1", "Park", "Start", "Root", ""));
            Assert.Equal("Survey1", manager.GetInstrumentConfiguration("id-1").InstrumentName);
        }
    }
}
