/*
 * Stores a quantified comparison such as x > ALL (subquery). In that example, Left is x,
 * Comparison is Greater, Quantifier is All, and Right is the bracketed subquery. The comparison
 * lives in its own field, so the Operator inherited from the base class is free to hold the
 * operator that joins this node to its neighbour.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A comparison with a quantified subquery: Left Operator ALL|ANY (subquery).
	/// </summary>
	public sealed class PredicateExpression : ExpressionNode
	{
		private readonly IExpression m_left;

		/// <summary>
		/// The comparison inside the predicate; it is not the inherited Operator.
		/// </summary>
		private readonly ExpressionOperator m_comparison;

		private readonly PredicateQuantifier m_quantifier;

		private readonly BracketedExpression m_right;

		public PredicateExpression(IExpression left, ExpressionOperator comparison, PredicateQuantifier quantifier, BracketedExpression right)
		{
			m_left = left;
			m_comparison = comparison;
			m_quantifier = quantifier;
			m_right = right;
		}

		public IExpression Left
		{
			get
			{
				return m_left;
			}
		}

		public ExpressionOperator Comparison
		{
			get
			{
				return m_comparison;
			}
		}

		public PredicateQuantifier Quantifier
		{
			get
			{
				return m_quantifier;
			}
		}

		public BracketedExpression Right
		{
			get
			{
				return m_right;
			}
		}

		#region INode members

		public override INode Clone()
		{
			// The comparison and the quantifier are shared instances and are passed as is. Only
			// the operands are deep-copied.
			PredicateExpression n = new PredicateExpression(NodeUtil.Clone(m_left), m_comparison, m_quantifier, NodeUtil.Clone(m_right));
			n.Operator = Operator;
			n.IsBracketed = IsBracketed;
			return n;
		}

		public override void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			// Only the two operands are visited. The comparison and the quantifier are not nodes,
			// so the visitor gets the left side and then the subquery.
			NodeUtil.Traverse(m_left, visitor);
			NodeUtil.Traverse(m_right, visitor);
			visitor.PerformAfter(this);
		}

		#endregion
	}
}
