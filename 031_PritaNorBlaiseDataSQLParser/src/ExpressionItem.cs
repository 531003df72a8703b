using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One item of an expression list (GROUP BY items, function arguments, inserted values, IN
	/// lists); the items are chained in source order.
	/// </summary>
	public sealed class ExpressionItem : INode
	{
		private readonly INode m_expression;

		private ExpressionItem m_next;

		public ExpressionItem(INode expression)
		{
			m_expression = expression;
		}

		public INode Expression
		{
			get
			{
				return m_expression;
			}
		}

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public ExpressionItem Next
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
		public void Add(ExpressionItem tail)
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
			ExpressionItem n = new ExpressionItem(NodeUtil.Clone(m_expression));
			if (m_next != null)
			{
				n.Add((ExpressionItem) m_next.Clone());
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
