/*
 * Builds "delete from <table>" with an optional where clause. The where part is added only when it
 * holds conditions, so a statement without conditions deletes every row of the table.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class DeleteStatementBase : DmlStatementBase
    {
        private ConditionClause _where;

        public DeleteStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            Dml = new DmlClause(new Keyword("delete from "), this);
            _where = new ConditionClause(new Keyword("\r\nwhere "), this);
        }

        public ConditionClause Where
        {
            get { return _where; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Dml);

            if (!Where.IsEmpty())
            {
                list.Add(Where);
            }

            return list;
        }

    }

    public class SQLiteDeleteStatement : DeleteStatementBase
    {
        public SQLiteDeleteStatement()  : base(SQLiteCommandBuilder.Value)
        {
        }
    }
}
