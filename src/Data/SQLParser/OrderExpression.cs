using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One sort key of ORDER BY; Asc is true unless DESC was given. Keys are chained in source order.
	/// </summary>
	public sealed class OrderExpression : ChainedNode<OrderExpression>
	{
		private readonly IExpression m_expression;

		private bool m_asc = true;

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

		#region ChainedNode members

		protected override OrderExpression CloneNode()
		{
			OrderExpression n = new OrderExpression(NodeUtil.Clone(m_expression));
			n.Asc = m_asc;
			return n;
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_expression, visitor);
		}

		#endregion
	}
}
