using System;
using System.IO;
using System.Text;
using PritaNor.Blaise.Meta.ModelInfo;
using Xunit;

namespace PritaNor.Blaise.Tests.Meta.ModelInfo
{
    public class Part053_ModelInfoTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part053_ModelInfoTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void ModelInfoWrittenIsReadAsEntityInfoWithItsLanguages()
        {
            string file = Path.Combine(_dir, "survey.bmix");
            var writer = new ManagerFactory(file, false);
            var info = new PritaNor.Blaise.Meta.ModelInfo.ModelInfo { MetaXml = Encoding.UTF8.GetBytes("<meta/>"), Version = EntityInfo.OldLayoutVersion };
            info.Languages.Add(new LanguageInfo { Name = "ENG", Content = "<language/>" });
            writer.BeginWrite();
            writer.ModelInfoManager.WriteModelInfo(info);
            writer.CommitWrite();

            var reader = new ManagerFactory(file);
            IEntityInfo read = reader.EntityInfoManager.ReadEntityInfo();

            Assert.Equal("<meta/>", Encoding.UTF8.GetString(read.MetaXml));
            Assert.Equal(EntityInfo.OldLayoutVersion, reader.Version);
            Assert.True(reader.ContainsDataContracts);
            Assert.Equal("<language/>", reader.LanguageInfoManager.ReadByName("ENG").Content);
        }

        [Fact]
        public void ALibraryFileHasNoModelInfo()
        {
            string file = Path.Combine(_dir, "types.blix");
            var factory = new ManagerFactory(file, false);
            factory.LibraryInfoManager.WriteInfo(new LibraryInfo { MetaXml = new byte[] { 1 } });

            Assert.IsType<LibraryInfoManager>(factory.EntityInfoManager);
            Assert.Throws<ArgumentException>(() => factory.ModelInfoManager);
        }
    }
}
