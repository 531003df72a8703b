/*
 * Stores table.* in a select list. The table name is fixed at construction. Traverse brackets the
 * table name with PerformBefore and PerformAfter.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// table.* in a select list.
	/// </summary>
	public sealed class TableWildcard : INode
	{
		private readonly DbObject m_table;

		public TableWildcard(DbObject table)
		{
			m_table = table;
		}

		public DbObject Table
		{
			get
			{
				return m_table;
			}
		}

		#region INode members

		public INode Clone()
		{
			// The table name is deep-copied; null stays null.
			return new TableWildcard(NodeUtil.Clone(m_table));
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_table, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
