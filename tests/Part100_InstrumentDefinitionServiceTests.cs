/*
 * Writes a one-field survey into a model file on disk through the data-layer manager factory,
 * registers it in the runtime configuration, and checks that the instrument definition service
 * returns that file's prepared model. Each test instance gets its own folder under the temp path,
 * created in the constructor and removed with all its contents in Dispose. DeployInstrument builds
 * the prepared model in memory and compresses it. It stores the model with a page, a field-to-page
 * mapping and two classification items, then writes the configuration that ties a new instrument
 * id and server park "Park" to the file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using L = PritaNor.Blaise.Layout.InstrumentDefinition;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part100_InstrumentDefinitionServiceTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps tests from sharing a folder.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part100_InstrumentDefinitionServiceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// An instrument whose prepared model file (.bmix) holds the prepared model of a survey with
        /// one field and the page of that field, registered in the configuration the service reads.
        /// </summary>
        internal static Guid DeployInstrument(string folder, out byte[] preparedMeta)
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            var compressed = new MemoryStream();
            // The compressed prepared model is handed back through preparedMeta so the caller can
            // compare it byte for byte with what the service reports.
            PreparedDatamodelCreator.Convert(model).WriteCompressedToStream(compressed);
            preparedMeta = compressed.ToArray();
            string file = Path.Combine(folder, "Survey.bmix");
            var factory = new DataLayer.ManagerFactory(file, true, true, false);
            // The model info, page, mapping and classification writes below are all made between
            // BeginWrite and CommitWrite.
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = preparedMeta, Version = 20 });
            var page = new DataLayer.MultiPageInfo { Id = 1 };
            page.Contents.Add("ENG", new byte[] { 9, 8 });
            factory.PageInfoManager.Add(page);
            // The mapping puts field Age on page 1, the page added just above, under layout set
            // Main.
            factory.FieldPageMappingInfoManager.Add(new DataLayer.FieldPageMappingInfo { PageId = 1, LayoutSetName = "Main", ParallelName = "", FieldName = "Age" });
            factory.ClassificationItemInfoManager.Add(new DataLayer.ClassificationItemInfo { TypeName = "TOccupation", Code = "12", Content = ClassificationItem("12", "Education") });
            // ParentCode "12" makes Teacher a child of the Education item added just before it,
            // both under type TOccupation.
            factory.ClassificationItemInfoManager.Add(new DataLayer.ClassificationItemInfo { TypeName = "TOccupation", ParentCode = "12", Code = "12.1", Content = ClassificationItem("12.1", "Teacher") });
            factory.CommitWrite();

            Guid id = Guid.NewGuid();
            // The folder named by the DeployFolder app setting of the configuration assembly is
            // created first, so it exists when the instrument configuration is stored.
            Directory.CreateDirectory(new ConfigurationFileReader(typeof(ConfigurationLogic).Assembly).GetAppSettingsValue("DeployFolder"));
            // The configuration links the new id to server park "Park", the survey folder and the
            // full model file path; the test below asks the service with that id and park.
            new ConfigurationLogic().SetInstrumentConfiguration(new InstrumentConfiguration
            {
                InstrumentName = "Survey", InstrumentId = id.ToString(), ServerParkName = "Park", SurveyRoot = folder,
                MetaFileName = file, DataFileName = "Survey.bdix", ResourceFileName = "Survey.blrd",
                InitialLayoutSetGroupName = "Default", StartPageFileName = "Start.html"
            });
            return id;
        }

        // A classification item as the model file keeps it: the XML of its layout definition
        private static string ClassificationItem(string code, string text)
        {
            var language = new L.LanguageTextDefinition { Language = "ENG" };
            language.TextElements.Add(new L.ConstantTextDefinition { Text = text });
            // The name is "C" plus the code with dots turned into underscores, so code "12.1"
            // gives name "C12_1".
            var item = new L.ClassificationItemDefinition { Code = code, Name = "C" + code.Replace(".", "_") };
            item.Texts.Add(language);
            var writer = new StringWriter();
            // The item is serialized with XmlSerializer into a string, which becomes the Content
            // of a ClassificationItemInfo.
            new XmlSerializer(typeof(L.ClassificationItemDefinition)).Serialize(writer, item);
            return writer.ToString();
        }

        [Fact]
        public void GivesThePreparedModelOfAnInstrumentFromItsModelFile()
        {
            byte[] preparedMeta;
            Guid id = DeployInstrument(_dir, out preparedMeta);

            StreamedMetaEntity entity = new InstrumentDefinitionService().GetStreamedDatamodel(id, "Park");

            // The service must return the prepared model bytes exactly as compressed at
            // deployment, and report the full path of the model file.
            Assert.Equal(preparedMeta, entity.MetaXml);
            Assert.Equal(Path.Combine(_dir, "Survey.bmix"), entity.FileName);
        }
    }
}
