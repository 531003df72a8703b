using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// Null-safe helpers for the optional children of the tree nodes.
	/// </summary>
	internal static class NodeUtil
	{
		internal static T Clone<T>(T node) where T : class, INode
		{
			return node == null ? null : (T) node.Clone();
		}

		internal static void Traverse(INode node, IVisitor visitor)
		{
			if (node != null)
			{
				node.Traverse(visitor);
			}
		}
	}
}
