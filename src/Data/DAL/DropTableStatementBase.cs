/*
 * Builds "drop table <name>" from a single DDL clause. The SQLite subclass replaces the clause
 * with "drop table if exists ", so dropping a table that does not exist raises no error.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class DropTableStatementBase : DdlStatementBase
    {
        public DropTableStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            Ddl = new DdlClause(new Keyword("drop table "), this);
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Ddl);
            return list;
        }
    }

    public class SQLiteDropTableStatement : DropTableStatementBase
    {
        public SQLiteDropTableStatement() : base(SQLiteCommandBuilder.Value)
        {
            Ddl = null;
            Ddl = new DdlClause(new Keyword("drop table if exists "), this);
        }
    }
}
