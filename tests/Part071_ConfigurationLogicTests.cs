/*
 * Checks that ConfigurationLogic keeps instrument configurations in its database: adding,
 * deactivating, finding by id, name and server park, deleting, and refusing incomplete
 * configurations. Each ConfigurationLogic works against the database named in the app settings, so
 * a fresh instance sees what an earlier one wrote. Survey builds a configuration with every file
 * name filled in, which the tests then store or alter.
 */
using System.IO;
using System.Linq;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part071_ConfigurationLogicTests
    {
        /// <summary>
        /// Every file name is set because an empty one is refused, as the last test shows.
        /// </summary>
        static InstrumentConfiguration Survey(string name, string id)
        {
            return new InstrumentConfiguration
            {
                InstrumentName = name, InstrumentId = id, ServerParkName = "Park", SurveyRoot = "Surveys/" + name,
                MetaFileName = name + ".bmix", DataFileName = name + ".bdix", ResourceFileName = name + ".blrd",
                InitialLayoutSetGroupName = "Default", StartPageFileName = "Start.html"
            };
        }

        [Fact]
        public void KeepsInstrumentConfigurationsInTheConfiguredDatabase()
        {
            var reader = new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly);
            string folder = reader.GetAppSettingsValue("DeployFolder");
            Directory.CreateDirectory(folder);
            // Deletes the configured database file so the test starts from an empty store and the
            // name lists below hold only these two surveys.
            File.Delete(Path.Combine(folder, reader.GetAppSettingsValue("ConfigurationDatabase")));
            ConfigurationLogic.ConfigurationDataFileName = null; // the configured one, also after a test that set another (122's Initialize)

            var logic = new ConfigurationLogic();
            logic.SetInstrumentConfiguration(Survey("Census", "id-census"));
            logic.SetInstrumentConfiguration(Survey("Labour", "id-labour"));
            logic.DeactivateInstrument("id-census");

            // A new instance reads back from the database, proving the changes were stored and not
            // only held in memory.
            var fresh = new ConfigurationLogic();
            Assert.Equal("Inactive", fresh.GetInstrumentConfiguration("id-census").Status);
            Assert.Equal("id-labour", fresh.GetInstrumentConfigurationByName("Labour").InstrumentId);
            Assert.Equal(new[] { "Census", "Labour" }, fresh.GetAllInstrumentNames().OrderBy(n => n));

            // After the delete only Census is left, so no sort is needed.
            fresh.DeleteInstrumentConfiguration("id-labour");
            Assert.Equal(new[] { "Census" }, fresh.GetAllInstrumentNames());
        }

        // A configuration read by name is read again after a change, and the server park's list
        // comes from the database, once for each configuration.
        [Fact]
        public void ConfigurationsReadByNameAndByServerParkFollowTheDatabase()
        {
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            ConfigurationLogic.ConfigurationDataFileName = null;
            var logic = new ConfigurationLogic();
            logic.SetInstrumentConfiguration(Survey("Housing", "id-housing"));
            Assert.Equal("Active", logic.GetInstrumentConfigurationByName("Housing").Status);

            logic.DeactivateInstrument("id-housing");

            Assert.Equal("Inactive", logic.GetInstrumentConfigurationByName("Housing").Status);
            // The server park list holds Housing exactly once.
            Assert.Single(logic.GetServerParkInstruments("Park"), i => i.InstrumentName == "Housing");
            logic.DeleteInstrumentConfiguration("id-housing");
            Assert.Null(logic.GetInstrumentConfigurationByName("Housing"));
        }

        // A configuration read, cloned and saved again (as Notify's activation does) keeps its
        // stored version.
        [Fact]
        public void AClonedConfigurationKeepsItsVersion()
        {
            var stored = Survey("Census", "id-census");
            stored.InitialDataEntrySettingsName = "Strict";
            stored.Version = 3;

            // Writes to text, reads, clones through the copy constructor, writes and reads again;
            // the version must survive every step.
            var saved = InstrumentConfiguration.ReadFromString(new InstrumentConfiguration(InstrumentConfiguration.ReadFromString(stored.WriteToString())).WriteToString());

            Assert.Equal(3, saved.Version);
        }

        [Fact]
        public void RefusesAConfigurationWithoutItsFiles()
        {
            var incomplete = Survey("Census", "id-census");
            // An empty meta file name is refused already by the property setter.
            Assert.Throws<System.ArgumentException>(() => incomplete.MetaFileName = "");
            // A configuration carrying only an id is refused when stored.
            Assert.Throws<System.ArgumentException>(() => new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration { InstrumentId = "x" }));
        }
    }
}
