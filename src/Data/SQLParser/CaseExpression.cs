/*
 * Holds a CASE expression as an optional operand, a chain of WHEN/THEN alternatives grown through
 * Add, and an optional ELSE. Traverse visits the operand, the alternatives and the ELSE in that
 * order, between PerformBefore and PerformAfter on the CASE node.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// CASE [operand] WHEN ... THEN ... [ELSE ...] END; the alternatives are chained in source order.
	/// </summary>
	public sealed class CaseExpression : INode
	{
		private IExpression m_case;

		private CaseAlternative m_alternatives;

		private IExpression m_else;

		public CaseExpression()
		{
		}

		public IExpression Case
		{
			get
			{
				return m_case;
			}
			set
			{
				m_case = value;
			}
		}

		public CaseAlternative Alternatives
		{
			get
			{
				return m_alternatives;
			}
		}

		public IExpression Else
		{
			get
			{
				return m_else;
			}
			set
			{
				m_else = value;
			}
		}

		public void Add(CaseAlternative alternative)
		{
			if (alternative == null)
			{
				throw new ArgumentNullException("alternative");
			}

			// The first alternative becomes the head of the chain, and later ones are appended to
			// its end through ChainedNode.Add, keeping source order.
			if (m_alternatives == null)
			{
				m_alternatives = alternative;
			}
			else
			{
				m_alternatives.Add(alternative);
			}
		}

		#region INode members

		public INode Clone()
		{
			CaseExpression n = new CaseExpression();
			n.Case = NodeUtil.Clone(m_case);
			n.Else = NodeUtil.Clone(m_else);
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_case, visitor);
			// The head's Traverse goes on to each later alternative by itself, so this one call
			// covers the whole list.
			NodeUtil.Traverse(m_alternatives, visitor);
			NodeUtil.Traverse(m_else, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
