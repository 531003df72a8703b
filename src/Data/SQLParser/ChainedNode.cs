using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// A node of a list that is chained in source order (select items, assignments, sort keys,
	/// ...). Clone copies the node and the rest of the chain; Traverse visits the node, then its
	/// next sibling.
	/// </summary>
	public abstract class ChainedNode<T> : INode where T : ChainedNode<T>
	{
		private T m_next;

		public bool HasNext
		{
			get
			{
				return (m_next != null);
			}
		}

		public T Next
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
		public void Add(T tail)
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

		/// <summary>
		/// Copies this node and what is below it, without the rest of the chain.
		/// </summary>
		protected abstract T CloneNode();

		/// <summary>
		/// Walks what is below this node.
		/// </summary>
		protected abstract void TraverseChildren(IVisitor visitor);

		#region INode members

		public INode Clone()
		{
			T n = CloneNode();
			if (m_next != null)
			{
				n.Add((T) m_next.Clone());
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
			TraverseChildren(visitor);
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
