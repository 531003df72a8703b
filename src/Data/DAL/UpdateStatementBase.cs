/*
 * Builds "update <table>" followed by the set clause, then the where clause only when it holds
 * conditions. Without conditions, every row is updated. The set clause is emitted even when no
 * assignments were added.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class UpdateStatementBase : DmlStatementBase
    {
        private SetClause _set;
        private ConditionClause _where;

        public UpdateStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            Dml = new DmlClause(new Keyword("update "), this);
            _set = new SetClause(this);
            _where = new ConditionClause(new Keyword("\r\nwhere "), this);

        }
        public SetClause Set
        {
            get { return _set; }
        }

        public ConditionClause Where
        {
            get { return _where; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Dml);
            list.Add(_set);
            if (!Where.IsEmpty())
            {
                list.Add(Where);
            }

            return list;
        }

    }
}
