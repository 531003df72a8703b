/*
 * Base for drop-sequence DDL: its constructor sets the Ddl clause to "drop sequence ", and GetList
 * emits only that clause.
 */
namespace PritaNor.Blaise.Data.DAL
{
	public abstract class DropSequenceStatementBase : DdlStatementBase
	{

		public DropSequenceStatementBase(CommandBuilderBase commandBuilder)
			: base(commandBuilder)
		{
			this.Ddl = new DdlClause(new Keyword("drop sequence "), this);
		}

		protected override TokenList GetList()
		{
			TokenList tl = new TokenList();
			tl.Add(this.Ddl);
			return tl;
		}
	}
}
