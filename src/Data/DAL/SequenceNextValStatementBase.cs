/*
 * Base for statements that fetch a sequence's next value, named by ObjectName; GetList returns
 * null, so it supplies no tokens.
 */
namespace PritaNor.Blaise.Data.DAL
{
	public abstract class SequenceNextValStatementBase : StatementBase
	{
		#region private members
		private string _objectName;
		#endregion
		public SequenceNextValStatementBase(CommandBuilderBase commandBuilder)
			: base(commandBuilder)
		{
		}

		public string ObjectName
		{
			get { return _objectName; }
			set { _objectName = value; }
		}

		protected override TokenList GetList()
		{
			return null;
		}
	}
}
