/*
 * Tests the data provider layer against real files in a temporary folder that each test instance
 * creates in its constructor and deletes recursively in Dispose. Helpers define a survey model,
 * write its prepared form into a .bmix model file, then create a data interface (.bdix) over
 * either a comma-separated text file or a Blaise database (.bdbx). Tests reach the data two ways:
 * through BlaiseConnection, BlaiseCommand, readers and a data adapter, and through RecordAccessor,
 * which stores and reads compressed record streams, searches by key and runs queries. Records are
 * stored by serializing a data record with WriteCompressedData and passing the bytes with its
 * first key's fields.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using Xunit;
using DataLayer = PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using DS = PritaNor.Blaise.Data.DataStructure;
using M = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Tests.Data.Provider
{
    public class Part029_DataProviderTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own folder, since xUnit creates a fresh
        /// class instance for every test.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part029_DataProviderTests() { Directory.CreateDirectory(_dir); }

        /// <summary>
        /// Deletes the folder recursively, removing every file the test's helpers wrote into it.
        /// </summary>
        public void Dispose() { Directory.Delete(_dir, true); }

        // A prepared model file (.bmix) of a survey with the fields Name (string) and Age (0..120).
        private string WritePreparedFile()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            IPreparedDatamodel prepared = PreparedDatamodelCreator.Convert(model);
            // Adds a secondary key "ByName" over Name to the prepared model before it is written;
            // the search test looks records up through this key name.
            prepared.Keys.Add("ByName", new System.Collections.Generic.List<string> { "Name" });
            return WritePreparedFile(prepared);
        }

        private string WritePreparedFile(IPreparedDatamodel prepared)
        {
            // The prepared model is compressed into memory first; those bytes become the
            // PreparedMetaXml of the model file.
            var compressed = new MemoryStream();
            prepared.WriteCompressedToStream(compressed);
            // The file name is fixed, so each call in one test writes the same Survey.bmix path;
            // another interface can reuse it by that path.
            string bmix = Path.Combine(_dir, "Survey.bmix");
            var factory = new DataLayer.ManagerFactory(bmix, true, true, false);
            // BeginWrite, WriteModelInfo and CommitWrite must run in this order for the model info
            // to be stored.
            factory.BeginWrite();
            factory.ModelInfoManager.WriteModelInfo(new DataLayer.ModelInfo { MetaXml = new byte[1], PreparedMetaXml = compressed.ToArray(), Version = 20 });
            factory.CommitWrite();
            return bmix;
        }

        // The data interface (.bdix) of a survey with Name and Age over a comma-separated text file.
        private string CreateTextDataInterface(string data)
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            ((M.IFieldDefinition)model.Definitions.Add("Age", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateRangeType(0, 120);
            // Unlike the parameterless overload, this model gets no "ByName" key.
            string bmix = WritePreparedFile(PreparedDatamodelCreator.Convert(model)), bdix = Path.Combine(_dir, "Survey.bdix");
            // Each text line is one case, given as "name,age" in the model's field order.
            File.WriteAllText(Path.Combine(_dir, "Survey.txt"), data);
            DataInterfaceFactory.CreateBlaiseDataInterface(bmix, Path.Combine(_dir, "Survey.txt"), bdix, null, DataSourceTypeEnum.Text);
            return bdix;
        }

        /// <summary>
        /// The text data holds two lines, so two rows are expected.
        /// </summary>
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
                    // Convert.ToString and Convert.ToInt32 keep the asserts independent of the CLR
                    // type the reader returns.
                    Assert.Equal("Ann", System.Convert.ToString(reader[0]));
                    Assert.Equal(34, System.Convert.ToInt32(reader[1]));
                    Assert.True(reader.Read());
                    // The second row is read by column name rather than index.
                    Assert.Equal("Bob", System.Convert.ToString(reader["Name"]));
                    // A third Read returns false because the file holds only two cases.
                    Assert.False(reader.Read());
                }
            }
        }

        // RecordAccessor stores the record in the form table of the .bdbx made by 028's factory, with its
        // key field beside the data stream; it reads the record back by FormID and finds it by its key.
        [Fact]
        public void ARecordWrittenThroughTheRecordAccessorIsReadBackAndFound()
        {
            string bdbx = Path.Combine(_dir, "Survey.bdbx"), bdix = Path.Combine(_dir, "Survey.bdix");
            // CreateBlaiseDataInterface returns the .bdix path, which CreateBlaiseDatabase then
            // uses to create the database.
            DataInterfaceFactory.CreateBlaiseDatabase(DataInterfaceFactory.CreateBlaiseDataInterface(WritePreparedFile(), bdbx, bdix));
            var accessor = new RecordAccessor { DataFileName = bdix };
            // The record comes from the accessor's connection, so it follows the model behind the
            // .bdix.
            DS.IDataRecord record = accessor.Connection.GetDataRecord();
            ((DS.IDataField)record.GetField("Age")).Value.Assign("34");
            ((DS.IDataField)record.GetField("Name")).Value.Assign("'Ann'");
            var data = new MemoryStream();
            record.WriteCompressedData(data);

            // The accessor stores the stream with the record's first key fields and returns the
            // new form ID; the first record in an empty database is expected to get 1.
            int formID = accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);

            Assert.Equal(1, formID);
            DS.IDataRecord read = accessor.Connection.GetDataRecord();
            // The stored bytes are read back by form ID into a fresh record.
            read.ReadCompressedData(new MemoryStream(accessor.ReadCompressedData(formID)));
            Assert.Equal(34m, ((IDataValue<decimal>)((DS.IDataField)read.GetField("Age")).Value).Value);
            // "A" is the start of the stored name; the search through the "ByName" key returning
            // Name is expected to give exactly one row.
            ISearchResult found = accessor.SearchRecords("A", "ByName", 10, new[] { "Name" }, null);
            Assert.Equal("Ann", ((IDataValue<string>)found.DataRows.Single().First()).Value);
        }
        // A record keyed by its primary key (Name) is stored under it, and a query after a key value
        // ([KeyName] = 'PRIMARY' AND [KeyValue] > ..., as 063 pages through the cases) gives the rest.
        [Fact]
        public void RecordsAreStoredByTheirPrimaryKeyAndQueriedAfterAKeyValue()
        {
            var accessor = CreateNameKeyedAccessor();
            string annKey = null;
            foreach (var person in new[] { "Ann", "Bob", "Cid" })
            {
                DS.IDataRecord record = accessor.Connection.GetDataRecord();
                ((DS.IDataField)record.GetField("Name")).Value.Assign("'" + person + "'");
                var data = new MemoryStream();
                record.WriteCompressedData(data);
                accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);
                // The ?? keeps the first non-null value, so only the first record's key value is
                // captured.
                annKey = annKey ?? record.Keys.First().KeyValue;
            }

            // The key value is quoted inside the filter string; cases with a greater primary key
            // value are the two written after the first. IncludeDataStream makes each row's first
            // value the stored byte stream, cast to byte[] below.
            var result = accessor.ExecuteQuery(new PritaNor.Blaise.Data.Shared.QuerySettings { RecordFilter = "[KeyName]='PRIMARY' AND [KeyValue] > '" + annKey + "'", IncludeDataStream = true }, null);
            // The expected array is ordered, so the rows must come back in key order.
            Assert.Equal(new[] { "Bob", "Cid" }, result.DataRows.Select(row =>
            {
                DS.IDataRecord read = accessor.Connection.GetDataRecord();
                read.ReadCompressedData(new MemoryStream((byte[])row.First()));
                return ((IDataValue<string>)((DS.IDataField)read.GetField("Name")).Value).Value;
            }));
        }

        // ExecuteScalar gives the first column of the first row.
        [Fact]
        public void ExecuteScalarGivesTheFirstValueOfTheFirstRow()
        {
            using (var connection = new BlaiseConnection(CreateTextDataInterface("Ann,34\nBob,51\n")))
            {
                connection.Open();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT Name FROM Survey";
                Assert.Equal("Ann", System.Convert.ToString(command.ExecuteScalar()));
            }
        }

        // ExecuteScalar composes the query over the data file with the command's parameters.
        [Fact]
        public void ExecuteScalarRunsTheQueryWithTheCommandsParameters()
        {
            var accessor = CreateNameKeyedAccessor();
            foreach (var person in new[] { "Ann", "Bob" })
            {
                DS.IDataRecord record = accessor.Connection.GetDataRecord();
                ((DS.IDataField)record.GetField("Name")).Value.Assign("'" + person + "'");
                var data = new MemoryStream();
                record.WriteCompressedData(data);
                accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);
            }
            // The connection is opened before the command runs on it.
            accessor.Connection.Open();
            // The "?" placeholder takes the value of the parameter added below, which selects the
            // second case.
            var command = new BlaiseCommand { Connection = accessor.Connection, CommandText = "SELECT Name FROM Survey WHERE Name = ?" };
            command.Parameters.Add(new BlaiseParameter { Value = "Bob" });

            Assert.Equal("Bob", System.Convert.ToString(command.ExecuteScalar()));
        }

        // Over a text file, BlaiseCommand's ExecuteReader and ExecuteScalar pass the command's parameters to the accessor.
        [Fact]
        public void ExecuteReaderOnATextFileRunsTheQueryWithTheCommandsParameters()
        {
            using (var connection = new BlaiseConnection(CreateTextDataInterface("Ann,34\nBob,51\n")))
            {
                connection.Open();
                var command = new BlaiseCommand { Connection = connection, CommandText = "SELECT Name FROM Survey WHERE Age = ?" };
                // The parameter is an int and is compared to Age; only the second line has 51.
                command.Parameters.Add(new BlaiseParameter { Value = 51 });
                using (IDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("Bob", System.Convert.ToString(reader[0]));
                }
                // ExecuteScalar runs after the reader is disposed and gives the first column of
                // the same single matching row.
                Assert.Equal("Bob", System.Convert.ToString(command.ExecuteScalar()));
            }
        }

        /// <summary>A data file of a datamodel whose one field, Name, is its primary key.</summary>
        private RecordAccessor CreateNameKeyedAccessor()
        {
            M.IDataModel model = M.MetaFactory.CreateDataModel();
            model.Name = "Survey";
            ((M.IFieldDefinition)model.Definitions.Add("Name", M.DefinitionStructure.Field)).BlaiseType = M.MetaFactory.CreateStringType(20);
            var name = (M.IAtomicNameExpression)model.Definitions.CreateExpression(M.ExpressionStructure.Name);
            name.Name = "Name";
            // The name expression is added to a primary key definition, making Name the model's
            // primary key.
            model.KeyDefinitions.Add(M.KeyStructure.Primary).FieldNames.Add(name);
            string bmix = WritePreparedFile(PreparedDatamodelCreator.Convert(model)), bdix = Path.Combine(_dir, "Survey.bdix");
            // Creates the .bdbx database behind the interface, so the accessor can store records.
            DataInterfaceFactory.CreateBlaiseDatabase(DataInterfaceFactory.CreateBlaiseDataInterface(bmix, Path.Combine(_dir, "Survey.bdbx"), bdix));
            return new RecordAccessor { DataFileName = bdix };
        }

        // Records with a primary key written as a batch each get the form ID of their stored case.
        [Fact]
        public void RecordsWrittenAsABatchGetTheirFormIDs()
        {
            var accessor = CreateNameKeyedAccessor();
            // ToList runs the lambda right away, so each record is serialized before the batch is
            // passed to the accessor.
            var records = new[] { "Ann", "Bob" }.Select(person =>
            {
                DS.IDataRecord record = accessor.Connection.GetDataRecord();
                ((DS.IDataField)record.GetField("Name")).Value.Assign("'" + person + "'");
                var data = new MemoryStream();
                record.WriteCompressedData(data);
                return (IRecordData)new RecordData { Fields = record.Keys.First().Fields, CompressedData = data.ToArray(), ValidationStatus = ValidationStatus.Clean };
            }).ToList();

            // The form IDs are expected in the order the records were given: 1 for the first, 2
            // for the second.
            Assert.Equal(new[] { 1, 2 }, accessor.WriteCompressedData(records));
        }

        // A closed connection given the name of another data interface reads that one when opened again.
        [Fact]
        public void AConnectionOpenedAgainOnAnotherDataInterfaceReadsThatOne()
        {
            string first = CreateTextDataInterface("Ann,34\n"), other = Path.Combine(_dir, "Other.bdix");
            File.WriteAllText(Path.Combine(_dir, "Other.txt"), "Bob,51\n");
            // The second interface reuses Survey.bmix written by CreateTextDataInterface, so it
            // must be created after that call.
            DataInterfaceFactory.CreateBlaiseDataInterface(Path.Combine(_dir, "Survey.bmix"), Path.Combine(_dir, "Other.txt"), other, null, DataSourceTypeEnum.Text);
            using (var connection = new BlaiseConnection(first))
            {
                // Each call builds a new command on the current connection and reads only the
                // first row.
                Func<string> firstName = () =>
                {
                    IDbCommand command = connection.CreateCommand();
                    command.CommandText = "SELECT Name FROM Survey";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        reader.Read();
                        return System.Convert.ToString(reader[0]);
                    }
                };
                connection.Open();
                Assert.Equal("Ann", firstName());
                // The connection is closed before its ConnectionString changes; the next Open then
                // reads the other interface.
                connection.Close();
                connection.ConnectionString = other;
                connection.Open();
                Assert.Equal("Bob", firstName());
            }
        }

        // Positioned on a case by its key, Next gives the case that follows it in key order, not in stored order.
        [Fact]
        public void NextAfterPositioningOnAKeyGivesTheFollowingCaseInKeyOrder()
        {
            var accessor = CreateNameKeyedAccessor();
            DS.IDataRecord ann = null;
            // Names are stored out of alphabetical order, so form IDs 1..3 do not follow the key
            // order.
            foreach (var person in new[] { "Cid", "Ann", "Bob" })
            {
                DS.IDataRecord record = accessor.Connection.GetDataRecord();
                ((DS.IDataField)record.GetField("Name")).Value.Assign("'" + person + "'");
                var data = new MemoryStream();
                record.WriteCompressedData(data);
                accessor.WriteCompressedData(data.ToArray(), ValidationStatus.Clean, record.Keys.First().Fields, null);
                // Keeps the record of the second name written; the others leave ann unchanged.
                ann = person == "Ann" ? record : ann;
            }
            accessor.Connection.Open();
            // The [BLAISE_DATASET] selection is loaded through the adapter as an IDataSet that can
            // be positioned and navigated.
            IDataSet cases = new BlaiseDataAdapter(new BlaiseCommand { Connection = accessor.Connection, CommandText = "select [BLAISE_DATASET] from Survey" }).GetBlaiseDataSet();

            // Positions on the case whose primary key fields match the kept record's first key.
            cases.PositionOnKeyFields(ann.Keys.First().Fields, "PRIMARY");

            // Next is asked for along the PRIMARY key, and the alphabetically following name is
            // expected.
            Assert.Equal("Bob", cases.Navigate(NavigationTypeEnum.Next, "PRIMARY", null)["Name"]);
        }

        // An integer field's value is a decimal value (026); QueryData filled it as an int value.
        [Fact]
        public void QueryDataGivesTheRowsAsFieldValues()
        {
            var accessor = new RecordAccessor { DataFileName = CreateTextDataInterface("Ann,34\nBob,51\n") };

            // QueryData takes the SQL text directly, without a connection or command.
            IQueryResult result = accessor.QueryData("SELECT Name, Age FROM Survey", null);

            Assert.Equal(2, result.DataRows.Count());
            // ElementAt(1) is the Age column; a range field's value is read as a decimal value, so
            // 34 comes back as 34m.
            Assert.Equal(34m, ((IDataValue<decimal>)result.DataRows.First().ElementAt(1)).Value);
        }
    }
}
