/*
 * Represents one field of the route graph as a named vertex. The vertex holds case-insensitive
 * predecessor and successor sets, an askable flag and an accumulated set of route method flags.
 * RouteGraph links nodes by adding each to the other's Successors or Predecessors; the node itself
 * only reads these sets. IsFollowedBy searches the nodes reachable from this one, and RouteGraph
 * and RouteNodeCollection.Merge use it to detect order conflicts and to keep the furthest node on
 * a path.
 */
using PritaNor.Blaise.Runtime;
using System;
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Node of the route graph, linked to its predecessors and successors.
	/// </summary> 
	internal class RouteNode
	{
		#region Data
		private string _name;
		private INameExpression _field;
		private bool _isUsed;
		private bool _isAskable;
		private RouteNodeCollection _predecessors;
		private RouteNodeCollection _successors;
		private RouteMethodFilter _usedMethods;
		#endregion Data

		#region Constructor

		public RouteNode(INameExpression field, bool isAskable, RouteMethodFilter filter)
		{
			// The name is fixed from field.ToString() at construction and serves as the node's
			// identity in every name lookup; a null field throws.
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}
			_field = field;
			_name = field.ToString();
			_isAskable = isAskable;
			_usedMethods = filter;
			_predecessors = new RouteNodeCollection();
			_successors = new RouteNodeCollection();
		}
		#endregion

		#region Flags
		public bool IsUsed
		{
			get { return _isUsed; }
			set { _isUsed = value; }
		}
		/// <summary>
		/// The loop variable that belongs to this node.
		/// </summary>
		internal IAtomicNameExpression LoopVariable { get; set; }

		public bool IsAskable
		{
			get { return _isAskable; }
			set { _isAskable = value; }
		}

		public RouteMethodFilter UsedMethods { get { return _usedMethods; } }

		public void AddUsedMethods(RouteMethodFilter filter)
		{
			// Filters are combined with bitwise OR, so flags only accumulate here and are never
			// removed.
			_usedMethods |= filter;
		}
		#endregion Flags

		#region Context



		/// <summary>
		/// Give the name of the node.
		/// </summary>
		public string Name { get { return _name; } }

		public INameExpression Field {get { return _field;}}

		#endregion Context

		#region Traversing

		public RouteNodeCollection Predecessors { get { return _predecessors; } }

		public RouteNodeCollection Successors { get { return _successors; } }

		public bool IsFollowedBy(RouteNode other)
		{
			// True only when a node with the same name, in any letter case, is reachable over one
			// or more arcs; without a cycle a node does not follow itself.
			return IsFollowedByNonRec(this, other.Name);
		}

		/// <summary>
		/// find the next node with name 'other on the graph starting in 'first' 
		/// </summary>
		private static bool IsFollowedByNonRec(RouteNode first, string other)
		{
			bool visitedAttentie = false;

			// Both maps ignore case to match the collections' name lookups; leftkeys stops a node
			// from being queued twice while it waits.
			var visited = new Dictionary<string,bool>(StringComparer.OrdinalIgnoreCase);
			var leftkeys = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
			var nodestackleft = new List<RouteNode>();
			bool continueLoop = true;
			RouteNode current = first;

			// At each node the loop first checks whether the target is a direct successor. It then
			// marks the node visited, moves to its first unvisited successor and queues the rest.
			// E.g. for A→B, A→C, C→D and target D: A queues C and moves to B; B has no successors,
			// so C is taken; C's successors contain D, giving true.
			while (!visitedAttentie && continueLoop)
			{
				visitedAttentie = current.Successors.Contains(other);
				if (!visitedAttentie)
				{
					visited.Add(current.Name, visitedAttentie);
					continueLoop = false;
					var successors = current.Successors;
					for (int i = 0; i < successors.Count; i++)
					{
						string rep = successors[i].Name;
						if (!visited.ContainsKey(rep))
						{
							if (!continueLoop)
							{
								current = successors[i];
								continueLoop = true;
							}
							else
							{
								if (!leftkeys.ContainsKey(rep))
								{
									leftkeys.Add(rep, false);
									nodestackleft.Add(successors[i]);
								}
							}
						}
					}
					if (!continueLoop)
					{
						// When a node has no unvisited successor, queued nodes are taken oldest
						// first, skipping any visited since they were queued. An empty queue ends
						// the loop with false.
						while (!continueLoop && nodestackleft.Count > 0)
						{
							if (!visited.ContainsKey(nodestackleft[0].Name))
							{
								current = nodestackleft[0];
								continueLoop = true;
							}
							// The map's comparer ignores case, so the upper-cased key still
							// removes the entry.
							leftkeys.Remove(nodestackleft[0].Name.ToUpperInvariant());
							nodestackleft.RemoveAt(0);
						}
					}
				}
			}
			return visitedAttentie;
		}
		#endregion Traversing
	}
}
