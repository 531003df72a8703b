/*
 * Keeps an ordered list of route nodes looked up by case-insensitive name, used as RouteNode's
 * predecessor and successor sets and as the start node sets for RouteGraph.AddArc. Plain Add
 * allows duplicate names. Merge only takes a node whose name is absent and uses
 * RouteNode.IsFollowedBy so that, of nodes on one path, only the one furthest along is kept.
 * Remove and the name indexer act on the first node whose name matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Collection of route nodes.
	/// </summary>
	internal class RouteNodeCollection : IEnumerable<RouteNode>
	{
		private IList<RouteNode> _items;
		public RouteNodeCollection()
		{
			_items = new List<RouteNode>();
		}

		public void Add(RouteNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			_items.Add(item);
		}

		public void Remove(string name)
		{
			// Only the first match is removed; an unknown name is ignored.
			int i = IndexOf(name);
			if (i >= 0)
			{
				_items.RemoveAt(i);
			}
		}

		public void Clear()
		{
			_items.Clear();
		}

		public RouteNode this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				// Null is ignored and the old node stays in place.
				if (value != null)
				{
					_items[index] = value;
				}
			}
		}

		public RouteNode this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index >= 0)
				{
					return this[index];
				}
				return null;
			}
		}

		public int Count
		{
			get
			{
				return _items.Count;
			}
		}


		/// <summary>
		/// Linear scan that stops at the first case-insensitive match; returns -1 when there is
		/// none.
		/// </summary>
		private int IndexOf(string name)
		{
			int result = -1;
			for (int i = 0; i < Count && result < 0; i++)
			{
				if (StringComparer.OrdinalIgnoreCase.Equals(name, _items[i].Name))
				{
					result = i;
				}
			}
			return result;
		}

		public bool Contains(string name)
		{
			return (IndexOf(name) >= 0);
		}

		#region IEnumerable<Node> Interface Implementation

		/// <summary>
		/// Returns an enumerator for traversing the collection.
		/// </summary>
		public IEnumerator<RouteNode> GetEnumerator()
		{
			return _items.GetEnumerator();
		}
		#endregion IEnumerable Interface Implementation

		/// <summary>
		/// Copy all elements from 'this' to 'other',
		/// Use Merge if you want to perform add new arcs 
		/// </summary>
		public void CopyTo(RouteNodeCollection other)
		{
			// The target is emptied first and then shares the same node objects as this
			// collection.
			other.Clear();
			var en = GetEnumerator();
			en.Reset();
			while (en.MoveNext())
			{
				other.Add(en.Current);
			}
		}

		/// <summary>
		/// Add nodes if it doesn't cause loops
		/// </summary>
		public void Merge(RouteNode node)
		{
			if (node != null)
			{
				// An existing node that reaches the new node is replaced by it; if the new node
				// reaches an existing one, it is dropped. Only a node unrelated to every existing
				// node is appended. The scan stops at the first related node either way. E.g. with
				// {B} and arcs A→B→C, merging C gives {C}, and merging A then leaves {C}.
				if (!Contains(node.Name))
				{
					int replaceIndex = -1;
					bool addNode = false;
					for (int i = 0; i < Count && replaceIndex < 0 && !addNode; i++)
					{
						RouteNode nn = this[i];
						if (nn.IsFollowedBy(node))
						{
							replaceIndex = i;
						}
						else
						{
							addNode = node.IsFollowedBy(nn);
						}
					}
					if (replaceIndex >= 0)
					{
						this[replaceIndex] = node;
					}
					else if (!addNode)
					{
						Add(node);
					}
				}
			}
		}

		/// <summary>
		/// Add nodes if it doesn't cause loops
		/// </summary>
		public void Merge(RouteNodeCollection other)
		{
			if (other != null)
			{
				var enum1 = other.GetEnumerator();
				enum1.Reset();
				while (enum1.MoveNext())
				{
					Merge(enum1.Current);
				}
			}
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion
	}
}
