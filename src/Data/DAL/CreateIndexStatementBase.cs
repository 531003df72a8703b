/*
 * Builds "create index" and "create unique index" commands; the two bases differ only in their
 * leading keyword. Each constructor creates the index clause and an empty column list. Callers
 * then set IndexName and ObjectName and add columns. GetList emits the index clause, the columns
 * and a closing parenthesis, and the SQLite classes only bind the shared
 * SQLiteCommandBuilder.Value.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class CreateNonUniqueIndexStatementBase : IndexStatementBase
    {
        protected ColumnsClause _columnsClause;

        /// <summary>
        /// The internal constructor limits subclasses to this assembly.
        /// </summary>
        internal CreateNonUniqueIndexStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder)
        {
            IndexClause = new IndexClause(new Keyword("create index "), this);
            _columnsClause = new ColumnsClause(this);
        }

        public ColumnsClause Columns
        {
            get { return _columnsClause; }
        }

        public override string IndexName
        {
            get { return IndexClause.IndexName; }
            set { IndexClause.IndexName = value; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(IndexClause);
            list.Add(_columnsClause);
            // The closing parenthesis is added no matter how many columns were added.
            list.Add(new Keyword(")"));
            return list;
        }
    }

    public abstract class CreateUniqueIndexStatementBase : IndexStatementBase
    {
        protected  ColumnsClause _columnsClause;

        internal CreateUniqueIndexStatementBase(CommandBuilderBase commandBuilder)
            : base(commandBuilder)
        {
            IndexClause = new IndexClause(new Keyword("create unique index "), this);
            _columnsClause = new ColumnsClause(this);
        }

        public ColumnsClause Columns
        {
            get { return _columnsClause; }
        }

        public override string IndexName
        {
            get { return IndexClause.IndexName; }
            set { IndexClause.IndexName = value; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(IndexClause);
            list.Add(_columnsClause);
            list.Add(new Keyword(")"));
            return list;
        }
    }

    public class SQLiteCreateNonUniqueIndexStatement : CreateNonUniqueIndexStatementBase
    {
        public SQLiteCreateNonUniqueIndexStatement() : base(SQLiteCommandBuilder.Value)
        { }
    }

    public class SQLiteCreateUniqueIndexStatement : CreateUniqueIndexStatementBase
    {
        public SQLiteCreateUniqueIndexStatement() : base(SQLiteCommandBuilder.Value)
        { }
    }
}
