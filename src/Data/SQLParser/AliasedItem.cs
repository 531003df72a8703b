using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One item of a select list, column list or FROM clause with its alias, if any; the items are
	/// chained in source order.
	/// </summary>
	public sealed class AliasedItem : ChainedNode<AliasedItem>
	{
		private readonly INode m_item;

		private Identifier m_alias;

		public AliasedItem(INode item)
		{
			m_item = item;
		}

		public INode Item
		{
			get
			{
				return m_item;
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

		#region ChainedNode members

		protected override AliasedItem CloneNode()
		{
			AliasedItem n = new AliasedItem(NodeUtil.Clone(m_item));
			n.Alias = NodeUtil.Clone(m_alias);
			return n;
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_item, visitor);
			NodeUtil.Traverse(m_alias, visitor);
		}

		#endregion
	}
}
