using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One sort key of ORDER BY; Asc is true unless DESC was given. Keys are chained in source order.
	/// </summary>
	public sealed class OrderExpression : INode
	{
		private readonly IExpression m_expression;

		private bool m_asc = true;

		private OrderExpression m_next;

		public OrderExpression(IExpression expression)
		{
			m_expression = expression;
		}

		public IExpression Expression
		{
			get
			{
				return m_expression;
			}
		}

		public bool Asc
		{
			get
			{
				return m_asc;
			}
			set
			{
				m_asc = value;
			}
		}

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public OrderExpression Next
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
		public void Add(OrderExpression tail)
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
			OrderExpression n = new OrderExpression(NodeUtil.Clone(m_expression));
			n.Asc = m_asc;
			if (m_next != null)
			{
				n.Add((OrderExpression) m_next.Clone());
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
			NodeUtil.Traverse(m_expression, visitor);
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
