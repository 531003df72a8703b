/*
 * Base for DDL statements. Subclasses assign Ddl in their constructors, because ObjectName reads
 * and writes through it and throws while it is null.
 */
namespace PritaNor.Blaise.Data.DAL
{
    public abstract class DdlStatementBase : StatementBase
    {
        private DdlClause _ddl;

        public DdlStatementBase(CommandBuilderBase commandBuilder) : base(commandBuilder) { }
        
        protected DdlClause Ddl
        {
            get { return _ddl; }
            set { _ddl = value; }
        }

        public virtual string ObjectName
        {
            get { return Ddl.ObjectName; }
            set { Ddl.ObjectName = value; }
        }
    }
}
