using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A table source of a FROM clause (a table name, a bracketed subquery or expression) with its
	/// alias. The tables joined to it follow in the chain, each with its join type and ON condition.
	/// </summary>
	public sealed class Table : ChainedNode<Table>
	{
		private readonly INode m_source;

		private Identifier m_alias;

		private Join m_joinType;

		private IExpression m_joinCondition;

		public Table(INode source)
		{
			m_source = source;
		}

		public INode Source
		{
			get
			{
				return m_source;
			}
		}

		public Identifier Alias
		{
			get
			{
				return m_alias;
			}
			set
			{
				m_alias = value;
			}
		}

		public Join JoinType
		{
			get
			{
				return m_joinType;
			}
			set
			{
				m_joinType = value;
			}
		}

		public IExpression JoinCondition
		{
			get
			{
				return m_joinCondition;
			}
			set
			{
				m_joinCondition = value;
			}
		}

		#region ChainedNode members

		protected override Table CloneNode()
		{
			Table n = new Table(NodeUtil.Clone(m_source));
			n.Alias = NodeUtil.Clone(m_alias);
			n.JoinType = m_joinType;
			n.JoinCondition = NodeUtil.Clone(m_joinCondition);
			return n;
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_source, visitor);
			NodeUtil.Traverse(m_alias, visitor);
			NodeUtil.Traverse(m_joinCondition, visitor);
		}

		#endregion
	}
}
