/*
 * Base for index statements. Subclasses assign IndexClause in their constructors, because
 * ObjectName and IndexName both read and write through that clause and throw while it is null.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class IndexStatementBase : StatementBase
    {
        private IndexClause _indexClause;

        public IndexStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) { }

        protected IndexClause IndexClause
        {
            get { return _indexClause; }
            set { _indexClause = value; }
        }

        public virtual string ObjectName
        {
            get { return IndexClause.ObjectName; }
            set { IndexClause.ObjectName = value; }
        }

        public virtual string IndexName
        {
            get { return IndexClause.IndexName; }
            set { IndexClause.IndexName = value; }
        }

    }
}
