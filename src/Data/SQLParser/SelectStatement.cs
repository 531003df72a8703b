/*
 * Serves as the root node of a SELECT and wraps a single query expression. The ORDER BY has no
 * field of its own and is read from that query.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// SELECT: the query expression, and the ORDER BY that sorts its result.
	/// </summary>
	public sealed class SelectStatement : IStatement
	{
		private readonly QueryExpression m_singleQueryExpression;

		public SelectStatement(QueryExpression singleQueryExpression)
		{
			m_singleQueryExpression = singleQueryExpression;
		}

		public QueryExpression SingleQueryExpression
		{
			get
			{
				return m_singleQueryExpression;
			}
		}

		/// <summary>
		/// Reads through the wrapped query, so it needs a non-null query. A UNION's ORDER BY is
		/// kept on the first query, so this returns the ordering for the whole result.
		/// </summary>
		public OrderExpression OrderBy
		{
			get
			{
				return m_singleQueryExpression.OrderBy;
			}
		}

		#region INode members

		public INode Clone()
		{
			// Cloning the first query also clones the ORDER BY it holds.
			return new SelectStatement(NodeUtil.Clone(m_singleQueryExpression));
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_singleQueryExpression, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
