/*
 * Stores UPDATE table SET assignments [WHERE condition]. Each part is set through a property and
 * may be null. WHERE is null when it was left out, and NodeUtil then skips it in Clone and
 * Traverse.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// UPDATE table SET assignments [WHERE condition].
	/// </summary>
	public sealed class UpdateStatement : IStatement
	{
		private DbObject m_table;

		/// <summary>
		/// The head of the SET assignment list.
		/// </summary>
		private Assignment m_assignments;

		private IExpression m_where;

		public UpdateStatement()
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

		public Assignment Assignments
		{
			get
			{
				return m_assignments;
			}
			set
			{
				m_assignments = value;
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
			UpdateStatement n = new UpdateStatement();
			// Each part is deep-copied, so changing the copy leaves this statement as it was.
			n.Table = NodeUtil.Clone(m_table);
			n.Assignments = NodeUtil.Clone(m_assignments);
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
			// The table is visited first, then the assignments, then WHERE, in source order.
			NodeUtil.Traverse(m_table, visitor);
			NodeUtil.Traverse(m_assignments, visitor);
			NodeUtil.Traverse(m_where, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
