/*
 * Stores INSERT INTO table [(columns)] VALUES (values). Each part is set through a property and
 * may be null. When there is no column list, ColumnNames stays null and NodeUtil skips it in Clone
 * and Traverse.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// INSERT INTO table [(columns)] VALUES (values).
	/// </summary>
	public sealed class InsertStatement : IStatement
	{
		private DbObject m_table;

		/// <summary>
		/// The head of the column name list, or null when the column list is left out.
		/// </summary>
		private AliasedItem m_columnNames;

		/// <summary>
		/// The head of the value list; the values pair with the column names by position.
		/// </summary>
		private ExpressionItem m_columnValues;

		public InsertStatement()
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

		public AliasedItem ColumnNames
		{
			get
			{
				return m_columnNames;
			}
			set
			{
				m_columnNames = value;
			}
		}

		public ExpressionItem ColumnValues
		{
			get
			{
				return m_columnValues;
			}
			set
			{
				m_columnValues = value;
			}
		}

		#region INode members

		public INode Clone()
		{
			InsertStatement n = new InsertStatement();
			n.Table = NodeUtil.Clone(m_table);
			n.ColumnNames = NodeUtil.Clone(m_columnNames);
			n.ColumnValues = NodeUtil.Clone(m_columnValues);
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			// The table is visited first, then the columns, then the values, in source order.
			NodeUtil.Traverse(m_table, visitor);
			NodeUtil.Traverse(m_columnNames, visitor);
			NodeUtil.Traverse(m_columnValues, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
