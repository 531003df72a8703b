using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// column = value of an UPDATE; the assignments are chained in source order.
	/// </summary>
	public sealed class Assignment : INode
	{
		private readonly DbObject m_column;

		private readonly INode m_value;

		private Assignment m_next;

		public Assignment(DbObject column, INode value)
		{
			m_column = column;
			m_value = value;
		}

		public DbObject Column
		{
			get
			{
				return m_column;
			}
		}

		public INode Value
		{
			get
			{
				return m_value;
			}
		}

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public Assignment Next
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
		public void Add(Assignment tail)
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
			Assignment n = new Assignment(NodeUtil.Clone(m_column), NodeUtil.Clone(m_value));
			if (m_next != null)
			{
				n.Add((Assignment) m_next.Clone());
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
			NodeUtil.Traverse(m_column, visitor);
			NodeUtil.Traverse(m_value, visitor);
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
