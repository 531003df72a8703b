/*
 * Builds "create table" commands from a DDL clause and a list of column definitions. The base
 * GetList does not use PrimaryKeyColumns. The SQLite variant appends a primary key clause built
 * from them when allowed.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class CreateTableStatementBase : DdlStatementBase
    {
        private ColumnDefinitionsClause _columnDefinitions;
        protected ColumnsClause _primaryKeyColumnsClause;

        public CreateTableStatementBase(CommandBuilderBase commandBuilder)
            : base(commandBuilder)
        {
            Ddl = new DdlClause(new Keyword("create table "), this);
            _columnDefinitions = new ColumnDefinitionsClause(this);
            _primaryKeyColumnsClause = new ColumnsClause(this);
        }

        public ColumnDefinitionsClause Columns
        {
            get { return _columnDefinitions; }
            set { _columnDefinitions = value; }
        }

        public ColumnsClause PrimaryKeyColumns
        {
            get { return _primaryKeyColumnsClause; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Ddl);
            list.Add(Columns);
            list.Add(new Keyword(")"));
            return list;
        }
    }

    public class SQLiteCreateTableStatement : CreateTableStatementBase
    {
        public SQLiteCreateTableStatement()
            : base(SQLiteCommandBuilder.Value)
        { }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Ddl);
            list.Add(Columns);
            // The clause is added only when the key list is non-empty and no identifier column
            // exists. For example, key columns a and b give ", primary key", the key columns and
            // ")" before the final ")". With an identifier column, the key list is left out
            // entirely.
            if(!Columns.HasIdentifierColumn && !PrimaryKeyColumns.IsEmpty())
            {
                list.Add(new Keyword(", primary key"));
                list.Add(PrimaryKeyColumns);
                list.Add(new Keyword(")"));
            }
            list.Add(new Keyword(")"));
            return list;
        }
    }
}
