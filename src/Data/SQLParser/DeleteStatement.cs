/*
 * Holds a DELETE as its target table and an optional WHERE condition, both set after construction.
 * Clone copies each through NodeUtil.Clone, and Traverse visits the table before the condition,
 * between PerformBefore and PerformAfter on the statement.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// DELETE FROM table [WHERE condition].
	/// </summary>
	public sealed class DeleteStatement : IStatement
	{
		private DbObject m_table;

		private IExpression m_where;

		public DeleteStatement()
		{
		}

		public DbObject Table
		{
			get
			{
				return m_table;
			}
			set
			{
				m_table = value;
			}
		}

		public IExpression Where
		{
			get
			{
				return m_where;
			}
			set
			{
				m_where = value;
			}
		}

		#region INode members

		public INode Clone()
		{
			DeleteStatement n = new DeleteStatement();
			n.Table = NodeUtil.Clone(m_table);
			n.Where = NodeUtil.Clone(m_where);
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_table, visitor);
			NodeUtil.Traverse(m_where, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
