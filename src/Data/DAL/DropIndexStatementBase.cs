/*
 * Builds "drop index <name>" from a single DDL clause. The SQLite subclass replaces that clause
 * with "drop index if exists ", so dropping an index that does not exist raises no error.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class DropIndexStatementBase : DdlStatementBase
    {
        public DropIndexStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            Ddl = new DdlClause(new Keyword("drop index "), this);
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Ddl);
            return list;
        }
    }

    public class SQLiteDropIndexStatement : DropIndexStatementBase
    {
        public SQLiteDropIndexStatement() : base(SQLiteCommandBuilder.Value)
        {
            Ddl = null;
            Ddl = new DdlClause(new Keyword("drop index if exists "), this);
        }
    }
}
