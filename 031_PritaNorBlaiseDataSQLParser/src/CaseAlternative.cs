using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One WHEN ... THEN ... of a CASE; the alternatives of a CASE are chained in source order.
	/// </summary>
	public sealed class CaseAlternative : INode
	{
		private readonly IExpression m_when;

		private readonly IExpression m_then;

		private CaseAlternative m_next;

		public CaseAlternative(IExpression when, IExpression then)
		{
			m_when = when;
			m_then = then;
		}

		public IExpression When
		{
			get
			{
				return m_when;
			}
		}

		public IExpression Then
		{
			get
			{
				return m_then;
			}
		}

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public CaseAlternative Next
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
		public void Add(CaseAlternative tail)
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
			CaseAlternative n = new CaseAlternative(NodeUtil.Clone(m_when), NodeUtil.Clone(m_then));
			if (m_next != null)
			{
				n.Add((CaseAlternative) m_next.Clone());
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
			NodeUtil.Traverse(m_when, visitor);
			NodeUtil.Traverse(m_then, visitor);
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
