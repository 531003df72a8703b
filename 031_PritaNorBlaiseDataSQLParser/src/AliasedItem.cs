using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One item of a select list, column list or FROM clause with its alias, if any; the items are
	/// chained in source order.
	/// </summary>
	public sealed class AliasedItem : INode
	{
		private readonly INode m_item;

		private Identifier m_alias;

		private AliasedItem m_next;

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

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public AliasedItem Next
		{
			get
			{
				return m_next;
			}
		}

		/// <summary>
		/// Appends at the end of the chain, so items keep their source order; a null tail is
		/// rejected.
		/// </summary>
		public void Add(AliasedItem tail)
		{
			if (tail == null)
			{
				throw new ArgumentNullException("tail");
			}

			if (m_next == null)
			{
				m_next = tail;
			}
			else
			{
				m_next.Add(tail);
			}
		}

		#region INode members

		public INode Clone()
		{
			AliasedItem n = new AliasedItem(NodeUtil.Clone(m_item));
			n.Alias = NodeUtil.Clone(m_alias);
			if (m_next != null)
			{
				n.Add((AliasedItem) m_next.Clone());
			}
			return n;
		}

		public void Traverse(IVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			visitor.PerformBefore(this);
			NodeUtil.Traverse(m_item, visitor);
			NodeUtil.Traverse(m_alias, visitor);
			visitor.PerformAfter(this);

			// The items of a list are siblings: each closes its visit before the next one.
			if (m_next != null)
			{
				m_next.Traverse(visitor);
			}
		}

		#endregion
	}
}
