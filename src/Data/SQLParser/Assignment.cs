/*
 * Node for one UPDATE assignment, holding the target column and the value expression. CloneNode
 * deep-copies both parts through NodeUtil.Clone. TraverseChildren visits the column before the
 * value, the order in which they are written in the source.
 */
using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// column = value of an UPDATE; the assignments are chained in source order.
	/// </summary>
	public sealed class Assignment : ChainedNode<Assignment>
	{
		private readonly DbObject m_column;

		private readonly INode m_value;

		public Assignment(DbObject column, INode value)
		{
			m_column = column;
			m_value = value;
		}

		public DbObject Column
		{
			get
			{
				return m_column;
			}
		}

		public INode Value
		{
			get
			{
				return m_value;
			}
		}

		#region ChainedNode members

		protected override Assignment CloneNode()
		{
			return new Assignment(NodeUtil.Clone(m_column), NodeUtil.Clone(m_value));
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_column, visitor);
			NodeUtil.Traverse(m_value, visitor);
		}

		#endregion
	}
}
