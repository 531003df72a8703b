/*
 * Builds data interfaces in two ways and checks them. One starts from a prepared model file
 * written by hand into a .bmix; the other is an in-memory description of a single form table. Both
 * save to and load from .bdix files in a per-test temporary folder. The tests then look up the
 * main table, its primary key, columns by Blaise field and sequences, and they check clones with
 * and without tables.
 */
using System;
using System.IO;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests.Data.Interface
{
    public class Part028_DataInterfaceTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part028_DataInterfaceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// Describes by hand one form-info table, Survey_Form, in one schema of one catalog. It has
        /// FormID as the primary-key column with its PK index, a Name column mapped to the Blaise
        /// field Name, and a FormID sequence. The connection uses SQLite with Stream partitioning.
        /// </summary>
        static DataInterface CreateFormTableInterface()
        {
            var dataInterface = new DataInterface();
            dataInterface.DataModelFileName = "Survey.bmix";
            dataInterface.DataPartitionType = DataPartitionTypeEnum.Stream;
            dataInterface.ConnectionInfo.DataSource = DataSourceTypeEnum.SQLite;
            var catalog = new Catalog();
            var schema = new Schema();
            catalog.Schemas.Add(schema.Name, schema);
            dataInterface.Catalogs.Add(null, catalog);
            var table = new Table("Survey_Form", Table.TableTypeEnum.FormInfo);
            schema.Tables.Add(table);
            var formID = new Column("FormID", ColumnTypeEnum.FormID) { IsPrimaryKeyColumn = true };
            table.Columns.Add(formID);
            table.Columns.Add(new Column("Name", "Name"));
            var primaryKey = new Index { Name = "PK_Survey_Form", IndexType = Index.IndexTypeEnum.Primary };
            table.Indexes.Add(primaryKey);
            // The index's column list holds the same Column object as the table. The load test
            // checks with Assert.Same that this sharing survives saving and loading.
            primaryKey.ColumnList.Add(formID);
            schema.Sequences.Add(new Sequence { Name = "SEQ_FormID", SequenceType = Sequence.SequenceTypeEnum.FormID });
            return dataInterface;
        }

        // A prepared model file (.bmix) of a survey with the fields Name (string) and Age (0..120).
        private string WritePreparedFile()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            var compressed = new MemoryStream();
            // The model is converted to its prepared form and compressed into memory, then stored
            // as the PreparedMetaXml of the model info.
            PreparedDatamodelCreator.Convert(model).WriteCompressedToStream(compressed);
            string file = Path.Combine(_dir, "Survey.bmix");
            var factory = new DataLayer.ManagerFactory(file, true, true, false);
            // The model info is written between BeginWrite and CommitWrite.
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = 20 });
            factory.CommitWrite();
            return file;
        }

        [Fact]
        public void DataInterfaceAndDatabaseAreCreatedForAPreparedModel()
        {
            string bdbx = Path.Combine(_dir, "Survey.bdbx"), bdix = Path.Combine(_dir, "Survey.bdix");
            // CreateBlaiseDataInterface builds the interface for the model file with the given
            // database and interface paths; CreateBlaiseDatabase then creates the .bdbx file.
            DataInterfaceFactory.CreateBlaiseDatabase(DataInterfaceFactory.CreateBlaiseDataInterface(WritePreparedFile(), bdbx, bdix));

            DataInterface loaded = DataInterfaceFactory.LoadFromFile(bdix);
            Assert.True(File.Exists(bdbx));

            // The Stream partition keeps the fields in the form table's data stream.
            Assert.Equal("Survey_Form", loaded.MainTable.Name);
            Assert.NotNull(loaded.MainTable.Columns.GetFirstColumnByType(ColumnTypeEnum.DataStream));
        }

        [Fact]
        public void DataInterfaceIsSavedToABdixAndLoadedBack()
        {
            string bdix = Path.Combine(_dir, "Survey.bdix");
            DataInterfaceFactory.SaveToFile(CreateFormTableInterface(), bdix);

            DataInterface loaded = DataInterfaceFactory.LoadFromFile(bdix);

            Table table = loaded.MainTable;
            Assert.Equal("Survey_Form", table.Name);
            // Column lookups ignore case ("formid", "NAME"), and the loaded primary key refers to
            // the same Column object as the table.
            Assert.Same(table.Columns["formid"], table.GetPrimaryKey().ColumnList[0]);
            Assert.Equal("Survey_Form.Name", table.Columns.GetBlaiseFieldColumn("NAME").FullyQualifiedName);
            Assert.Equal("SEQ_FormID", loaded.GetFirstSequenceByType(Sequence.SequenceTypeEnum.FormID).Name);
            Assert.Equal(PrimaryKeyTypeEnum.FormID, loaded.PrimaryKeyType);
            // The loaded interface remembers the path it was loaded from.
            Assert.Equal(bdix, loaded.FileName);
        }

        [Fact]
        public void OnlyBdixFilesAreLoaded()
        {
            // A non-.bdix path gives null even though that file does not exist, while a missing
            // .bdix throws FileNotFoundException.
            Assert.Null(DataInterfaceFactory.LoadFromFile(Path.Combine(_dir, "Survey.xml")));
            Assert.Throws<FileNotFoundException>(() => DataInterfaceFactory.LoadFromFile(Path.Combine(_dir, "Missing.bdix")));
        }

        [Fact]
        public void ACloneWithoutTablesKeepsTheConnectionButNoCatalogs()
        {
            DataInterface dataInterface = CreateFormTableInterface();

            // A clone made with false copies the connection info but no catalogs, so it has no
            // tables; with true it keeps the single table.
            DataInterface clone = DataInterface.Clone(dataInterface, false);

            Assert.Equal(0, clone.TableCount);
            Assert.Equal(DataSourceTypeEnum.SQLite, clone.ConnectionInfo.DataSource);
            Assert.Equal(1, DataInterface.Clone(dataInterface, true).TableCount);
        }
    }
}
