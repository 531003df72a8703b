/*
 * Base for create-sequence DDL: its constructor sets the Ddl clause to "create sequence ", and
 * GetList emits only that clause.
 */
namespace PritaNor.Blaise.Data.DAL
{
	public abstract class CreateSequenceStatementBase : DdlStatementBase
	{
		public CreateSequenceStatementBase(CommandBuilderBase commandBuilder)
			: base(commandBuilder)
		{
			this.Ddl = new DdlClause(new Keyword("create sequence "), this);
		}

		protected override TokenList GetList()
		{
			TokenList tl = new TokenList();
			tl.Add(this.Ddl);
			return tl;
		}
	}
}
