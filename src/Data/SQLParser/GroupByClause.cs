/*
 * Stores GROUP BY [ALL] with its grouping items and the HAVING condition. Any of these parts may
 * be null. Clone copies the items and the condition deeply, and Traverse skips whichever part is
 * null.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// GROUP BY [ALL] items, with the HAVING condition that follows it.
	/// </summary>
	public sealed class GroupByClause : INode
	{
		private bool m_all;

		/// <summary>
		/// The head of the grouping item list.
		/// </summary>
		private ExpressionItem m_expression;

		/// <summary>
		/// Null when no HAVING follows the GROUP BY.
		/// </summary>
		private IExpression m_having;

		public GroupByClause()
		{
		}

		public bool All
		{
			get
			{
				return m_all;
			}
			set
			{
				m_all = value;
			}
		}

		public ExpressionItem Expression
		{
			get
			{
				return m_expression;
			}
			set
			{
				m_expression = value;
			}
		}

		public IExpression Having
		{
			get
			{
				return m_having;
			}
			set
			{
				m_having = value;
			}
		}

		#region INode members

		public INode Clone()
		{
			GroupByClause n = new GroupByClause();
			n.All = m_all;
			n.Expression = NodeUtil.Clone(m_expression);
			n.Having = NodeUtil.Clone(m_having);
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			// The grouping items are visited before HAVING, in source order.
			NodeUtil.Traverse(m_expression, visitor);
			NodeUtil.Traverse(m_having, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
