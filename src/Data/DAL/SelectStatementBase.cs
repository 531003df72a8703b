/*
 * Assembles a select query from clause objects that the constructor creates empty and callers
 * fill. GetList emits them in SQL order (select, from, where, group by, having, union, order by),
 * then limit and offset, skipping empty clauses. The explicit IToken implementation and
 * GetUnionList let the same query be embedded as a subselect or union member in other statements.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class SelectStatementBase : StatementBase, IToken
    {
        SelectClause _select;
        FromClause _from;
        ConditionClause _where;
        GroupByClause _groupBy;
        ConditionClause _having;
        OrderByClause _orderBy;
        UnionClause _union;
        /// <summary>
        /// Null means not set, while 0 is a real value that is still emitted, so Limit 0 gives "
        /// limit 0".
        /// </summary>
        int? _limit;
        int? _offset;

        public SelectStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            _select = new SelectClause(this);
            _from = new FromClause(this);
            // Where and Having are both ConditionClauses and differ only in their leading keyword.
            _where = new ConditionClause(new Keyword("\r\nwhere "), this);
            _groupBy = new GroupByClause(this);
            _having = new ConditionClause(new Keyword("\r\nhaving "), this);
            _union = new UnionClause(this);
            _orderBy = new OrderByClause(this);
        }

        /// <summary>
        /// Limit the number of results
        /// </summary>
        public int? Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }

        /// <summary>
        /// Start results at offset
        /// </summary>
        public int? Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// Each clause setter accepts a replacement. GetList calls IsEmpty on every clause except
        /// Union, so none of them may be set to null.
        /// </summary>
        public UnionClause Union
        {
            get { return _union; }
            set { _union = value; }
        }

        public OrderByClause OrderBy
        {
            get { return _orderBy; }
            set { _orderBy = value; }
        }

        public ConditionClause Having
        {
            get { return _having; }
            set { _having = value; }
        }

        public GroupByClause GroupBy
        {
            get { return _groupBy; }
            set { _groupBy = value; }
        }

        public ConditionClause Where
        {
            get { return _where; }
            set { _where = value; }
        }

        public FromClause From
        {
            get { return _from; }
            set { _from = value; }
        }

        public SelectClause Select
        {
            get { return _select; }
            set { _select = value; }
        }

        protected override TokenList GetList()
        {
            TokenList tl = new TokenList();
            // A query whose clauses are all empty yields only the union token, plus limit and
            // offset if set.
            if (!Select.IsEmpty())
            {
                tl.Add(Select);
            }
            if (!From.IsEmpty())
            {
                tl.Add(From);
            }
            if (!Where.IsEmpty())
            {
                tl.Add(Where);
            }
            if (!GroupBy.IsEmpty())
            {
                tl.Add(GroupBy);
            }
            if (!Having.IsEmpty())
            {
                tl.Add(Having);
            }

            // Union is added even when it holds nothing, unlike the clauses around it.
            tl.Add(Union);

            if (!OrderBy.IsEmpty())
            {
                tl.Add(OrderBy);
            }

            // Limit 10 with offset 20 yields " limit 10 offset 20"; rows 21–30. For SQLite, an offset
            // without a limit is preceded by " limit -1", meaning no upper bound.
            if (_limit.HasValue)
            {
                tl.Add(new Keyword(string.Format(" limit {0}", _limit)));
            }
            else if (_offset.HasValue && this is SQLiteSelectStatement)
            {
                tl.Add(new Keyword(" limit -1"));
            }

            if (_offset.HasValue)
            {
                tl.Add(new Keyword(string.Format(" offset {0}", _offset)));
            }

            return tl;
        }

        internal TokenList GetUnionList()
        {
            return GetList();
        }

        TokenList IToken.GetList()
        {
            return GetList();
        }
    }

    public class SQLiteSelectStatement : SelectStatementBase
    {
        public SQLiteSelectStatement() : base(SQLiteCommandBuilder.Value) { }
    }
}
