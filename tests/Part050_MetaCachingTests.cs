/*
 * Tests the cache of prepared meta entities. A helper builds a one-field datamodel, converts it to
 * its prepared form and stores the compressed result in a model file. The tests then check that
 * the shared cache returns the same instance each time one path is requested, and that a local
 * provider resolves a datamodel name beside a main file. They also check which paths are refused.
 * Each test instance works in its own temporary folder, which the constructor creates and Dispose
 * deletes with everything in it.
 */
using System;
using System.IO;
using PritaNor.Blaise.Meta.Caching;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Meta.Runtime;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests
{
    public class Part050_MetaCachingTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part050_MetaCachingTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        // A prepared model file (.bmix) of a one-field survey, as 055 reads it.
        private string WritePreparedFile(string name)
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = name;
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            var compressed = new MemoryStream();
            PreparedDatamodelCreator.Convert(model).WriteCompressedToStream(compressed);
            string file = Path.Combine(_dir, name + ".bmix");
            var factory = new DataLayer.ManagerFactory(file, true, true, false);
            factory.BeginWrite();
            // The converted model goes into PreparedMetaXml with version 20, and MetaXml gets a
            // single byte.
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = 20 });
            factory.CommitWrite();
            return file;
        }

        [Fact]
        public void PreparedDatamodelIsLoadedOncePerPath()
        {
            string file = WritePreparedFile("Survey");
            IPreparedMetaEntity first = CacheContext.CacheInstance.GetMetaEntity(file);
            Assert.Equal("Survey", ((IPreparedDatamodel)first).Name);
            // Assert.Same compares references, so the second lookup of the same path must return
            // the object the first one loaded.
            Assert.Same(first, CacheContext.CacheInstance.GetMetaEntity(file));
            // A provider finds a datamodel beside the main file and hands out the cached one.
            Assert.Same(first, CacheContext.GetLocalMetaEntityProvider(file).GetDatamodel("Survey.bmix"));
        }

        [Fact]
        public void PathsThatCannotBeLoadedAreRejected()
        {
            // A bare relative file name and a path to a file that does not exist both throw
            // ArgumentException, but a provider asked for a missing datamodel throws
            // BlaiseTranslatableException.
            Assert.Throws<ArgumentException>(() => CacheContext.CacheInstance.GetMetaEntity("survey.bmix"));
            Assert.Throws<ArgumentException>(() => CacheContext.CacheInstance.GetMetaEntity(Path.Combine(_dir, "missing.bmix")));
            Assert.Throws<BlaiseTranslatableException>(() => CacheContext.GetLocalMetaEntityProvider(_dir).GetDatamodel("missing.bmix"));
        }
    }
}
