/*
 * Exercises the facade that walks an instrument's route, against instruments this file registers
 * itself. Instrument serialises a prepared survey model into a new model file in the server's
 * application folder. It then stores an instrument configuration for that file under a fresh GUID.
 * Each test points a facade at a server park and that id. The tests check that Name is skipped for
 * an age of 10, that a keyed survey starts a session from its key values, and that an unregistered
 * id is refused with code 1 and a message. Instrument is internal static so the rules tests below
 * can reuse it.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Shared.Util;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part104_RouteEngineTests
    {
        // Registers the given survey, else that of Part105 (Age, then Name only when Age > 17, then City), as an
        // instrument whose prepared model file (.bmix) lies in the server's application folder.
        internal static string Instrument(IPreparedDatamodel survey = null)
        {
            // The folder is created before the model file is written into it; on later calls
            // CreateDirectory does nothing because the folder already exists.
            string folder = ServerConfigBase.Instance.GetAppRootFolder();
            Directory.CreateDirectory(folder);
            // A new GUID per call keeps each test's model file and configuration entry apart, so
            // tests can share the one folder in any order.
            string id = Guid.NewGuid().ToString();
            string bmix = Path.GetFullPath(Path.Combine(folder, id + ".bmix"));
            // The model is written compressed into memory, and those bytes become the
            // PreparedMetaXml of the model info record.
            var compressed = new MemoryStream();
            ((IBasePreparedMetaEntity)(survey ?? Part105_RoutingTests.CreateSurvey())).WriteCompressedToStream(compressed);
            var factory = new DataLayer.ManagerFactory(bmix, true, true, false);
            // The model info is written between BeginWrite and CommitWrite on the data layer's
            // factory.
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = 20 });
            factory.CommitWrite();
            // The configuration ties the id to park Park and to the model file. The data file name
            // is the model path with its extension changed, so <id>.bmix becomes <id>.bdix.
            new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Survey", InstrumentId = id, ServerParkName = "Park", SurveyRoot = "Surveys/Survey",
                MetaFileName = bmix, DataFileName = Path.ChangeExtension(bmix, ".bdix"), ResourceFileName = "Survey.blrd",
                InitialLayoutSetGroupName = "Default", StartPageFileName = "Start.html"
            });
            return id;
        }

        [Fact]
        public void RouteEngineSkipsNameForAChild()
        {
            var engine = new DataValidatorFacade();
            engine.SetServerPark("Park");
            string errorMessage;
            // TrySetInstrumentId returns 0 on success. The park is set first and matches the
            // ServerParkName the helper stored.
            Assert.Equal(0, engine.TrySetInstrumentId(Instrument(), out errorMessage));

            // With Age 10 the condition Age > 17 fails, so the route goes from Age straight to
            // City.
            engine.UpdateRecord.Fields.SetUntypedValue("Age", "10");
            Assert.Equal("Age", engine.FirstFieldOnRoute().FieldName);
            Assert.Equal("City", engine.NextFieldOnRoute("Age").FieldName);
        }

        [Fact]
        public void SessionStartsWithKeyValuesGivenAsAQuery()
        {
            var survey = Part105_RoutingTests.CreateSurvey();
            // A primary key on Age makes the session start take Age's value as its key.
            survey.Keys.Add("PRIMARY", new System.Collections.Generic.List<string> { "Age" });
            // A keyed survey registers its session with the session service: this test's park is served in-process.
            ((System.Collections.Generic.List<string>)typeof(ProxyManager).GetField("LocalDataServerParks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Add("LocalSessions");
            var engine = new DataValidatorFacade();
            engine.SetServerPark("LocalSessions");
            string errorMessage;
            Assert.Equal(0, engine.TrySetInstrumentId(Instrument(survey), out errorMessage));

            // The key value 30 is passed as the sequence of strings that StartSession takes; it
            // returns true once the session is set up.
            Assert.True(engine.StartSession(new[] { 30 }.Select(age => age.ToString())));
        }

        [Fact]
        public void UnknownInstrumentIsRefused()
        {
            // Only the folder exists. No configuration was stored for the random id, so the lookup
            // returns 1 with a message.
            Directory.CreateDirectory(ServerConfigBase.Instance.GetAppRootFolder());
            string errorMessage;
            Assert.Equal(1, new DataValidatorFacade().TrySetInstrumentId(Guid.NewGuid().ToString(), out errorMessage));
            Assert.Contains("No instrument configuration", errorMessage);
        }
    }
}
