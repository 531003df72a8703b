/*
 * Checks that MetaFactory.ReadMetaEntity opens a model file written through the data layer. It
 * rebuilds the datamodel from the compressed XML stored in the file and sets the model's FilePath
 * to the file's folder. Files that store a version other than the accepted one are refused.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Meta.Model;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;

namespace PritaNor.Blaise.Tests
{
    public class Part053_ModelInfoTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part053_ModelInfoTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        // A prepared model file holding the compressed XML of a datamodel with one field (the
        // file's version is kept with its prepared XML).
        private string WriteModelFile(int version)
        {
            IDataModel model = MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((IFieldDefinition)model.Definitions.Add("Age", DefinitionStructure.Field)).BlaiseType = MetaFactory.CreateRangeType(0, 120);
            var compressed = new MemoryStream();
            model.WriteCompressedToStream(MetaFactory.CreateDocumentSettings(), compressed);

            string file = Path.Combine(_dir, "survey" + version + ".bmix");
            var factory = new DataLayer.ManagerFactory(file, true, true, false);
            factory.BeginWrite();
            // Here MetaXml holds the compressed model and PreparedMetaXml only one byte, the
            // reverse of the file the caching tests write.
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = compressed.ToArray(), PreparedMetaXml = new byte[1], Version = version });
            factory.CommitWrite();
            return file;
        }

        [Fact]
        public void PreparedModelFile_IsReadThroughItsEntityInfo()
        {
            string file = WriteModelFile(20);

            var model = (IDataModel)MetaFactory.ReadMetaEntity(file);

            Assert.Equal("Survey", model.Name);
            Assert.Equal("Age", model.Definitions.Single().Name);
            // FilePath is the folder holding the file, not the file's full path.
            Assert.Equal(_dir, model.FilePath);
        }

        [Theory]
        [InlineData(5)]
        [InlineData(21)]
        public void PreparedModelFile_OfAnotherVersion_IsRefused(int version)
        {
            // Versions both below and above 20 are refused with ArgumentException, while version
            // 20 reads in the test above.
            Assert.Throws<ArgumentException>(() => MetaFactory.ReadMetaEntity(WriteModelFile(version)));
        }
    }
}
