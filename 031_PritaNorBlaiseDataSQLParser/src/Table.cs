using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A table source of a FROM clause (a table name, a bracketed subquery or expression) with its
	/// alias. The tables joined to it follow in the chain, each with its join type and ON condition.
	/// </summary>
	public sealed class Table : INode
	{
		private readonly INode m_source;

		private Identifier m_alias;

		private Join m_joinType;

		private IExpression m_joinCondition;

		private Table m_next;

		public Table(INode source)
		{
			m_source = source;
		}

		public INode Source
		{
			get
			{
				return m_source;
			}
		}

		public Identifier Alias
		{
			get
			{
				return m_alias;
			}
			set
			{
				m_alias = value;
			}
		}

		public Join JoinType
		{
			get
			{
				return m_joinType;
			}
			set
			{
				m_joinType = value;
			}
		}

		public IExpression JoinCondition
		{
			get
			{
				return m_joinCondition;
			}
			set
			{
				m_joinCondition = value;
			}
		}

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public Table Next
		{
			get
			{
				return m_next;
			}
		}

		/// <summary>
		/// Appends at the end of the chain, so items keep their source order; a null tail is
		/// rejected.
		/// </summary>
		public void Add(Table tail)
		{
			if (tail == null)
			{
				throw new ArgumentNullException("tail");
			}

			if (m_next == null)
			{
				m_next = tail;
			}
			else
			{
				m_next.Add(tail);
			}
		}

		#region INode members

		public INode Clone()
		{
			Table n = new Table(NodeUtil.Clone(m_source));
			n.Alias = NodeUtil.Clone(m_alias);
			n.JoinType = m_joinType;
			n.JoinCondition = NodeUtil.Clone(m_joinCondition);
			if (m_next != null)
			{
				n.Add((Table) m_next.Clone());
			}
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_source, visitor);
			NodeUtil.Traverse(m_alias, visitor);
			NodeUtil.Traverse(m_joinCondition, visitor);
			visitor.PerformAfter(this);

			// The items of a list are siblings: each closes its visit before the next one.
			if (m_next != null)
			{
				m_next.Traverse(visitor);
			}
		}

		#endregion
	}
}
