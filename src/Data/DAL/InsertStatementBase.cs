/*
 * Builds "insert into <table>" followed either by a select statement or by a values clause.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class InsertStatementBase : DmlStatementBase
    {
        private ValuesClause _values;
        private SelectStatementBase _selectStatement;

        public InsertStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) 
        {
            Dml = new DmlClause(new Keyword("insert into "), this);
            _values = new ValuesClause(this);
        }

        public SelectStatementBase SelectStatement
        {
            get { return _selectStatement; }
            set { _selectStatement = value; }
        }

        public ValuesClause Values
        {
            get { return _values; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Dml);
            // A set SelectStatement takes precedence, and Values is then ignored even if it was
            // filled. The literal space keeps the select from running into the table part. Setting
            // SelectStatement back to null returns to the values form.
            if (_selectStatement != null)
            {
                list.Add(new Literal(" "));
                list.Add(SelectStatement);
                
            }
            else
            {
                list.Add(Values);
            }

            return list;
        }

    }

    public class SQLiteInsertStatement : InsertStatementBase
    {
        public SQLiteInsertStatement()  : base(SQLiteCommandBuilder.Value)
        {
        }
    }
}
