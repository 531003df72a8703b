/*
 * Stores the two bounds of a BETWEEN. In x BETWEEN 1 AND 10, Lower is 1 and Upper is 10. Both
 * bounds are fixed at construction.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The bounds of a BETWEEN.
	/// </summary>
	public sealed class Range : INode
	{
		private readonly IExpression m_lower;

		private readonly IExpression m_upper;

		public Range(IExpression lower, IExpression upper)
		{
			m_lower = lower;
			m_upper = upper;
		}

		public IExpression Lower
		{
			get
			{
				return m_lower;
			}
		}

		public IExpression Upper
		{
			get
			{
				return m_upper;
			}
		}

		#region INode members

		public INode Clone()
		{
			// Each bound is deep-copied; a null bound stays null.
			return new Range(NodeUtil.Clone(m_lower), NodeUtil.Clone(m_upper));
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			// The lower bound is visited before the upper one, so visitors see them in source
			// order.
			NodeUtil.Traverse(m_lower, visitor);
			NodeUtil.Traverse(m_upper, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
