using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Shared;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Object representing a graphwhich consists of nodes and arcs which represent the route graph,
	/// the graph is used to store and manipulate the dependencies for the routes to follow and the
	/// jumps in a questionnaire
	/// </summary>
	internal class RouteGraph
	{
		private Hashtable _nodes;

		public RouteGraph()
		{
			// Node names are matched without regard to case, the same way as in RouteNode and
			// RouteNodeCollection.
			_nodes = new Hashtable(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Create a new node for the given field, or update the existing node with that name.
		/// </summary>
		public RouteNode AddNode(INameExpression field, bool isAskable, RouteMethodFilter filter)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}
			var name = field.ToString();
			if (Contains(name))
			{
				var result = this[name];
				// Flags only accumulate: once askable, a node stays askable, and its method
				// filters are combined.
				result.IsAskable |= isAskable;
				result.AddUsedMethods(filter);
				return result;
			}
			else
			{
				var result = new RouteNode(field, isAskable, filter);
				_nodes.Add(name, result);
				return result;
			}
		}

		/// <summary>
		/// Check whether a node with the given name is in the graph
		/// </summary>
		public bool Contains(string name)
		{
			return _nodes.ContainsKey(name);
		}

		/// <summary>
		/// Get the node with the given name from the graph
		/// </summary>
		public RouteNode this[string name]
		{
			get
			{
				return _nodes[name] as RouteNode;
			}
		}

		/// <summary>
		/// Add an arc between the given node and want field, if needed the end-node will be created.
		/// </summary>
		public RouteNode AddArc(RouteNode startNode, INameExpression endField, bool isAskable, RouteMethodFilter filter)
		{
			if (!Contains(startNode.Name))
			{
				throw new ArgumentException(startNode.Name + " not in graph");
			}
			if (endField == null)
			{
				throw new ArgumentNullException("endField");
			}
			var endname = endField.ToString();
			// A self-arc is rejected, with case ignored, because it would loop.
			if (StringComparer.OrdinalIgnoreCase.Equals(startNode.Name, endname))
			{
				throw new BlaiseTranslatableException("Cannot put the same expression twice on route.", "msgTwiceOnRoute");
			}
			RouteNode endNode = null;
			if (Contains(endname))
			{
				endNode = this[endname];
				endNode.IsAskable |= isAskable;
				endNode.AddUsedMethods(filter);
				// If the end node already leads to the start node, the new arc would close a
				// cycle.
				if (endNode.IsFollowedBy(startNode))
				{
					throw new BlaiseTranslatableException("Field already on route, or order conflict.", "msgRouteOrderConflict", startNode.Name);
				}
				else if (!startNode.IsFollowedBy(endNode))
				{
					var enum3 = endNode.Predecessors.GetEnumerator();
					var oldNodes = new List<string>();
					enum3.Reset();
					while (enum3.MoveNext())
					{
						var pre = enum3.Current;
						// Predecessors of the end that come right before the start lose their
						// direct arc to the end, because it now passes through the start. Example:
						// with A→C, adding B→C when A→B exists leaves A→B→C.
						if (pre.Successors.Contains(startNode.Name))
						{
							pre.Successors.Remove(endname);
							oldNodes.Add(pre.Name);
						}
					}

					for (int i = 0; i < oldNodes.Count; i++)
					{
						endNode.Predecessors.Remove(oldNodes[i]);
					}
					startNode.Successors.Add(endNode);
					endNode.Predecessors.Add(startNode);
				}
			}
			else
			{
				endNode = AddNode(endField, isAskable, filter);
				startNode.Successors.Add(endNode);
				endNode.Predecessors.Add(startNode);
			}
			return endNode;
		}

		#region helper method
		public RouteNode AddArc(RouteNodeCollection startNodes, INameExpression endField, bool isAskable)
		{
			if (isAskable)
			{
				return AddArc(startNodes, endField, isAskable, RouteMethodFilter.Ask);
			}
			return AddArc(startNodes, endField, isAskable, RouteMethodFilter.Show);
		}

		public 	RouteNode AddArc(RouteNodeCollection startNodes, INameExpression endField, bool isAskable, RouteMethodFilter filter)
		{
			// With several start nodes the result is the end node; the same node is returned for
			// each one.
			RouteNode result = null;
			var enum1 = startNodes.GetEnumerator();
			enum1.Reset();
			while (enum1.MoveNext())
			{
				result = AddArc(enum1.Current, endField, isAskable, filter);
			}

			//need node even when no startnodes are provided
			if (result == null)
				result = AddNode(endField, isAskable, filter);

			return result;
		}
		#endregion
	}
}
