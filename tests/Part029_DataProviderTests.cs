using System;
using System.Data;
using System.IO;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Meta.Runtime;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests.Data.Provider
{
    public class Part029_DataProviderTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part029_DataProviderTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        // The data interface (.bdix) of a survey with Name and Age over a comma-separated text file.
        private string CreateTextDataInterface(string data)
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            var compressed = new MemoryStream();
            PreparedDatamodelCreator.Convert(model).WriteCompressedToStream(compressed);
            string bmix = Path.Combine(_dir, "Survey.bmix"), bdix = Path.Combine(_dir, "Survey.bdix");
            var factory = new DataLayer.ManagerFactory(bmix, true, true, false);
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = 20 });
            factory.CommitWrite();
            File.WriteAllText(Path.Combine(_dir, "Survey.txt"), data);
            DataInterfaceFactory.CreateBlaiseDataInterface(bmix, Path.Combine(_dir, "Survey.txt"), bdix, null, DataSourceTypeEnum.Text);
            return bdix;
        }

        [Fact]
        public void SelectOnTheDataInterfaceReadsTheTextFile()
        {
            using (var connection = new BlaiseConnection(CreateTextDataInterface("Ann,34\nBob,51\n")))
            {
                connection.Open();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT Name, Age FROM Survey";
                using (IDataReader reader = command.ExecuteReader())
                {
                    Assert.Equal(2, reader.FieldCount);
                    Assert.True(reader.Read());
                    Assert.Equal("Ann", Convert.ToString(reader[0]));
                    Assert.Equal(34, Convert.ToInt32(reader[1]));
                    Assert.True(reader.Read());
                    Assert.Equal("Bob", Convert.ToString(reader["Name"]));
                    Assert.False(reader.Read());
                }
            }
        }
    }
}
