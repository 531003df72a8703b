/*
 * Base for DML statements. Subclasses assign Dml in their constructors, because TableName reads
 * and writes through it and throws while it is null.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class DmlStatementBase : StatementBase
    {
        private DmlClause _dml;

        public DmlStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) { }

        protected DmlClause Dml
        {
            get { return _dml; }
            set { _dml = value; }
        }

        public virtual string TableName
        {
            get { return Dml.TableName; }
            set { Dml.TableName = value; }
        }
    }
}
