using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One WHEN ... THEN ... of a CASE; the alternatives of a CASE are chained in source order.
	/// </summary>
	public sealed class CaseAlternative : ChainedNode<CaseAlternative>
	{
		private readonly IExpression m_when;

		private readonly IExpression m_then;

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

		#region ChainedNode members

		protected override CaseAlternative CloneNode()
		{
			return new CaseAlternative(NodeUtil.Clone(m_when), NodeUtil.Clone(m_then));
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_when, visitor);
			NodeUtil.Traverse(m_then, visitor);
		}

		#endregion
	}
}
