using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One item of an expression list (GROUP BY items, function arguments, inserted values, IN
	/// lists); the items are chained in source order.
	/// </summary>
	public sealed class ExpressionItem : ChainedNode<ExpressionItem>
	{
		private readonly INode m_expression;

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

		#region ChainedNode members

		protected override ExpressionItem CloneNode()
		{
			return new ExpressionItem(NodeUtil.Clone(m_expression));
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_expression, visitor);
		}

		#endregion
	}
}
