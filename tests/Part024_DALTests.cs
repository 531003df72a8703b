/*
 * Exercises the DAL's SQLite connection. Statements composed through its CommandBuilder are
 * rendered to SQL text, with constants as positional parameters, and run against a temporary
 * database file. The tests cover case-when aggregates, updates and deletes, nested transactions,
 * offsets, readers inside transactions, unique-index failures, schema queries and the nvarchar2
 * repair. A second class, in the NetTcp collection, checks that writes made while a park is hosted
 * are kept. Each class deletes its own file in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using Xunit;

namespace PritaNor.Blaise.Tests.Data.DAL
{
    public class Part024_DALTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance for each test, so every test gets its own file name, and
        /// Dispose deletes that file.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public void Dispose() { File.Delete(_file); }

        SQLiteConnection CreatePersonFile()
        {
            var conn = new SQLiteConnection("data source=" + _file, false);
            var create = conn.CommandBuilder.CreateCreateTable();
            create.ObjectName = "Person";
            // The third argument of Add is nullability: Name, added with false, is reported as
            // IsNullable NO in the schema test, while Age accepts the null inserted for Bob.
            create.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.AutoIncrement), false);
            create.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.String, 40), false);
            create.Columns.Add("Age", new ColumnDefinition(DataTypeEnum.Integer), true);
            conn.ExecuteNonQuery(create);
            // The unique index on Name is what the duplicate test and the schema test rely on.
            var index = conn.CommandBuilder.CreateCreateUniqueIndex();
            index.IndexName = "ixu_person";
            index.ObjectName = "Person";
            index.Columns.Add("Name");
            conn.ExecuteNonQuery(index);
            return conn;
        }

        static void Insert(ConnectionBase conn, string name, object age)
        {
            var insert = conn.CommandBuilder.CreateInsert();
            insert.TableName = "Person";
            insert.Values.Add("Name", new Constant(name)).Add("Age", new Constant(age));
            conn.ExecuteNonQuery(insert);
        }

        static List<string> Names(ConnectionBase conn, ConditionBase condition = null)
        {
            var select = conn.CommandBuilder.CreateSelect();
            select.Select.Add("Name");
            select.From.Add("Person");
            // Without a condition, And receives null; the plain Names(conn) call expects every row
            // back, so a null condition adds no filter.
            select.Where.And(condition);
            select.OrderBy.Add("Name");
            return conn.ExecuteDataTable(select).Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToList();
        }

        [Fact]
        public void ComposedSelectGivesSQLiteTextWithConstantsAsParameters()
        {
            // An in-memory database is enough because the statement is only rendered, never run,
            // so the tables it names need not exist.
            var conn = new SQLiteConnection("data source=:memory:");
            var select = conn.CommandBuilder.CreateSelect();
            select.Select.Add("p.Name").Add(new Function(FunctionTypeEnum.COUNT), "v.Id", "Visits");
            select.From.Add("Person", "p").Add(new Join("Visit", "v", "p.Id", "v.PersonId", JoinTypes.LeftOuterJoin));
            // Each constant becomes a numbered parameter in order: 17 is :par0, and Oslo and
            // Bergen are :par1 and :par2. A null constant in an equality renders as IS NULL and
            // takes no parameter.
            select.Where.And(new ConditionGreater("p.Age", new Constant(17)))
                .And(new ConditionIn("p.City", new ExpressionList().Add(new Constant("Oslo")).Add(new Constant("Bergen"))))
                .And(new ConditionEqual("p.Deleted", new Constant(null)));
            select.GroupBy.Add("p.Name");
            // The true flag makes the ordering descending, shown as DESC in the expected text.
            select.OrderBy.Add("p.Name", true);
            select.Limit = 10;
            // GetCommandText fills this command's Parameters, which the second assertion reads.
            IDbCommand cmd = conn.CreateCommand();

            Assert.Equal("SELECT [p].[Name], COUNT([v].[Id])[Visits]\r\nFROM ([Person] [p] LEFT OUTER JOIN [Visit] [v] ON [p].[Id] = [v].[PersonId])"
                + "\r\nWHERE [p].[Age] > :par0\r\nAND [p].[City] IN (:par1, :par2)\r\nAND [p].[Deleted] IS NULL "
                + "\r\nGROUP BY [p].[Name]\r\nORDER BY [p].[Name] DESC LIMIT 10", select.GetCommandText(cmd));
            Assert.Equal(new object[] { 17, "Oslo", "Bergen" }, cmd.Parameters.Cast<IDataParameter>().Select(p => p.Value));
        }

        [Fact]
        public void CaseWhenAddedAsATokenKeepsItsFunction()
        {
            var conn = CreatePersonFile();
            Insert(conn, "Ann", 30);
            Insert(conn, "Bob", 40);
            var select = conn.CommandBuilder.CreateSelect();
            var caseWhen = conn.CommandBuilder.CreateCaseWhen();
            var when = new WhenClause(select);
            when.When.And(new ConditionGreater("Age", new Constant(17)));
            when.Then = new Identifier("Age");
            caseWhen.When.Add(when);
            caseWhen.FunctionType = FunctionTypeEnum.SUM;
            // The cast selects the IToken overload of Add, which keeps the case-when's SUM. Only
            // ages above 17 are summed: 30 + 40 = 70, which SQLite returns as a long.
            select.Select.Add((IToken)caseWhen);
            select.From.Add("Person");

            Assert.Equal(70L, conn.ExecuteScalar(select));
            conn.Dispose();
        }

        [Fact]
        public void StatementsRunOnASQLiteFile()
        {
            var conn = CreatePersonFile();
            Insert(conn, "Ann", 30);
            Insert(conn, "Bob", null);
            Insert(conn, "Cy", 12);

            var update = conn.CommandBuilder.CreateUpdate();
            update.TableName = "Person";
            // Sets Age = Age + 1 for Ann only, so 30 becomes 31 and exactly one row is affected.
            update.Set.Add("Age", new AddExpression(new Identifier("Age"), new Constant(1)));
            update.Where.And(new ConditionEqual("Name", new Constant("Ann")));
            Assert.Equal(1, conn.ExecuteNonQuery(update));

            var delete = conn.CommandBuilder.CreateDelete();
            delete.TableName = "Person";
            // Removes Cy (12); Bob's null age makes the SQL comparison unknown, so his row stays.
            delete.Where.And(new ConditionSmaller("Age", new Constant(18)));
            conn.ExecuteNonQuery(delete);

            Assert.Equal(new[] { "Ann", "Bob" }, Names(conn));
            // Equality with a null constant renders as IS NULL, so this finds only Bob.
            Assert.Equal(new[] { "Bob" }, Names(conn, new ConditionEqual("Age", new Constant(null))));
            var age = conn.CommandBuilder.CreateSelect();
            age.Select.Add("Age");
            age.From.Add("Person");
            age.Where.And(new ConditionEqual("Name", new Constant("Ann")));
            // SQLite returns integers as Int64, hence 31L.
            Assert.Equal(31L, conn.ExecuteScalar(age));
            conn.Dispose();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NestedTransactionCommitsOnlyAtTheOuterCommitAndRollbackDropsAll(bool commit)
        {
            var conn = CreatePersonFile();
            // The inner begin and commit only nest inside the outer transaction: it is still open
            // after the inner commit, and the outer commit or rollback decides the fate of both
            // inserts.
            conn.BeginTransaction();
            Insert(conn, "Ann", 30);
            conn.BeginTransaction();
            Insert(conn, "Bob", 40);
            conn.CommitTransaction();
            Assert.True(conn.IsTransactionOpen);
            if (commit)
                conn.CommitTransaction();
            else
                conn.RollbackTransaction();

            Assert.False(conn.IsTransactionOpen);
            // A separate connection counts the rows on disk: 2 after the outer commit, 0 after the
            // rollback.
            Assert.Equal(commit ? 2 : 0, Names(new SQLiteConnection("data source=" + _file)).Count);
            conn.Dispose();
        }

        [Fact]
        public void OffsetWithoutLimitSkipsRowsOnSQLite()
        {
            var conn = CreatePersonFile();
            Insert(conn, "Ann", 30);
            Insert(conn, "Bob", 40);
            var select = conn.CommandBuilder.CreateSelect();
            select.Select.Add("Name");
            select.From.Add("Person");
            select.OrderBy.Add("Name");
            // Offset is set with no Limit; ordered by name, skipping one row leaves only Bob.
            select.Offset = 1;

            Assert.Equal("Bob", conn.ExecuteDataTable(select).Rows.Cast<DataRow>().Single()["Name"]);
            conn.Dispose();
        }

        // A reader opened with the default closeConnection inside a transaction leaves the
        // connection, and so the transaction, open when it is closed.
        [Fact]
        public void ReaderInsideATransactionKeepsItForTheCommit()
        {
            var conn = CreatePersonFile();
            conn.BeginTransaction();
            Insert(conn, "Ann", 30);
            var select = conn.CommandBuilder.CreateSelect();
            select.Select.Add("Name");
            select.From.Add("Person");
            using (IDataReader reader = conn.ExecuteDataReader(select))
                Assert.True(reader.Read());
            Insert(conn, "Bob", 40);
            conn.CommitTransaction();

            // A separate connection sees both names only if both inserts were committed together
            // by the one commit.
            Assert.Equal(new[] { "Ann", "Bob" }, Names(new SQLiteConnection("data source=" + _file)));
            conn.Dispose();
        }

        [Fact]
        public void DuplicateInUniqueIndexFailsWithDALException()
        {
            var conn = CreatePersonFile();
            Insert(conn, "Ann", 30);
            // The unique index ixu_person rejects a second Ann, and the DAL reports the failure as
            // DALException.
            Assert.Throws<DALException>(() => Insert(conn, "Ann", 31));
            conn.Dispose();
        }

        [Fact]
        public void SchemaListsTablesColumnsAndIndexes()
        {
            var conn = CreatePersonFile();

            Assert.Single(conn.GetSchema(ConnectionBase.SchemaTypeEnum.Tables).Select("Table = 'Person'"));
            // The restriction array is positional; only the third and fourth entries, the table
            // and the column, are set.
            DataRow name = conn.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, new string[] { null, null, "Person", "Name" }).Rows.Cast<DataRow>().Single();
            // Name is the second column, ordinal 1 after Id at 0; its 40-character string type is
            // stored as nvarchar2(40) and is not nullable.
            Assert.Equal(new object[] { 1, "nvarchar2(40)", "NO", 40 }, new[] { name["Ordinal"], name["DbDataType"], name["IsNullable"], name["Size"] });
            DataRow index = conn.GetSchema(ConnectionBase.SchemaTypeEnum.Indexes).Select("Index = 'ixu_person'").Single();
            Assert.Equal("UNIQUE", index["IndexType"]);
            Assert.Equal("Name", conn.GetSchema(ConnectionBase.SchemaTypeEnum.IndexColumns, null).Select("Index = 'ixu_person'").Single()["Column"]);
            conn.Dispose();
        }

        [Fact]
        public void RepairNVarchar2ColumnsRewritesTheStoredTableDefinition()
        {
            var conn = CreatePersonFile();

            // The first repair finds the nvarchar2(40) that CreatePersonFile wrote and returns
            // true. Afterwards the column reads nvarchar(40), and a second repair has nothing left
            // to change, so it returns false.
            Assert.True(conn.RepairNVarchar2Columns());
            Assert.Equal("nvarchar(40)", conn.GetSchema(ConnectionBase.SchemaTypeEnum.Columns, new string[] { null, null, "Person", "Name" }).Rows[0]["DbDataType"]);
            Assert.False(conn.RepairNVarchar2Columns());
            conn.Dispose();
        }
    }

    /// <summary>
    /// In the NetTcp collection, so it runs after the other collections, because a net.tcp host
    /// leaves SQLite files opened later in the process locked.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part024_DALAfterNetTcpTests : IDisposable
    {
        readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public void Dispose() { File.Delete(_file); }

        // Mono's net.tcp leaves an ambient transaction on the thread that opens a channel; the
        // connection does not enlist in it, so what it writes stays written.
        [Fact]
        public void WritesAfterANetTcpChannelOnTheThreadAreKept()
        {
            // The file is created and written while a park named Park is hosted on a free port
            // with the DATA role.
            using (ServerParkHosting.Open("Park", TestPorts.Free(), "DATA"))
            {
                var conn = new SQLiteConnection("data source=" + _file, false);
                var create = conn.CommandBuilder.CreateCreateTable();
                create.ObjectName = "Person";
                create.Columns.Add("Name", new ColumnDefinition(DataTypeEnum.String, 40), false);
                conn.ExecuteNonQuery(create);
                var insert = conn.CommandBuilder.CreateInsert();
                insert.TableName = "Person";
                insert.Values.Add("Name", new Constant("Ann"));
                conn.ExecuteNonQuery(insert);
                conn.Dispose();
            }
            // A fresh connection, opened after the host has closed, must read the row back,
            // showing that the insert was not held back with the thread's ambient transaction.
            var read = new SQLiteConnection("data source=" + _file, false);
            var select = read.CommandBuilder.CreateSelect();
            select.Select.Add("Name");
            select.From.Add("Person");
            Assert.Equal("Ann", read.ExecuteDataTable(select).Rows[0]["Name"]);
            read.Dispose();
        }
    }
}
