/*
 * Builds an instrument's resource database with a text in two languages and an image, and
 * registers it in the runtime configuration. The test then asks the resource service for the text
 * and the image by instrument id and checks what comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Layout.Resource;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using Xunit;
using MediumType = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part007_ResourceServiceTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part007_ResourceServiceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// An instrument whose resource database (made by 044) holds a text in two languages and
        /// an image, registered in the configuration the service reads its file name from.
        /// </summary>
        internal static Guid DeployInstrument(string folder)
        {
            string file = Path.Combine(folder, "Survey.blrd");
            // The database is started from a path inside the fresh folder that this code never
            // writes.
            ResourceDatabase database = ResourceDatabase.ImportResourceDatabase(Path.Combine(folder, "none"));
            database.AddResourceLanguage(new ResourceLanguage { Name = "NLD", CultureId = "nl-NL" });
            // The text Next is added once for the Default language and once for NLD, so an NLD
            // request can get its own wording.
            database.AddText("", "Next", "Default", TextType.UserDefined, "Next");
            database.AddText("", "Next", "NLD", TextType.UserDefined, "Volgende");
            Medium logo = Medium.Create(PritaNor.Blaise.Layout.Shared.MediumType.Image);
            logo.MimeType = "image/png";
            logo.Data = new byte[] { 137, 80, 78, 71 };
            // The image is stored only under the Default language.
            database.AddMedium("", PritaNor.Blaise.Layout.Shared.MediumType.Image, "Logo", "Default", logo);
            database.SaveToFile(file, true);

            Guid id = Guid.NewGuid();
            // The deploy folder named in the app settings is created before the configuration is
            // written into it.
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            // ResourceFileName points at the saved database, and that is how the service finds the
            // file from the instrument id.
            new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Survey", InstrumentId = id.ToString(), ServerParkName = "Park", SurveyRoot = folder,
                MetaFileName = "Survey.bmix", DataFileName = "Survey.bdix", ResourceFileName = file,
                InitialLayoutSetGroupName = "Default", StartPageFileName = "Start.html"
            });
            // The caller uses this id in its requests.
            return id;
        }

        [Fact]
        public void AnswersTextsAndMediaOfAnInstrumentFromItsResourceDatabase()
        {
            Guid id = DeployInstrument(_dir);
            var service = new ResourceService();

            // Text names are the keys of the dictionary, and Next is asked for with a null value.
            TextResponse texts = service.GetTexts(new TextRequest { InstrumentId = id, LanguageId = "NLD", ResourceSetName = "", TextNames = new Dictionary<string, string> { { "Next", null } } });
            // The logo is asked for in NLD though it was stored under Default, and the asserts
            // expect it to be found.
            MediaResponse media = service.GetMedia(new MediaRequest { InstrumentId = id, LanguageId = "NLD", ResourceSetName = "", MediaItems = new[] { new MediaItem { Id = "Logo", MediumType = MediumType.Image } } });

            // Response texts are keyed by name and language joined with a bar, as in "Next|NLD".
            Assert.Equal("Volgende", texts.Items["Next|NLD"].Content);
            Assert.Equal(ResultCode.OK, media.Items["Logo"].Result.Result);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, media.Items["Logo"].Content);
        }
    }
}
