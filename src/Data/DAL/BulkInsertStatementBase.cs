/*
 * Declares a bulk-insert statement whose generated text is only its DML clause, which starts with
 * an empty keyword. It also has a WriteToServer method that runs inserts directly on an open
 * DbConnection inside a transaction.
 */
using System.Data;
using System.Data.Common;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Base class for bulk insert statements
    /// </summary>
    public abstract class BulkInsertStatementBase : DmlStatementBase
    {
        private string _fileToInsert;
        private string _delimiter;
        private string _seperator;

        public BulkInsertStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            Dml = new DmlClause(new Keyword(""), this);
        }

        public virtual void WriteToServer(DataTable datatable, DbConnection connection)
        {
            // All inserts share one transaction, which is committed only after the loop finishes.
            // If an insert throws, control leaves the using block before Commit and the
            // transaction is disposed uncommitted.
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                // One command and one parameter are reused, and only the parameter value changes
                // per row. The pass with i = 0 inserts 100000, and the last pass inserts 199999.
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO TestCase(MyValue) VALUES(?)";
                    DbParameter p1 = cmd.CreateParameter();
                    cmd.Parameters.Add(p1);

                    for (int i = 0; i < 100000; i++)
                    {
                        p1.Value = i + 100000;
                        cmd.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }

        }

        public string Delimiter
        {
            get { return _delimiter; }
            set { _delimiter = value; }
        }

        public string Seperator
        {
            get { return _seperator; }
            set { _seperator = value; }
        }

        public string FileToInsert
        {
            get { return _fileToInsert; }
            set { _fileToInsert = value; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Dml);
            return list;
        }

    }

    public class SQLiteBulkInsertStatement : BulkInsertStatementBase
    {
        public SQLiteBulkInsertStatement()  : base(SQLiteCommandBuilder.Value)
        {
        }
    }
}
